// Stand-in for Xamarin.Essentials (whose served build throws off a device), for running on the stand-in phone.
// The phone sets DeviceInfo.Platform (Android or iOS); the name and version are this machine's.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Essentials
{
    public struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;

        public static string Name { get; set; } = Environment.MachineName;

        public static string VersionString { get; set; } = Environment.OSVersion.Version.ToString();
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; private set; }

        // The version is the calling app's assembly version, as a phone reads it from the app package.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Track()
        {
            CurrentVersion = Assembly.GetCallingAssembly().GetName().Version.ToString();
        }
    }

    public static class MainThread
    {
        // The phone sets this to its own main-thread queue.
        public static Action<Action> Invoker { get; set; } = action => action();

        public static void BeginInvokeOnMainThread(Action action) => Invoker(action);
    }
}
