// The stand-in phone for running the Connect app here: starts the app with a data folder of its
// own, takes the user's commands, answers alerts and shows the screen as text once work settles.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Plugin.FirebasePushNotification;
using Plugin.Media;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Connect.Phone
{
    /// <summary>A command the phone cannot carry out on the screen as it is.</summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    public class PhoneHost : IDisposable
    {
        public const string Help = "commands: show | tap <name|text> | type <name> <text> | pick <picker> <item> | check <radio> | toggle <switch> | " +
            "select <list> <row#> | swipe <list> <row#> <item> | yes [option] | no | flyout <item> | back | offline | online | " +
            "scan <text> | photo <file> | push <key>=<value> | quit   (quote names with spaces: tap \"Sign in\")";

        class Prompt
        {
            public string Text;
            public AlertArguments Alert;
            public ActionSheetArguments Sheet;
        }

        MainLoop loop;
        PhonePlatformServices services;
        TextWriter consoleOut;
        readonly StringBuilder printed = new StringBuilder();
        readonly List<Prompt> prompts = new List<Prompt>();
        readonly HashSet<PopupPage> shownPopups = new HashSet<PopupPage>();
        Page shownPage;
        string lastReadError;
        ScreenReader screen = new ScreenReader();

        public App App { get; private set; }

        /// <summary>Every alert and action sheet the app has shown, as printed.</summary>
        public List<string> Alerts { get; } = new List<string>();

        /// <summary>Every line printed on the phone (what it hands to other apps, app errors).</summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>The alert or action sheet waiting for an answer, or null.</summary>
        public string PendingAlert { get { lock (prompts) return prompts.FirstOrDefault()?.Text; } }

        public bool Quit { get; private set; }

        public string Start(string dataDir, string apiUrl = null, string platform = "Android", bool offline = false)
        {
            platform = string.Equals(platform, "iOS", StringComparison.OrdinalIgnoreCase) ? Device.iOS : Device.Android;
            Directory.CreateDirectory(dataDir);
            consoleOut = Console.Out;
            Console.SetOut(new LineWriter(this));
            loop = new MainLoop(Crashed);
            loop.Invoke(() =>
            {
                services = new PhonePlatformServices(loop, platform, Path.GetFullPath(dataDir));
                Device.PlatformServices = services;
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Ticker.SetDefault(null);
                DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
                // Xamarin.Essentials has only a getter here, which reports the device's real
                // network; on this phone the offline flag and the offline and online commands set
                // it.
                Connectivity.NetworkAccess = offline ? NetworkAccess.None : NetworkAccess.Internet;
                Xamarin.Essentials.DeviceInfo.Platform = platform == Device.iOS ? DevicePlatform.iOS : DevicePlatform.Android;
                // Xamarin.Essentials has no such member, since its MainThread runs work on the
                // platform's UI thread; this phone hands main-thread calls to its own loop.
                MainThread.Invoker = loop.Post;
                // Plugin.Settings has no such property and keeps values in the platform's
                // preferences; this phone sets a folder for them instead.
                CrossSettings.DataFolder = Path.GetFullPath(dataDir);
                if (apiUrl != null)
                {
                    Helpers.Settings.WebsiteUrl = apiUrl;
                    // The API stand-in also serves the reset-password call.
                    Helpers.Settings.ResetPasswordUrl = apiUrl;
                }
                DependencyService.RegisterSingleton<Helpers.IPhoneContacts>(new PhoneContacts(Path.GetFullPath(dataDir)));
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => Ask(new Prompt
                {
                    Alert = alert,
                    Text = "alert \"" + alert.Title + "\": " + alert.Message +
                        (alert.Accept == null ? "  (yes/no: " + alert.Cancel + ")" : "  (yes: " + alert.Accept + ", no: " + alert.Cancel + ")")
                }));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => Ask(new Prompt
                {
                    Sheet = sheet,
                    Text = "sheet \"" + sheet.Title + "\": " + string.Join(" | ", sheet.Buttons.Where(b => b != null)) +
                        (sheet.Destruction == null ? "" : " | " + sheet.Destruction) + (sheet.Cancel == null ? "" : "  (no: " + sheet.Cancel + ")")
                }));
                // A new phone has no popups open.
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
                App = new App(Path.Combine(dataDir, "connect.db3"));
                App.SendStart();
                return 0;
            });
            return Settle();
        }

        /// <summary>What would crash the app on a phone is printed, and the phone goes on.</summary>
        static void Crashed(Exception e) =>
            Console.WriteLine("[app error] " + e.GetType().Name + ": " + e.Message + " " +
                e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(" Connect.") && !l.Contains("Connect.Phone"))?.Trim());

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Crashed(e); }
        }

        void Ask(Prompt prompt)
        {
            lock (prompts)
                prompts.Add(prompt);
            Alerts.Add(prompt.Text);
        }

        /// <summary>Runs one command and returns what was printed, then the screen once the app's work settles.</summary>
        public string Do(string command)
        {
            var message = loop.Invoke(() =>
            {
                try { return Run(command.Trim()); }
                catch (CommandException e) { return "? " + e.Message; }
                catch (Exception e) { Crashed(e); return null; }
            });
            if (message != null)
                Console.WriteLine(message);
            return Settle();
        }

        string Settle()
        {
            var clock = Stopwatch.StartNew();
            string last = null;
            var since = TimeSpan.Zero;
            while (true)
            {
                Thread.Sleep(50);
                var now = loop.Invoke(Read);
                if (now != last)
                {
                    last = now;
                    since = clock.Elapsed;
                }
                var stable = clock.Elapsed - since;
                if ((stable.TotalMilliseconds >= 300 && (loop.Idle || PendingAlert != null)) || stable.TotalSeconds >= 2 || clock.Elapsed.TotalSeconds >= 20)
                    break;
            }
            string output;
            lock (printed)
            {
                output = printed.ToString();
                printed.Clear();
            }
            return output + last;
        }

        /// <summary>Reads the screen; as a phone does, enables the pages shown and tells them when they appear.</summary>
        string Read()
        {
            var main = Application.Current?.MainPage;
            var page = ScreenReader.VisiblePage(main, out var shell, out var depth);
            foreach (var shown in new[] { main, page }.Concat(main?.Navigation.NavigationStack ?? new Page[0]).Where(p => p != null))
                shown.IsPlatformEnabled = true;
            if (page != shownPage)
            {
                var hidden = shownPage;
                shownPage = page;
                Guard(() => hidden?.SendDisappearing());
                Guard(() => page?.SendAppearing());
            }
            var popups = PopupNavigation.Instance.PopupStack.ToList();
            foreach (var popup in shownPopups.Where(p => !popups.Contains(p)).ToList())
            {
                shownPopups.Remove(popup);
                Guard(popup.SendDisappearing);
            }
            foreach (var popup in popups.Where(shownPopups.Add))
            {
                popup.IsPlatformEnabled = true;
                Guard(popup.SendAppearing);
            }
            List<string> asked;
            lock (prompts)
                asked = prompts.Select(p => p.Text).ToList();
            screen = new ScreenReader();
            try { return screen.Read(page, shell, depth, asked); }
            catch (Exception e)
            {
                // Shown once: the screen is read again and again while work settles.
                if (e.Message != lastReadError)
                    Crashed(e);
                lastReadError = e.Message;
                return "(the screen cannot be read)";
            }
        }

        string Run(string command)
        {
            var words = Words(command);
            var verb = words.Count > 0 ? words[0].ToLowerInvariant() : "";
            string Arg(int i) => words.Count > i ? words[i] : null;
            string Rest(int i) => words.Count > i ? string.Join(" ", words.Skip(i)) : null;
            Read();
            var modal = new[] { "tap", "type", "pick", "check", "toggle", "select", "swipe", "flyout", "scan" };
            if (PendingAlert != null && modal.Contains(verb) && !(verb == "tap" && SheetOption(Rest(1)) != null))
                return "? the alert is waiting for yes or no";
            if (verb == "back" && PendingAlert != null)
                return Answer(false, null);
            switch (verb)
            {
                case "show":
                    return null;
                case "tap":
                    return SheetOption(Rest(1)) is string option ? Answer(true, option) : Tap(Find(Rest(1)));
                case "check":
                case "toggle":
                    return Tap(Find(Rest(1), "radio", "switch", "checkbox"));
                case "flyout":
                    return Tap(Find(Rest(1), "flyout"));
                case "type":
                    var input = Find(Arg(1), "entry", "editor");
                    if (input.Element is Entry entry) entry.Text = Rest(2) ?? "";
                    else ((Editor)input.Element).Text = Rest(2) ?? "";
                    return null;
                case "pick":
                    var picker = (Picker)Find(Arg(1), "picker").Element;
                    var wanted = Rest(2) ?? "";
                    var index = Best(picker.Items.Select((text, i) => new Target { Text = text, Row = i }), wanted)?.Row
                        ?? throw new CommandException("\"" + wanted + "\" is not in " + Arg(1));
                    picker.SelectedIndex = index;
                    return null;
                case "select":
                    return Select(Row(Arg(1), Arg(2)));
                case "swipe":
                    var row = Row(Arg(1), Arg(2));
                    var view = ScreenReader.MakeRow(row.Element, row.Item, (row.Element as ListView)?.ItemTemplate ?? ((ItemsView)row.Element).ItemTemplate);
                    var swipe = ScreenReader.SwipeItems(view).FirstOrDefault(s => string.Equals(s.Text, Rest(3), StringComparison.OrdinalIgnoreCase))
                        ?? throw new CommandException("row " + Arg(2) + " has no swipe item \"" + Rest(3) + "\"");
                    swipe.OnInvoked();
                    return null;
                case "yes":
                case "no":
                    return Answer(verb == "yes", SheetOption(Rest(1)));
                case "back":
                    return Back();
                case "offline":
                case "online":
                    // A real phone's network changes by itself; here only this command and the
                    // start flag change what Connectivity reports to the app.
                    Connectivity.NetworkAccess = verb == "online" ? NetworkAccess.Internet : NetworkAccess.None;
                    return "[network] " + verb;
                case "scan":
                    var scanner = (ZXingScannerView)(screen.Targets.FirstOrDefault(t => t.Kind == "scanner")?.Element ?? throw new CommandException("no scanner on screen"));
                    scanner.RaiseScanResult(new ZXing.Result(Rest(1) ?? "", null, null, ZXing.BarcodeFormat.QR_CODE));
                    return null;
                case "photo":
                    var file = Path.GetFullPath(Rest(1) ?? "");
                    if (!File.Exists(file))
                        throw new CommandException("no file " + file);
                    // Plugin.Media has no such property, because its gallery pick lets the user
                    // choose the photo; here the file named by the command is set ahead of time
                    // for the next pick.
                    CrossMedia.NextPickedPhotoPath = file;
                    return "[gallery] the next photo picked is " + file;
                case "push":
                    var pair = (Rest(1) ?? "").Split(new[] { '=' }, 2);
                    if (pair.Length != 2)
                        throw new CommandException("push <key>=<value>");
                    CrossFirebasePushNotification.Current.RaiseNotificationReceived(new Dictionary<string, object> { [pair[0]] = pair[1] });
                    return null;
                case "quit":
                    App.SendSleep();
                    Quit = true;
                    return null;
                default:
                    return Help;
            }
        }

        /// <summary>Splits a command into words; "quoted words" stay together.</summary>
        static List<string> Words(string command) =>
            Regex.Matches(command, "\"([^\"]*)\"?|\\S+").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();

        /// <summary>By name, then by text: equal, starting with, containing (case ignored).</summary>
        static Target Best(IEnumerable<Target> targets, string key)
        {
            var list = targets.OrderBy(t => t.Inert).ToList();
            bool Is(string a) => string.Equals(a, key, StringComparison.OrdinalIgnoreCase);
            return list.FirstOrDefault(t => Is(t.Name)) ?? list.FirstOrDefault(t => Is(t.Text))
                ?? list.FirstOrDefault(t => t.Text?.StartsWith(key, StringComparison.OrdinalIgnoreCase) == true)
                ?? list.FirstOrDefault(t => t.Text?.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        Target Find(string key, params string[] kinds)
        {
            if (string.IsNullOrEmpty(key))
                throw new CommandException("which one? " + Help);
            var shown = screen.Targets.Where(t => kinds.Length == 0 || kinds.Contains(t.Kind)).ToList();
            return Best(shown, key) ?? shown.FirstOrDefault(t => t.Kind == key.ToLowerInvariant())
                ?? throw new CommandException("nothing on screen called \"" + key + "\"");
        }

        Target Row(string list, string number)
        {
            var found = Find(list, "list");
            return screen.Targets.FirstOrDefault(t => t.Kind == "row" && t.Element == found.Element && t.Row.ToString() == number)
                ?? throw new CommandException(list + " has no row " + number);
        }

        /// <summary>The button of the waiting action sheet that the key names.</summary>
        string SheetOption(string key)
        {
            lock (prompts)
                return prompts.FirstOrDefault()?.Sheet is ActionSheetArguments sheet && key != null
                    ? Best(sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).Select(b => new Target { Text = b }), key)?.Text
                    : null;
        }

        string Tap(Target target)
        {
            switch (target.Element)
            {
                case var _ when target.Kind == "row":
                    return Select(target);
                case var _ when target.Kind == "flyout":
                    ((IShellController)Application.Current.MainPage).OnFlyoutItemSelected(target.Element);
                    return null;
                case VisualElement v when !v.IsEnabled:
                    return "(" + (target.Name ?? target.Text ?? target.Kind) + " is disabled)";
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return null;
                case RadioButton radio:
                    radio.IsChecked = true;
                    return null;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                case CheckBox box:
                    box.IsChecked = !box.IsChecked;
                    return null;
                case MenuItem menu:
                    ((IMenuItemController)menu).Activate();
                    return null;
            }
            return SendTapped(target.Element) ? null : "(nothing happens on tapping " + (target.Name ?? target.Text) + ")";
        }

        /// <summary>A tap reaches the nearest view, from the one tapped outwards, that has a tap recognizer.</summary>
        static bool SendTapped(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is var taps && taps.Count > 0)
                {
                    taps.ForEach(t => t.SendTapped(view));
                    return true;
                }
            return false;
        }

        string Select(Target row)
        {
            switch (row.Element)
            {
                case ListView list:
                    list.NotifyRowTapped(row.Row - 1, null);
                    return null;
                case SelectableItemsView items when items.SelectionMode != SelectionMode.None:
                    items.SelectedItem = row.Item;
                    return null;
            }
            var view = ScreenReader.MakeRow(row.Element, row.Item, ((ItemsView)row.Element).ItemTemplate);
            return view != null && SendTapped(view) ? null : "(row " + row.Row + " does not react to a tap)";
        }

        string Answer(bool yes, string option)
        {
            Prompt prompt;
            lock (prompts)
            {
                prompt = prompts.FirstOrDefault();
                if (prompt == null)
                    return "(no alert to answer)";
                prompts.Remove(prompt);
            }
            if (prompt.Alert != null)
                prompt.Alert.SetResult(yes && prompt.Alert.Accept != null);
            else
                prompt.Sheet.SetResult(!yes ? prompt.Sheet.Cancel
                    : option ?? prompt.Sheet.Buttons.FirstOrDefault());
            return null;
        }

        string Back()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return null;
            }
            var main = Application.Current.MainPage;
            var page = ScreenReader.VisiblePage(main, out var shell, out _);
            var command = shell == null || page == null ? null : Shell.GetBackButtonBehavior(page)?.Command;
            if (command != null)
            {
                command.Execute(Shell.GetBackButtonBehavior(page).CommandParameter);
                return null;
            }
            // On Android, a back press that no page handles leaves the app; this phone only prints
            // a line and the app stays on screen.
            return main.SendBackButtonPressed() ? null : "(nothing to go back to)";
        }

        public void Dispose()
        {
            if (loop == null)
                return;
            loop.Invoke(() =>
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                services.StopTimers();
                return 0;
            });
            loop.Stop();
            Console.SetOut(consoleOut);
            loop = null;
        }

        /// <summary>Keeps what the phone prints, line by line, for the next command's answer.</summary>
        class LineWriter : TextWriter
        {
            readonly PhoneHost host;
            readonly StringBuilder line = new StringBuilder();

            public LineWriter(PhoneHost host) => this.host = host;

            public override Encoding Encoding => Encoding.UTF8;

            public override void Write(char value)
            {
                lock (host.printed)
                {
                    host.printed.Append(value);
                    if (value == '\n')
                    {
                        host.Log.Add(line.ToString().TrimEnd('\r'));
                        line.Clear();
                    }
                    else
                        line.Append(value);
                }
            }
        }
    }
}
