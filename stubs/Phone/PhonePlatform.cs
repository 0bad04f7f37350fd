// The stand-in phone for running the Connect app here: the platform side of Xamarin.Forms
// (main thread, timers, named sizes, screen, system resources) that a phone's renderers would give.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Connect.Phone
{
    /// <summary>Runs everything the app does on the phone's one main thread, one action after another.</summary>
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int running;

        public MainLoop(Action<Exception> crashed)
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception e) { crashed(e); }
                }
            }) { IsBackground = true, Name = "phone main thread" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Async void handlers still running, and actions still queued.</summary>
        public bool Idle => Volatile.Read(ref running) == 0 && queue.Count == 0;

        public void Post(Action action)
        {
            try { queue.Add(action); }
            catch (InvalidOperationException) { } // the phone is off: nothing runs any more
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
                return func();
            var done = new TaskCompletionSource<T>();
            Post(() => { try { done.SetResult(func()); } catch (Exception e) { done.SetException(e); } });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Stop() => queue.CompleteAdding();

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
        public override void OperationStarted() => Interlocked.Increment(ref running);
        public override void OperationCompleted() => Interlocked.Decrement(ref running);
        public override SynchronizationContext CreateCopy() => this;
    }

    class PhonePlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        readonly List<Timer> timers = new List<Timer>();
        readonly string dataDir;

        public PhonePlatformServices(MainLoop loop, string platform, string dataDir)
        {
            this.loop = loop;
            this.dataDir = dataDir;
            RuntimePlatform = platform;
        }

        public bool IsInvokeRequired => !loop.IsMainThread;
        public string RuntimePlatform { get; }
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }

        // Sizes in device-independent units as an Android phone gives them, in NamedSize order:
        // Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption.
        static readonly double[] namedSizes = { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 };

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => namedSizes[(int)size];

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? new MemoryStream(await response.Content.ReadAsByteArrayAsync()) : null;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage(Path.Combine(dataDir, "store"));

        public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri.AbsoluteUri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(() =>
            {
                if (!callback())
                    lock (timers) { timer.Dispose(); timers.Remove(timer); }
            }), null, interval, interval);
            lock (timers) timers.Add(timer);
        }

        public void StopTimers()
        {
            lock (timers) { timers.ForEach(t => t.Dispose()); timers.Clear(); }
        }

        public void QuitApplication() => Console.WriteLine("[quit]");

        // Nothing is drawn, so views measure as empty.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>The app's own storage (Xamarin.Forms keeps its image cache there), a folder in the data folder.</summary>
    class PhoneStorage : IIsolatedStorageFile
    {
        readonly string root;

        public PhoneStorage(string root) => this.root = root;

        string At(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(At(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(At(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(At(path), mode, access, share));
    }

    /// <summary>Animation frames, about 60 a second, run on the main thread of the current platform services.</summary>
    class PhoneTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() =>
            timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals(-1)), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A 1080x1920 screen at 3x, as on a common Android phone.</summary>
    class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>The phone adds no system styles of its own.</summary>
    class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
