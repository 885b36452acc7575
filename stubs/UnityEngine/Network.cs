// Stand-in for Unity's WWW, WWWForm, JsonUtility and the Android Java bridge. WWW makes a real
// HTTP request (HttpClient honours the http_proxy setting); the Java bridge only logs its calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>GET, or POST of the form fields, started at construction; `yield return www` waits for isDone.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true });
        [NonSerialized] Task task;
        string body, errorText;

        public WWW(string url) { task = Fetch(client.GetAsync(url)); }
        public WWW(string url, WWWForm form) { task = Fetch(client.PostAsync(url, new FormUrlEncodedContent(form.fields))); }

        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return body; } }
        public string error { get { return errorText; } }

        async Task Fetch(Task<HttpResponseMessage> request)
        {
            try
            {
                using (HttpResponseMessage r = await request.ConfigureAwait(false))
                {
                    body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) errorText = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { errorText = e.Message; }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }

    /// <summary>Logs every static call and records it in `calls` for the host's part.</summary>
    public class AndroidJavaObject
    {
        public static List<string> calls = new List<string>();
        protected string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            Record("GetStatic", fieldName);
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        void Record(string method, params object[] args)
        {
            string line = GetType().Name + " " + className + "." + method + "(" + string.Join(", ", args) + ")";
            calls.Add(line);
            Debug.Log(line);
        }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
