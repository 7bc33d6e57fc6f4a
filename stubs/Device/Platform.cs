// Host/device stand-in: the phone platform Xamarin.Forms runs on. One UI thread with its own
// SynchronizationContext and work queue; after each piece of work it "draws" the shown page:
// every page shown gets IsPlatformEnabled, and the leaf page that starts or stops being shown
// gets Appearing or Disappearing, as a platform's renderers do.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Prism.Navigation;
using SyvaNix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceHost
{
    public class Platform : IPlatformServices, IMessaging
    {
        static readonly HttpClient Browser = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly Requests requests = new Requests();
        UiContext context;
        Page shown;

        public Platform()
        {
            context = new UiContext(this);
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
            Device.PlatformServices = this;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DiagnosticListener.AllListeners.Subscribe(requests);
        }

        // Addresses handed to the browser (Device.OpenUri).
        public List<string> OpenedUris { get; } = new List<string>();

        // Exceptions nothing in the app caught (a phone would crash); printed and kept.
        public List<Exception> Errors { get; } = new List<Exception>();

        // True once the app has sent the user to the phone's home screen.
        public bool Left { get; set; }

        // No work queued, no async void method of the app running (one awaiting a dialog counts) and
        // no HTTP request awaiting its answer.
        public bool Quiet => queue.Count == 0 && Volatile.Read(ref context.Operations) == 0 && Volatile.Read(ref requests.InFlight) == 0;

        public string RuntimePlatform => Device.iOS;
        public bool IsInvokeRequired => Thread.CurrentThread != thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => queue.Add(action);

        public T Run<T>(Func<T> func)
        {
            if (!IsInvokeRequired)
                return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            queue.Add(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Run(Action action) => Run(() => { action(); return true; });

        // Polls the condition on the UI thread until it holds; false after the timeout.
        public bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!Run(condition))
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        // A fresh SynchronizationContext on the UI thread, as in a new process: what an earlier app
        // left running (say, awaiting a dialog no one will answer) no longer counts against Quiet.
        public void NewContext() => Run(() => SynchronizationContext.SetSynchronizationContext(context = new UiContext(this)));

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    Draw();
                }
                catch (Exception e)
                {
                    Errors.Add(e);
                    Console.Error.WriteLine("Unhandled: " + e);
                }
            }
        }

        void Draw()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return;
            Enable(main);
            foreach (var modal in main.Navigation.ModalStack)
                Enable(modal);
            var page = PageNavigationService.GetCurrentPage();
            if (page == shown)
                return;
            var old = shown;
            shown = page;
            old?.SendDisappearing();
            page?.SendAppearing();
        }

        static void Enable(Page page)
        {
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            if (page is FlyoutPage flyout)
            {
                Enable(flyout.Flyout);
                Enable(flyout.Detail);
            }
            if (page is NavigationPage navigation)
                Enable(navigation.CurrentPage);
        }

        // The browser shows the page's text; the payment page then hands back to the app with it, as
        // the platform does when the browser returns to the app.
        public async void OpenUriAction(Uri uri)
        {
            Console.WriteLine("browser: " + uri);
            OpenedUris.Add(uri.ToString());
            string text;
            try
            {
                var html = await Browser.GetStringAsync(uri);
                text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<[^>]*>", " "), @"\s+", " ").Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("browser: the page cannot be opened: " + e.Message);
                return;
            }
            Console.WriteLine("browser page: " + text);
            if (uri.AbsolutePath.EndsWith("/payment/index"))
                MessagingCenter.Send<IMessaging, string>(this, "PaymentResponse", text);
        }

        public void QuitApplication() => Left = true;

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));

        public Ticker CreateTicker() => new FrameTicker(this);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, _ => 16 };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        class UiContext : SynchronizationContext
        {
            readonly Platform platform;
            public int Operations;

            public UiContext(Platform platform)
            {
                this.platform = platform;
            }

            public override void Post(SendOrPostCallback d, object state) => platform.queue.Add(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => platform.Run(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref Operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref Operations);
            public override SynchronizationContext CreateCopy() => this;
        }

        // Animation frames, about 60 a second, on the UI thread.
        class FrameTicker : Ticker
        {
            readonly Platform platform;
            Timer timer;

            public FrameTicker(Platform platform)
            {
                this.platform = platform;
            }

            protected override void EnableTimer() =>
                timer = new Timer(_ => platform.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }

        // Counts the HTTP requests in flight, as .NET's HttpHandlerDiagnosticListener reports them started and answered.
        class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public int InFlight;

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request")
                    Interlocked.Increment(ref InFlight);
                else if (e.Key == "System.Net.Http.Response")
                    Interlocked.Decrement(ref InFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
