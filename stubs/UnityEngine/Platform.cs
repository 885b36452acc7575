// Stand-in for Unity's platform services: PlayerPrefs (in memory), Input (set by the host's part),
// Application, Screen, SystemInfo, Debug, scenes with a build list, and UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Save does nothing in this stub and the values live only in a static dictionary for the
        /// life of the process, unlike Unity, which writes PlayerPrefs to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public enum KeyCode { None, Escape, Space, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input of the current frame; the host's part sets it before a frame, and keys and
    /// clicks last that one frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can report a press in this stub, while Unity also reports other mouse
        /// buttons by their index.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void Click(Vector3 screenPosition) { mousePosition = screenPosition; mouseDown = true; }
        internal static void EndFrame() { keysDown.Clear(); mouseDown = false; }
        internal static void Clear() { EndFrame(); touches = new Touch[0]; mousePosition = Vector3.zero; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android, LinuxPlayer }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested;
        public static string bundleIdentifier = "com.example.game";
        /// <summary>
        /// Fixed to LinuxPlayer in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void Quit() { quitRequested = true; }
        /// <summary>The host's part tells the scripts the app goes to the background or comes back.</summary>
        public static void SendPause(bool paused)
        {
            foreach (GameObject g in Host.objects.ToArray())
                if (g.inScene && g.activeInHierarchy) g.SendMessage("OnApplicationPause", paused);
        }
        internal static void Reset() { quitRequested = false; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine and user names in this stub, unlike Unity's identifier, which
        /// comes from the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The build list the host's part sets: scene names by build index.</summary>
        public static List<string> buildScenes = new List<string>();
        static Scene active;
        public static int sceneCountInBuildSettings { get { return buildScenes.Count; } }
        public static Scene GetActiveScene() { return active; }
        /// <summary>Makes a scene active without clearing objects: the host's part opens its first scene.</summary>
        public static void SetActive(string name) { active = new Scene { name = name, buildIndex = buildScenes.IndexOf(name) }; }
        /// <summary>
        /// Clears the scene and switches the active scene at once in this stub, while Unity's
        /// LoadScene completes the load in the next frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            Host.ClearScene();
            SetActive(name);
        }
        public static void LoadScene(int buildIndex) { LoadScene(buildScenes[buildIndex]); }
        internal static void Reset() { buildScenes = new List<string>(); active = new Scene { name = "", buildIndex = -1 }; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Func<Delegate, Delegate> remap);
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
        internal override UnityEventBase CloneFor(Func<Delegate, Delegate> remap)
        {
            var e = (UnityEvent)MemberwiseClone();
            e.calls = calls.Select(c => (UnityAction)remap(c)).ToList();
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
        internal override UnityEventBase CloneFor(Func<Delegate, Delegate> remap)
        {
            var e = (UnityEvent<T0>)MemberwiseClone();
            e.calls = calls.Select(c => (UnityAction<T0>)remap(c)).ToList();
            return e;
        }
    }
}
