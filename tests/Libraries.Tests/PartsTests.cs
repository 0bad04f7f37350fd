/*
 * Covers the library classes one by one: UDP discovery messages and a loopback round trip, service
 * identity, configuration lookup, client logging, content helpers, property id lists, jobs
 * switched by settings, and thread cultures. Parallel test runs are off for the assembly because
 * several tests change process-wide state: Console.Out, the TEMP variable, ConfigUtil's static
 * file, ApplicationCulture and the current thread's cultures. Each test restores that state in
 * finally. The three empty job classes differ only in their names, and the exe's config has a
 * false Enabled setting keyed by OffJob's full type name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Connect.Client.Utilities;
using Connect.Content;
using Connect.Indexing.Lucene;
using Connect.Scheduler;
using Connect.Shared.ResourcesAndLocale;
using Connectivity.Request.VDrive;
using Connectivity.Request.VDrive.ServiceInterface;
using Connectivity.Request.VDrive.Services;
using elraRo.Client.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Libraries.Tests
{
    // The classes of the library folders that are in the build.
    public class PartsTests
    {
        public class OnJob : JobBase { }
        public class OffJob : JobBase { }
        public class YesJob : JobBase { }

        [Fact]
        public void DiscoveryMessageRoundTrips()
        {
            // The message fields come from the settings: Port from ServerPort, Type from
            // ExecutionMode; Name is the machine name.
            var d = new DiscoveryMulticast(new Dictionary<string, string> { { "ServerPort", "6000" }, { "ExecutionMode", "Personal" } });
            var m = d.ParseMessage(d.CreateMessage(DiscoveryMulticast.PingMessage));
            Assert.Equal("Ping", m["Action"]);
            Assert.Equal(Environment.MachineName, m["Name"]);
            Assert.Equal("6000", m["Port"]);
            Assert.Equal("Personal", m["Type"]);
            // items without '=' are dropped, text after a second '=' is lost, a repeated key throws
            Assert.Equal(new Dictionary<string, string> { { "a", "1" } }, d.ParseMessage("a=1=2;junk;"));
            // A repeated key throws the same ArgumentException a Dictionary gives on a duplicate
            // add.
            Assert.Throws<ArgumentException>(() => d.ParseMessage("a=1;a=2"));
        }

        [Fact]
        public void DiscoverySettingsRejectBadValues()
        {
            // The discovery address must parse as an IP address; a host name is refused in the
            // constructor.
            Assert.Throws<FormatException>(() => new DiscoveryMulticast(new Dictionary<string, string> { { "DiscoveryAddress", "nohost" } }));
        }

        [Fact]
        public void BroadcastReachesTheListener()
        {
            int port;
            // Binding to port 0 lets the system pick a free port, which is read and released. The
            // same port is used for listening and broadcasting, so the broadcast reaches this
            // instance's own listener on loopback.
            using (var probe = new UdpClient(0)) port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            var props = new Dictionary<string, string> { { "DiscoveryAddress", "127.0.0.1" }, { "ListeningPort", port.ToString() }, { "BroadcastPort", port.ToString() }, { "ServerPort", "7000" } };
            using (var d = new DiscoveryMulticast(props))
            {
                var got = new ManualResetEvent(false);
                Dictionary<string, string> heard = null;
                // Join must come before Listener, which needs the socket it sets up. The callback
                // runs on another thread and signals the event, which the test waits up to 5
                // seconds for.
                d.Join();
                d.Listener((msg, socket, from) => { heard = msg; got.Set(); });
                d.Broadcast(DiscoveryMulticast.HelloMessage);
                Assert.True(got.WaitOne(5000));
                Assert.Equal("Hello", heard["Action"]);
                // Port carries ServerPort (7000), not the UDP port the message travelled on.
                Assert.Equal("7000", heard["Port"]);
            }
        }

        [Fact]
        public void ListenerWithoutASocketStops()
        {
            var log = new StringWriter();
            var saved = Console.Out;
            // The listener writes from its own thread, so the captured writer is synchronized.
            // Splitting on the exception name gives n + 1 pieces, so the expected 2 means exactly
            // one occurrence.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                using (var d = new DiscoveryMulticast(new Dictionary<string, string>()))
                {
                    d.Listener((msg, socket, from) => { });   // no socket: Join has not set one up
                    Thread.Sleep(300);
                }
            }
            finally { Console.SetOut(saved); }
            // one receive error is printed, not one after another
            Assert.Equal(2, log.ToString().Split(new[] { "NullReferenceException" }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void WindowsServicesCompareByNameAndMachineIgnoringCase()
        {
            // Equality and hash codes ignore case in both the service name and the machine name; a
            // different machine is a different service.
            var s = new WindowsService("Spooler", "PC1");
            Assert.Equal(s, new WindowsService("spooler", "pc1"));
            Assert.Equal(s.GetHashCode(), new WindowsService("SPOOLER", "Pc1").GetHashCode());
            Assert.Equal(s, s.Clone());
            Assert.NotEqual(s, new WindowsService("Spooler", "PC2"));
        }

        [Fact]
        public void ConfigUtilReadsTheChosenFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "libtests-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file, "<configuration><appSettings><add key=\"host\" value=\"127.0.0.1\" /></appSettings></configuration>");
            try
            {
                // The chosen file replaces the lookup source for all static ConfigUtil calls; a
                // missing key gives null.
                ConfigUtil.SetConfigurationFile(file);
                Assert.Equal(file, ConfigUtil.GetConfigurationFile);
                Assert.Equal("127.0.0.1", ConfigUtil.GetApplicationSetting("host"));
                Assert.Null(ConfigUtil.GetApplicationSetting("missing"));
                Assert.NotNull(ConfigUtil.GetSection("appSettings"));
                // a missing file throws and lookups fall back to the exe's own config
                Assert.Throws<FileNotFoundException>(() => ConfigUtil.SetConfigurationFile(file + ".none"));
                // After the failed switch no chosen configuration remains, and the lookup reads
                // the OffJob Enabled key, "false", from the test exe's own config.
                Assert.Null(ConfigUtil.GetConfiguration);
                Assert.Equal("false", ConfigUtil.GetApplicationSetting("Libraries.Tests.PartsTests+OffJob.Enabled"));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ClientLogAppendsTheExceptionChainToTheDailyFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "libtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string old = Environment.GetEnvironmentVariable("TEMP");
            // TEMP is pointed at a fresh directory so the daily log file is created there and can
            // be read and deleted.
            Environment.SetEnvironmentVariable("TEMP", dir);
            try
            {
                ClientLog.DoLogging = true;
                ClientLog.LogException(new InvalidOperationException("outer", new IOException("inner")));
                ClientLog.LogUnhandledException(new Exception("second"));
                // The file name is the prefix plus today's date as yyyyMMdd; both entries go into
                // it, the unhandled one marked and after the first.
                string text = File.ReadAllText(Path.Combine(dir, "ContentExplorerClientLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"));
                Assert.Contains("outer", text);
                Assert.Contains("inner", text);
                Assert.Contains("UNHANDLED", text);
                Assert.True(text.IndexOf("inner") < text.IndexOf("second"));
            }
            finally { Environment.SetEnvironmentVariable("TEMP", old); Directory.Delete(dir, true); }
        }

        [Fact]
        public void ContentHelpers()
        {
            Assert.True("C:\\Data\\Drawings".ContainsCaseInsensitive("data\\DRAW"));
            Assert.False("abc".ContainsCaseInsensitive("abd"));
            Assert.Throws<ArgumentNullException>(() => "abc".ContainsCaseInsensitive(null));
            // Of these two locations, the one with a UNC path in the second argument is network
            // visible; the one with only a drive letter is not.
            Assert.True(new Location("C:\\a", "\\\\srv\\a", "", "d").NetworkVisible);
            Assert.False(new Location("C:\\a", "", "Z:", "d").NetworkVisible);
        }

        [Fact]
        public void PropertyIdsToReturnAreListedAsMonikerAtProvider()
        {
            var ids = new PropertyIdsToReturn(new[] { new PropertyId("system", "Name"), new PropertyId("AutoCAD", "Layer") });
            Assert.False(ids.ReturnAllProperties);
            // Each id is written as its second constructor argument, '@', then its first.
            Assert.Equal(new[] { "Name@system", "Layer@AutoCAD" }, ids.PropertyIdsAsStrings);
            // null asks for all properties; an empty array for none
            Assert.True(new PropertyIdsToReturn(null).ReturnAllProperties);
            Assert.False(new PropertyIdsToReturn(new PropertyId[0]).ReturnAllProperties);
        }

        [Fact]
        public void JobsAreSwitchedByTheirEnabledSetting()
        {
            Assert.True(new OnJob().IsEnabled);   // no key: enabled
            Assert.False(new OffJob().IsEnabled);
            Assert.True(new YesJob().IsEnabled);  // not a boolean: enabled
        }

        [Fact]
        public void ApplicationCultureIsAppliedToThreads()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            var savedUI = Thread.CurrentThread.CurrentUICulture;
            string app = ApplicationCulture.CurrentUICulture;
            try
            {
                ApplicationCulture.CurrentUICulture = "fr-FR";
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // SetThreadCulture changes only the UI culture to fr-FR: the culture name stays
                // de-DE, and 1.5 still formats with a point. SetThreadCultures below sets both,
                // giving "1,5".
                ApplicationCulture.SetThreadCulture();
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("1.5", 1.5.ToString());

                ApplicationCulture.SetThreadCultures();
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("1,5", 1.5.ToString());

                // a job takes the application culture on creation
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                // Creating a job sets the thread culture back to the application culture.
                new OnJob();
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);

                // An unknown culture name throws an ArgumentException subtype and leaves the
                // stored culture unchanged.
                Assert.ThrowsAny<ArgumentException>(() => ApplicationCulture.CurrentUICulture = "no-such-culture-x");
                Assert.Equal("fr-FR", ApplicationCulture.CurrentUICulture);
            }
            finally
            {
                ApplicationCulture.CurrentUICulture = app;
                Thread.CurrentThread.CurrentCulture = saved;
                Thread.CurrentThread.CurrentUICulture = savedUI;
            }
        }
    }
}
