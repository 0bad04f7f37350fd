// The stand-in phone for running the Connect app here: the platform side of Xamarin.Forms
// (main thread, timers, named sizes, screen, system resources) that a phone's renderers would give.
using System;
using System.Collections.Generic;
using System.Reflection;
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
        readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();
        readonly Thread thread;
        int running, busy;

        public MainLoop(Action<Exception> crashed)
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception e) { crashed(e); }
                    finally { Interlocked.Decrement(ref busy); }
                }
            }) { IsBackground = true, Name = "phone main thread" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Async void handlers still running, and actions still queued.</summary>
        public bool Idle => Volatile.Read(ref running) == 0 && Volatile.Read(ref busy) == 0;

        public void Post(Action action)
        {
            Interlocked.Increment(ref busy);
            if (!queue.IsAddingCompleted)
                queue.Add(action);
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

        public PhonePlatformServices(MainLoop loop, string platform)
        {
            this.loop = loop;
            RuntimePlatform = platform;
        }

        public bool IsInvokeRequired => !loop.IsMainThread;
        public string RuntimePlatform { get; }
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }

        // Sizes in device-independent units, as an Android phone gives them.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return targetElementType == typeof(Button) ? 14 : 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? new MemoryStream(await response.Content.ReadAsByteArrayAsync()) : null;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("The stand-in phone keeps no image cache.");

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
