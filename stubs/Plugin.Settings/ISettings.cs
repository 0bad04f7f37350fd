// Stand-in for Plugin.Settings (NuGet Xam.Plugins.Settings), for running on the stand-in phone:
// the settings interface with the value types the app reads and writes.
using System;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        decimal GetValueOrDefault(string key, decimal defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, decimal value);
        bool AddOrUpdateValue(string key, DateTime value);
    }
}
