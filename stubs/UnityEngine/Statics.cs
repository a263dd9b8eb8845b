// Stand-in for the Unity engine: PlayerPrefs (in memory), Resources (registered by the host),
// Debug (to standard error) and Application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        public static Object Load(string path) { Object o; return Host.resources.TryGetValue(path, out o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            var o = Load(path);
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }

    public static class Debug
    {
        static void Write(string text) { Console.Error.WriteLine(text); }
        public static void Log(object message) { Write(Convert.ToString(message)); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        /// <summary>
        /// Besides going to standard error, each error and exception message is also collected in
        /// Host.Errors, which Unity's Debug has no counterpart for.
        /// </summary>
        public static void LogError(object message)
        {
            Write("Error: " + message);
            Host.Errors.Add(Convert.ToString(message));
        }
        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
            Host.Errors.Add(exception.ToString());
        }
    }

    public static class Application
    {
        // The last URL OpenURL was given (nothing is opened: it is only logged).
        public static string lastOpenedURL;
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.Error.WriteLine("Application.OpenURL: " + url);
        }
    }
}
