// Stand-in for Xamarin.Forms.Platform.Android (Xamarin.Forms' Android platform; the served package has none for
// net10.0). Forms.Init installs the platform services on the main thread (Looper.MainLooper): posting, timers
// and the animation ticker run there; RuntimePlatform is "Android"; a 1080 x 1920 phone at density 2.625; the
// assemblies the activity's assembly references (directly or not) are loaded at Init, as an APK's are all at
// hand, so DependencyService registrations and the XAML namespaces they declare are found.
// FormsAppCompatActivity runs the Application as Android's lifecycle does: the first OnStart sends Start,
// OnPause sends Sleep, OnResume after a pause sends Resume. While the activity is resumed, each time the main
// thread is idle the pages on screen (top modal page, or MainPage, down through flyout, detail, navigation and
// tab pages) are made platform-enabled and sent Appearing, and pages no longer on screen are sent Disappearing;
// setting a new MainPage closes the modal pages, as Android does. Back goes to the page on screen
// (SendBackButtonPressed); when nothing handles it the activity finishes. A ScrollView on a page shown (or added
// to it later) scrolls where it is asked to and reports the scroll done, as its renderer does. Nothing is drawn:
// alerts, action sheets and prompts are answered by DialogAnswers (what a host or a test queued, else the accept
// button).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
                return;
            LoadReferences(activity?.GetType().Assembly);
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices(activity?.GetType().Assembly);
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            Platform.Android.DialogAnswers.Subscribe();
            IsInitialized = true;
        }

        static void LoadReferences(Assembly root)
        {
            var seen = new HashSet<string>();
            var pending = new Queue<Assembly>();
            if (root != null)
                pending.Enqueue(root);
            while (pending.Count > 0)
            {
                foreach (var name in pending.Dequeue().GetReferencedAssemblies())
                {
                    if (!seen.Add(name.Name) || name.Name.StartsWith("System", StringComparison.Ordinal) || name.Name == "netstandard" || name.Name == "mscorlib")
                        continue;
                    try
                    {
                        pending.Enqueue(Assembly.Load(name));
                    }
                    catch (Exception)
                    {
                        // Not shipped with the app: nothing to scan.
                    }
                }
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        PageTracker pages;
        bool started;
        bool paused;

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            pages = new PageTracker(application);
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (application == null || started)
                return;
            started = true;
            application.SendStart();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (application == null)
                return;
            if (paused)
            {
                paused = false;
                application.SendResume();
            }
            pages.Resume();
        }

        protected internal override void OnPause()
        {
            if (application != null)
            {
                pages.Pause();
                paused = true;
                application.SendSleep();
            }
            base.OnPause();
        }

        public override void OnBackPressed()
        {
            if (pages != null && pages.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }

    /// <summary>
    /// Answers the dialogs the app opens. Enqueue gives the next answers: "yes" or "no" for a two-button alert or a
    /// UserDialogs confirm, a button's text for an action sheet ("no" = cancel), the text for a prompt ("no" =
    /// cancel). With nothing queued: an alert or confirm is accepted, an action sheet picks its first button, a
    /// prompt keeps its initial value. One-button alerts take no answer. Showing reports each dialog with its answer.
    /// </summary>
    public static class DialogAnswers
    {
        static readonly Queue<string> answers = new Queue<string>();
        // MessagingCenter holds its subscribers weakly: this one lives as long as the process.
        static readonly object subscriber = new object();
        static bool subscribed;

        public static event Action<string> Showing;

        public static void Enqueue(string answer)
        {
            lock (answers)
                answers.Enqueue(answer ?? string.Empty);
        }

        /// <summary>The answer to a yes/no question (also used by the Acr.UserDialogs stand-in).</summary>
        public static bool AnswerQuestion(string title, string message, string accept, string cancel)
        {
            string answer = Take();
            bool yes = answer == null
                || answer.Equals("yes", StringComparison.OrdinalIgnoreCase)
                || (accept != null && answer.Equals(accept, StringComparison.OrdinalIgnoreCase));
            Show(title, message, "[" + accept + "] [" + cancel + "]", yes ? accept : cancel);
            return yes;
        }

        internal static void Subscribe()
        {
            if (subscribed)
                return;
            subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
                Looper.MainLooper.Post(() =>
                {
                    if (args.Accept == null)
                    {
                        Show(args.Title, args.Message, "[" + args.Cancel + "]", args.Cancel);
                        args.SetResult(false);
                    }
                    else
                    {
                        args.SetResult(AnswerQuestion(args.Title, args.Message, args.Accept, args.Cancel));
                    }
                }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
                Looper.MainLooper.Post(() =>
                {
                    var buttons = (args.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null).ToList();
                    if (args.Destruction != null)
                        buttons.Insert(0, args.Destruction);
                    string answer = Take();
                    string choice = answer == null
                        ? buttons.FirstOrDefault() ?? args.Cancel
                        : buttons.FirstOrDefault(b => b.IndexOf(answer, StringComparison.OrdinalIgnoreCase) >= 0) ?? args.Cancel;
                    Show(args.Title, null, string.Join(" ", buttons.Concat(new[] { args.Cancel }).Where(b => b != null).Select(b => "[" + b + "]")), choice);
                    args.SetResult(choice);
                }));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) =>
                Looper.MainLooper.Post(() =>
                {
                    string answer = Take();
                    string text = answer == null ? args.InitialValue ?? string.Empty
                        : answer.Equals("no", StringComparison.OrdinalIgnoreCase) ? null : answer;
                    Show(args.Title, args.Message, "[" + args.Accept + "] [" + args.Cancel + "]", text ?? args.Cancel);
                    args.SetResult(text);
                }));
        }

        static string Take()
        {
            lock (answers)
                return answers.Count > 0 ? answers.Dequeue() : null;
        }

        static void Show(string title, string message, string buttons, string answer)
        {
            Showing?.Invoke(string.Join(" | ", new[] { title, message, buttons }.Where(t => !string.IsNullOrEmpty(t))) + " -> " + answer);
        }
    }

    /// <summary>Sends Appearing and Disappearing to the pages on screen, as the page renderers do on Android.</summary>
    sealed class PageTracker
    {
        static readonly ConditionalWeakTable<Element, object> hooked = new ConditionalWeakTable<Element, object>();
        readonly Application application;
        List<Page> shown = new List<Page>();
        bool active;

        public PageTracker(Application application)
        {
            this.application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    CloseModalPages();
            };
            Looper.MainLooper.Idle += Update;
        }

        public void Resume()
        {
            active = true;
        }

        public void Pause()
        {
            active = false;
            for (int i = shown.Count - 1; i >= 0; i--)
                shown[i].SendDisappearing();
            shown.Clear();
        }

        public bool SendBackButtonPressed() => Root()?.SendBackButtonPressed() ?? false;

        void Update()
        {
            if (!active)
                return;
            var now = new List<Page>();
            Collect(Root(), now);
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                if (!now.Contains(shown[i]))
                    shown[i].SendDisappearing();
            }
            var before = shown;
            shown = now;
            foreach (var page in now)
            {
                page.IsPlatformEnabled = true;
                if (!before.Contains(page))
                    page.SendAppearing();
                if (!hooked.TryGetValue(page, out _))
                {
                    hooked.Add(page, null);
                    HookScrollViews(page);
                    page.DescendantAdded += (sender, e) => HookScrollViews(e.Element);
                }
            }
        }

        static void HookScrollViews(Element element)
        {
            if (element is ScrollView scroll && !hooked.TryGetValue(scroll, out _))
            {
                hooked.Add(scroll, null);
                scroll.ScrollToRequested += (sender, e) =>
                {
                    var controller = (IScrollViewController)scroll;
                    var point = e.Mode == ScrollToMode.Element
                        ? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY);
                    Looper.MainLooper.Post(() =>
                    {
                        controller.SetScrolledPosition(point.X, point.Y);
                        controller.SendScrollFinished();
                    });
                };
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                HookScrollViews(child);
        }

        Page Root()
        {
            var modals = application.NavigationProxy.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : application.MainPage;
        }

        static void Collect(Page page, List<Page> pages)
        {
            if (page == null || pages.Contains(page))
                return;
            pages.Add(page);
            if (page is FlyoutPage flyoutPage)
            {
                Collect(flyoutPage.Flyout, pages);
                Collect(flyoutPage.Detail, pages);
            }
            else if (page is IPageContainer<Page> container)
            {
                Collect(container.CurrentPage, pages);
            }
        }

        void CloseModalPages()
        {
            var navigation = application.NavigationProxy;
            for (int left = navigation.ModalStack.Count; left > 0 && navigation.ModalStack.Count > 0; left--)
                navigation.PopModalAsync(false);
        }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly Assembly activityAssembly;

        public AndroidPlatformServices(Assembly activityAssembly)
        {
            this.activityAssembly = activityAssembly;
        }

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            if (activityAssembly != null && !assemblies.Contains(activityAssembly))
                assemblies.Add(activityAssembly);
            return assemblies.ToArray();
        }

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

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
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorageFile();

        public void OpenUriAction(Uri uri)
        {
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Looper.MainLooper.PostDelayed(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(40, 20));
    }

    /// <summary>Animation frames every 16 ms on the main thread while an animation runs.</summary>
    sealed class AndroidTicker : Ticker
    {
        bool enabled;

        protected override void EnableTimer()
        {
            if (enabled)
                return;
            enabled = true;
            Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (enabled)
                    SendSignals();
                return enabled;
            });
        }

        protected override void DisableTimer()
        {
            enabled = false;
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

        public override double ScalingFactor => 2.625;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The application's file store (used by Forms' image cache): a folder under the temporary folder.</summary>
    sealed class IsolatedStorageFile : IIsolatedStorageFile
    {
        static readonly string Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GalsaVo.Forms");

        static string Full(string path) => System.IO.Path.Combine(Root, path ?? string.Empty);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
