// The stand-in phone: it stands in for the phone the app runs on (the Android OS host), and does the
// host's part and no more. It starts VelriBex.Droid.MainActivity through its lifecycle (create with no
// saved state, start, resume; on quit pause and stop) on one UI thread (UiThread: a work queue with
// its SynchronizationContext, which AndroidHost.Post and so Forms' BeginInvokeOnMainThread use).
// After each input, once the app is idle (the queue quiet, no HTTP request in flight), it lets the
// stand-in platform render the shown page (Platform.RenderPage: renderers, Appearing) and prints the
// screen as text: title, tabs, toolbar, the visible elements, the open dialog or loader, and the URIs
// and intents the app opened. The inputs are the user's: tap, type, back, swipe, date, toggle, rotate,
// an opened push notification, pull to refresh, the home key and the app's icon, the network going
// off or on (see Do). Tests drive the same inputs in-process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.StandIn;
using VelriBex.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;
using ADialog = Android.App.Dialog;
using AEditText = Android.Widget.EditText;
using AProgressDialog = Android.App.ProgressDialog;
using ATextView = Android.Widget.TextView;
using AViewStates = Android.Views.ViewStates;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace VelriBex.StandInPhone
{
    public class PhoneOptions
    {
        /// <summary>The phone's stored data (StandInSettings.DataFolder); null keeps its default.</summary>
        public string DataFolder { get; set; }

        /// <summary>No network (StandInSettings.Offline).</summary>
        public bool Offline { get; set; }

        /// <summary>Device.RuntimePlatform the app sees: "Android", or "iOS" for the iOS-only views.</summary>
        public string Platform { get; set; } = "Android";

        /// <summary>URI schemes of apps installed besides browser, dialer and mail (e.g. "fb", "twitter").</summary>
        public IEnumerable<string> Apps { get; set; } = new string[0];
    }

    public sealed class Phone
    {
        const int QuietMs = 300;
        static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(15);

        readonly PhoneOptions _options;
        readonly UiThread _ui = new UiThread();
        readonly HashSet<DatePicker> _watchedPickers = new HashSet<DatePicker>();
        MainActivity _activity;
        DatePicker _openPicker;
        int _openedShown;
        int _crashesShown;
        bool _quit;
        bool _closed;
        bool _background;

        Phone(PhoneOptions options)
        {
            _options = options;
        }

        /// <summary>The screen as printed after the last input.</summary>
        public string Screen { get; private set; }

        /// <summary>
        /// Switches the phone on and starts the app: MainActivity created, started and resumed on the
        /// phone's UI thread; returns once the first screen is shown (Screen).
        /// </summary>
        public static Phone Start(PhoneOptions options = null)
        {
            var phone = new Phone(options ?? new PhoneOptions());
            phone.Launch();
            return phone;
        }

        void Launch()
        {
            HttpWatch.Start();
            _ui.Invoke(() =>
            {
                // A new process on a real phone: reset what the last start in this process left.
                AndroidHost.Reset();
                AndroidHost.Platform = _options.Platform;
                AndroidHost.Post = _ui.Post;
                AndroidHost.Apps.UnionWith(_options.Apps);
                if (_options.DataFolder != null)
                    StandInSettings.DataFolder = _options.DataFolder;
                StandInSettings.Offline = _options.Offline;
                VelriBex.Core.Infrastructure.Injector.Container = new SimpleInjector.Container();
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);

                _activity = new MainActivity();
                _activity.PerformCreate(null);
                _activity.PerformStart();
                _activity.PerformResume();
            });
            Screen = Show(null);
        }

        /// <summary>
        /// One input of the user (see the input list in Program.Usage); returns the screen after it,
        /// preceded by a short message when the input found nothing to act on.
        /// </summary>
        public string Do(string input)
        {
            if (_quit)
                return "(de telefoon staat uit)";
            input = (input ?? "").Trim();
            if (input.Equals("quit", StringComparison.OrdinalIgnoreCase))
            {
                Quit();
                return Screen = "(de telefoon staat uit)";
            }
            string message = "de app is gesloten";
            if (!_closed)
                Guarded(() => message = Handle(input));
            Screen = Show(message);
            return Screen;
        }

        /// <summary>Quits the app as leaving it does (pause, stop) and switches the phone off.</summary>
        public void Quit()
        {
            if (_quit)
                return;
            _quit = true;
            try
            {
                if (!_closed && !_background)
                {
                    _closed = true;
                    Guarded(() =>
                    {
                        _activity.PerformPause();
                        _activity.PerformStop();
                    });
                    WaitIdle();
                }
            }
            finally
            {
                _ui.Stop();
                // The phone's network is gone with it; this process is online again.
                StandInSettings.Offline = false;
                // Forms' main-thread work runs inline again once the phone is off.
                if (AndroidHost.Post == (Action<Action>)_ui.Post)
                    AndroidHost.Post = null;
            }
        }

        /// <summary>Runs the action on the UI thread; what it throws is an app crash, shown on the screen.</summary>
        void Guarded(Action action)
        {
            try
            {
                _ui.Invoke(action);
            }
            catch (PhoneException ex)
            {
                lock (_ui.Crashes)
                    _ui.Crashes.Add(ex.InnerException);
            }
        }

        /// <summary>Runs an input on the UI thread; returns a message when it found nothing to act on.</summary>
        string Handle(string input)
        {
            var space = input.IndexOf(' ');
            var verb = (space < 0 ? input : input.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : input.Substring(space + 1).Trim();
            var dialog = TopDialog();
            if (_background && verb != "open" && verb != "network" && verb != "push" && verb != "screen" && verb != "")
                return "de app staat op de achtergrond: open";
            switch (verb)
            {
                case "":
                case "screen":
                    return null;
                case "home":
                    // The home key: the app goes to the background (pause, stop: Forms' OnSleep).
                    _activity.PerformPause();
                    _activity.PerformStop();
                    _background = true;
                    return null;
                case "open":
                    // The app's icon: back to the front (start, resume: Forms' OnResume).
                    if (!_background)
                        return "de app staat al vooraan";
                    _background = false;
                    _activity.PerformStart();
                    _activity.PerformResume();
                    return null;
                case "network":
                    if (rest != "on" && rest != "off")
                        return "gebruik: network on|off";
                    StandInSettings.Offline = rest == "off";
                    return null;
                case "tap":
                    return Tap(rest, dialog);
                case "type":
                    return Type(rest, dialog);
                case "back":
                    if (dialog != null)
                        return dialog.PressBack() ? null : "het venster laat zich niet sluiten";
                    if (_openPicker != null)
                    {
                        ClosePicker(_openPicker);
                        return null;
                    }
                    _activity.OnBackPressed();
                    return null;
                case "up":
                    return dialog != null ? Blocked(dialog) : Up();
                case "swipe":
                    return dialog != null ? Blocked(dialog) : Swipe(rest);
                case "date":
                    return dialog != null ? Blocked(dialog) : PickDate(rest);
                case "toggle":
                    {
                        if (dialog != null)
                            return Blocked(dialog);
                        var target = ScreenReader.Find(Read().Targets, rest, "switch");
                        if (target == null)
                            return "geen schakelaar bij '" + rest + "'";
                        var sw = (Xamarin.Forms.Switch)target.Element;
                        sw.IsToggled = !sw.IsToggled;
                        return null;
                    }
                case "rotate":
                    {
                        var portrait = DeviceDisplay.MainDisplayInfo.Orientation != DisplayOrientation.Landscape;
                        StandInSettings.SetOrientation(portrait ? DisplayOrientation.Landscape : DisplayOrientation.Portrait);
                        return null;
                    }
                case "push":
                    {
                        var parts = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 0)
                            return "gebruik: push <gameId> <bericht>";
                        var message = parts.Length > 1 ? parts[1] : "";
                        var data = new Dictionary<string, object> { { "id", parts[0] }, { "message", message } };
                        if (!Com.OneSignal.OneSignal.OpenNotification("", message, data))
                            return "de app ontvangt geen pushberichten";
                        // Opened from the notification shade: the handler runs, then the app comes to the front.
                        return _background ? Handle("open") : null;
                    }
                case "refresh":
                    {
                        if (dialog != null)
                            return Blocked(dialog);
                        var list = Read().Targets.Where(t => t.Kind == "list").Select(t => (ListView)t.Element)
                            .FirstOrDefault(l => l.IsPullToRefreshEnabled);
                        if (list == null)
                            return "geen lijst om te vernieuwen";
                        ((IListViewController)list).SendRefreshing();
                        return null;
                    }
                default:
                    return "onbekende invoer '" + input + "' (help geeft de lijst)";
            }
        }

        string Tap(string text, ADialog dialog)
        {
            if (dialog != null)
            {
                var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b.Text?.Trim(), text, StringComparison.OrdinalIgnoreCase));
                if (button == null)
                    return Blocked(dialog);
                dialog.Press(button.Text);
                return null;
            }
            if (_openPicker != null)
                return "de datumkiezer staat open: date <jjjj-mm-dd> of back";
            var targets = Read().Targets;
            // "<text> img:<name>": the image inside the list row that holds the text.
            var image = text.LastIndexOf(" img:", StringComparison.OrdinalIgnoreCase);
            var row = image > 0 ? ScreenReader.Find(targets, text.Substring(0, image), "row") : null;
            var target = row == null ? null : ScreenReader.Find(targets.Where(t => t.Row?.Element == row.Element), text.Substring(image + 1), "button", "tap");
            target = target ?? ScreenReader.Find(targets, text, "button", "tap", "row", "toolbar", "tab", "date", "segment");
            if (target == null)
                return "niets om te tikken met '" + text + "'";
            target.Press();
            return null;
        }

        string Type(string rest, ADialog dialog)
        {
            var eq = rest.IndexOf('=');
            if (eq < 0)
                return "gebruik: type <veld>=<tekst>";
            var field = rest.Substring(0, eq).Trim();
            var text = rest.Substring(eq + 1);
            if (dialog != null)
            {
                var edits = dialog.Views.OfType<AEditText>().ToList();
                var edit = edits.FirstOrDefault(e => string.Equals(e.Hint?.Trim(), field, StringComparison.OrdinalIgnoreCase))
                    ?? edits.FirstOrDefault(e => (e.Hint ?? "").IndexOf(field, StringComparison.OrdinalIgnoreCase) >= 0)
                    ?? (edits.Count == 1 && field.Length == 0 ? edits[0] : null);
                if (edit == null)
                    return "geen veld '" + field + "' in het venster";
                edit.Text = "";
                edit.Type(text);
                return null;
            }
            var target = ScreenReader.Find(Read().Targets, field, "entry");
            if (target == null)
                return "geen veld '" + field + "' op het scherm";
            // Typed as a user types: through the native field (which may refuse characters), each
            // character reaching the entry; without a renderer, straight into the entry.
            if (target.Element is VisualElement element && Platform.GetRenderer(element) is Xamarin.Forms.Platform.Android.IVisualElementRenderer renderer
                && FindEditText(renderer.View) is ATextView native)
            {
                native.Text = "";
                native.Type(text);
            }
            else
            {
                target.Type(text);
            }
            return null;
        }

        static ATextView FindEditText(Android.Views.View view)
        {
            if (view is AEditText edit)
                return edit;
            if (view is Android.Views.ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    var found = FindEditText(group.GetChildAt(i));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>The navigation bar's back arrow: pops the shown page, as the bar does (no OnBackButtonPressed).</summary>
        string Up()
        {
            var main = Application.Current?.MainPage;
            var shown = main == null ? null : main.Navigation.ModalStack.Count > 0 ? main.Navigation.ModalStack.Last() : main;
            if (!(shown is NavigationPage nav) || nav.StackDepth < 2 || !NavigationPage.GetHasBackButton(nav.CurrentPage))
                return "geen pijl terug in de balk";
            nav.PopAsync();
            return null;
        }

        string Swipe(string direction)
        {
            bool forward;
            if (direction.Equals("left", StringComparison.OrdinalIgnoreCase))
                forward = true;
            else if (direction.Equals("right", StringComparison.OrdinalIgnoreCase))
                forward = false;
            else
                return "gebruik: swipe left|right";
            var carousel = Read().Targets.FirstOrDefault(t => t.Kind == "carousel");
            if (carousel == null)
                return "niets om te vegen";
            return ((Android.Support.V4.View.ViewPager)carousel.Element).Swipe(forward) ? null : "geen pagina meer";
        }

        string PickDate(string text)
        {
            if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return "gebruik: date <jjjj-mm-dd>";
            var picker = _openPicker ?? Read().Targets.Where(t => t.Kind == "date").Select(t => (DatePicker)t.Element).FirstOrDefault();
            if (picker == null)
                return "geen datumkiezer op het scherm";
            // As the platform's picker dialog: the picker has focus while the date is set, then loses it.
            ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            picker.Date = date;
            ClosePicker(picker);
            return null;
        }

        void ClosePicker(DatePicker picker)
        {
            ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            _openPicker = null;
        }

        /// <summary>The platform's part of a date picker's Focus(): its picker dialog opens.</summary>
        void WatchPickers(IEnumerable<Target> targets)
        {
            foreach (var picker in targets.Where(t => t.Kind == "date").Select(t => (DatePicker)t.Element))
            {
                if (!_watchedPickers.Add(picker))
                    continue;
                picker.FocusChangeRequested += (sender, e) =>
                {
                    if (!e.Focus)
                    {
                        ClosePicker(picker);
                        return;
                    }
                    ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    _openPicker = picker;
                    e.Result = true;
                };
            }
        }

        static string Blocked(ADialog dialog)
        {
            if (dialog is AProgressDialog)
                return "even wachten: " + dialog.Message;
            return "eerst het venster: " + string.Join(" ", dialog.Buttons.Select(b => "[" + b.Text + "]"));
        }

        static ADialog TopDialog()
        {
            lock (AndroidHost.Dialogs)
                return AndroidHost.Dialogs.LastOrDefault(d => d.IsShowing);
        }

        AppScreenReader Read()
        {
            var reader = new AppScreenReader();
            reader.Read(Application.Current);
            return reader;
        }

        /// <summary>Waits until the app is idle, lets the platform render the shown page, then reads the screen.</summary>
        string Show(string message)
        {
            for (var i = 0; i < 4; i++)
            {
                WaitIdle();
                var posted = _ui.Posted;
                Guarded(() =>
                {
                    if (!_closed && Application.Current?.MainPage != null)
                        Platform.RenderPage(Application.Current.MainPage, _activity);
                });
                // Rendering may start work of its own (Appearing, new renderers): wait for that too.
                Thread.Sleep(30);
                if (_ui.Posted - posted <= 1 && HttpWatch.InFlight == 0)
                    break;
            }
            if (!_closed && _activity.IsFinishing)
            {
                // The app finished its activity: Android takes it off the screen.
                _closed = true;
                Guarded(() =>
                {
                    _activity.PerformPause();
                    _activity.PerformStop();
                });
                WaitIdle();
            }
            try
            {
                return _ui.Invoke(() => Render(message));
            }
            catch (PhoneException ex)
            {
                return "== (scherm onleesbaar) ==\n!! crash: " + Describe(ex.InnerException);
            }
        }

        void WaitIdle()
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < IdleTimeout)
            {
                var quiet = _ui.QuietMs;
                // Work still under way (an async method not finished) is waited for while it may
                // still come back: not when it waits on the user (a dialog with buttons), and at most
                // a few seconds of quiet (it may wait for something that never comes). A user waits
                // while a loader is on screen.
                if (quiet >= QuietMs && HttpWatch.InFlight == 0 && !(TopDialog() is AProgressDialog)
                    && (_ui.PendingAsync == 0 || quiet >= 7 * QuietMs || TopDialog() is ADialog))
                    return;
                Thread.Sleep(20);
            }
        }

        string Render(string message)
        {
            var lines = new List<string>();
            if (message != null)
                lines.Add("! " + message);
            if (_closed)
            {
                lines.Add("== (app gesloten) ==");
            }
            else if (_background)
            {
                lines.Add("== (startscherm: de app staat op de achtergrond) ==");
            }
            else
            {
                var reader = Read();
                WatchPickers(reader.Targets);
                lines.AddRange(reader.Lines);
            }
            if (_openPicker != null)
                lines.Add("(datumkiezer open: " + _openPicker.Date.ToString("yyyy-MM-dd") + "; date <jjjj-mm-dd> of back)");
            var dialog = TopDialog();
            if (dialog != null)
                lines.AddRange(DialogLines(dialog));
            lock (AndroidHost.Opened)
            {
                foreach (var opened in AndroidHost.Opened.Skip(_openedShown))
                    lines.Add(">> " + opened);
                _openedShown = AndroidHost.Opened.Count;
            }
            lock (_ui.Crashes)
            {
                foreach (var crash in _ui.Crashes.Skip(_crashesShown))
                    lines.Add("!! crash: " + Describe(crash));
                _crashesShown = _ui.Crashes.Count;
            }
            return string.Join("\n", lines);
        }

        static IEnumerable<string> DialogLines(ADialog dialog)
        {
            if (dialog is AProgressDialog)
            {
                yield return "(( " + dialog.Message + " ))";
                yield break;
            }
            yield return "+-- " + (dialog.Title ?? "") + " --";
            if (!string.IsNullOrEmpty(dialog.Message))
                yield return "| " + dialog.Message;
            foreach (var view in dialog.Views.OfType<ATextView>())
            {
                if (view.Visibility != AViewStates.Visible)
                    continue;
                if (view is AEditText edit)
                    yield return "| " + edit.Hint + ": {" + edit.Text + "}" + (IsRed(edit.CurrentTextColor) ? " (rood)" : "");
                else if (!string.IsNullOrEmpty(view.Text))
                    foreach (var line in view.Text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                        yield return "| " + line.Trim();
            }
            yield return "| " + string.Join(" ", dialog.Buttons.Select(b => "[" + b.Text + "]"));
            yield return "+--";
        }

        /// <summary>A field the app marked wrong by colouring its text red.</summary>
        static bool IsRed(Android.Graphics.Color? color)
        {
            return color is Android.Graphics.Color c && c.R > 200 && c.G < 80 && c.B < 80;
        }

        static string Describe(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            var where = (ex.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Contains(" VelriBex."));
            return ex.GetType().Name + ": " + ex.Message + (where == null ? "" : " (" + where + ")");
        }
    }
}
