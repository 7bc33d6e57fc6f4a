// Stand-in for Xam.Plugins.Settings (not served here): a key/value store for the app's settings,
// kept in settings.json in the folder named by SYVANIX_DATA (default: local application data/SyvaNix).
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string, bool and int values are covered, whereas the plugin's ISettings also takes
    /// types such as long, double, DateTime and Guid.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static ISettings current;

        // Made on first use from SYVANIX_DATA; set it (or null, to read SYVANIX_DATA again) for another folder.
        public static ISettings Current
        {
            get => current ??= new FileSettings(DataFolder());
            set => current = value;
        }

        public static string DataFolder()
        {
            var folder = Environment.GetEnvironmentVariable("SYVANIX_DATA");
            return string.IsNullOrEmpty(folder)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyvaNix")
                : folder;
        }
    }

    /// <summary>
    /// Every value is kept in one JSON file that is rewritten whole on each change, where the
    /// plugin uses each platform's own preference store.
    /// </summary>
    public class FileSettings : ISettings
    {
        readonly string path;
        readonly JObject values;

        public FileSettings(string folder)
        {
            path = Path.Combine(folder, "settings.json");
            values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);
        public bool AddOrUpdateValue(string key, string value) => Set(key, new JValue(value));
        public bool AddOrUpdateValue(string key, bool value) => Set(key, new JValue(value));
        public bool AddOrUpdateValue(string key, int value) => Set(key, new JValue(value));

        public void Remove(string key)
        {
            lock (values)
            {
                if (values.Remove(key))
                {
                    Save();
                }
            }
        }

        T Get<T>(string key, T defaultValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out var token) ? token.ToObject<T>() : defaultValue;
            }
        }

        // Returns whether the stored value changed.
        bool Set(string key, JValue value)
        {
            lock (values)
            {
                if (values.TryGetValue(key, out var old) && JToken.DeepEquals(old, value))
                {
                    return false;
                }
                values[key] = value;
                Save();
                return true;
            }
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, values.ToString(Formatting.Indented));
        }
    }
}
