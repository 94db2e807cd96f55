// Stand-in for Unity's platform services that the game's scripts call: Debug, Screen, Application,
// SystemInfo, PlayerPrefs (a JSON file), JsonUtility (System.Text.Json) and WWW/WWWForm (a form
// posted with HttpClient, which honours http_proxy). Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>The player's log goes to standard error, apart from what is on screen.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
    }

    public enum RuntimePlatform { LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    /// <summary>
    /// Kept in the JSON file that PLAYERPREFS_PATH names (default ~/.playerprefs.json), written on
    /// each change; the file is read again when the setting names another one.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ??
                    System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");
                if (path != loadedPath)
                {
                    loadedPath = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue) => Get(key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Get(key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
        public static string ToJson(object obj, bool prettyPrint = false) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Posts the form at once; a coroutine that yields it waits until it is done.</summary>
    public class WWW : IDisposable
    {
        readonly Task sending;
        public string error { get; private set; }
        public string text { get; private set; }

        public WWW(string url, WWWForm form)
        {
            sending = Send(url, form);
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using var reply = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                text = await reply.Content.ReadAsStringAsync();
                if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal void Wait() => sending.Wait();
        public void Dispose() { }
    }
}
