// Stand-in for Plugin.Settings (NuGet Xam.Plugins.Settings), for running on the stand-in phone:
// a key/value store kept as settings.json in the phone's data folder, so values outlive restarts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>The phone sets this to its data folder before the app starts.</summary>
        public static string DataFolder { get; set; } = Environment.CurrentDirectory;

        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly object gate = new object();

        string FilePath => Path.Combine(CrossSettings.DataFolder, "settings.json");

        Dictionary<string, string> Load() =>
            File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();

        T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (gate)
                return Load().TryGetValue(key, out var text) ? parse(text) : defaultValue;
        }

        /// <summary>
        /// Each write reloads the whole file, sets the one key and rewrites the file, all under the
        /// lock, so two sets through this instance cannot drop each other's keys. The library
        /// instead writes to the platform's preferences store (SharedPreferences on Android,
        /// NSUserDefaults on iOS).
        /// </summary>
        bool Set(string key, string text)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = text;
                Directory.CreateDirectory(CrossSettings.DataFolder);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, t => t);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, t => int.Parse(t, Inv));
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);
        public long GetValueOrDefault(string key, long defaultValue) => Get(key, defaultValue, t => long.Parse(t, Inv));
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue, t => double.Parse(t, Inv));
        public decimal GetValueOrDefault(string key, decimal defaultValue) => Get(key, defaultValue, t => decimal.Parse(t, Inv));
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue, t => DateTime.Parse(t, Inv, DateTimeStyles.RoundtripKind));

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, long value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", Inv));
        public bool AddOrUpdateValue(string key, decimal value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", Inv));
    }
}
