// Stand-in for Unity's rendering, animation and sound components. Nothing is drawn or played:
// they keep the state the scripts set (colours, playing, animator parameters), and Camera maps
// between world and screen for an orthographic camera. OnBecameVisible/Invisible are sent by the
// host's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    /// <summary>Plays on awake, as by default in Unity. Play, Stop and Simulate act on the child systems too.</summary>
    public class ParticleSystem : Component
    {
        bool playing = true;
        public float time;
        public bool isPlaying { get { return playing; } }

        public void Play() { Set(true, -1); }
        public void Stop() { Set(false, -1); }
        /// <summary>Fast-forwards to t seconds and pauses there.</summary>
        public void Simulate(float t) { Set(false, t); }
        void Set(bool play, float t)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                p.playing = play;
                if (t >= 0) p.time = t;
            }
        }
    }

    /// <summary>An orthographic camera looking along +z, centred on its position, over Screen.width/height.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled Camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) * Screen.width / 2f,
                ((p.y - c.y) / orthographicSize + 1) * Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 c = transform.position;
            Vector3 origin = new Vector3(c.x + (s.x * 2f / Screen.width - 1) * orthographicSize * aspect,
                c.y + (s.y * 2f / Screen.height - 1) * orthographicSize, c.z);
            return new Ray(origin, Vector3.forward);
        }
    }

    /// <summary>Keeps the last value of each parameter and, in order, every trigger set; the host's part reads them.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] public Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] public List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
