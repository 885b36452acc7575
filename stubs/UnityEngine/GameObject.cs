// Stand-in for Unity's GameObject: components, active state, tags and layers, scene look-ups and
// SendMessage. Prefab objects are kept out of the running scene (Host.NewPrefab).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list, its own Transform first, and registers every new
    /// object with Host, which makes the life-cycle calls; component lookups skip destroyed
    /// components, and scene searches skip prefabs and inactive objects.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformField;
        [NonSerialized] internal bool isPrefabRoot, keepOnLoad;
        bool activeSelfField = true;
        public string tag = "Untagged";
        public int layer;
        public override string name { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transformField = new Transform();
            transformField.owner = this;
            this.components.Add(transformField);
            Host.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); }
        }
        internal bool inScene { get { return !destroyed && !transformField.root.gameObject.isPrefabRoot; } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Host.RefreshTree(this);
        }

        internal void SetActiveSilently(bool value) { activeSelfField = value; }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
                return transformField is RectTransform || type == typeof(Transform) ? transformField : transformField.BecomeRect();
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (c is Behaviour b) Host.Refresh(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transformField.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Tree(includeInactive)) { T c = g.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
        /// <summary>
        /// Inactive objects are searched too, while Unity's GetComponentInParent without
        /// includeInactive skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Calls the named method, public or private, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are ignored, so a message no script receives passes silently, where
            // Unity reports an error for RequireReceiver.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Host.Call(mb, methodName, value);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        static IEnumerable<GameObject> Scene()
        {
            return Host.objects.Where(g => g.inScene && g.activeInHierarchy).ToArray();
        }
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Scene().Where(g => g.name == parts[0] && g.transform.parent == null))
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Scene().FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return Scene().FirstOrDefault(g => g.tag == tag); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene().Where(g => g.tag == tag).ToArray(); }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Scene().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        }
    }
}
