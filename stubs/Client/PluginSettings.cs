// Stand-in for Plugin.Settings (not served by any registry here): the values are kept in a JSON file
// in the user's application-data folder, so that they outlive the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Unlike the library's interface, this one has no Remove or Contains, no optional fileName
    /// argument, and no long, float, double, decimal or Guid overloads.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, DateTime value);
        void Clear();
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
            "SeldeRa", "settings.json"));
    }

    class FileSettings : ISettings
    {
        readonly string path;
        readonly Dictionary<string, string> values;

        public FileSettings(string path)
        {
            this.path = path;
            values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (values) return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            var value = GetValueOrDefault(key, (string)null);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            var value = GetValueOrDefault(key, (string)null);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
        {
            var value = GetValueOrDefault(key, (string)null);
            return value == null ? defaultValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (values)
            {
                values[key] = value;
                Save();
            }
            // Always true here, even when the stored value was already the same; the library
            // returns true only when the value was added or changed.
            return true;
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            return AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            return AddOrUpdateValue(key, value.ToString());
        }

        public bool AddOrUpdateValue(string key, DateTime value)
        {
            return AddOrUpdateValue(key, value.ToString("o", CultureInfo.InvariantCulture));
        }

        public void Clear()
        {
            lock (values)
            {
                values.Clear();
                Save();
            }
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(values));
        }
    }
}
