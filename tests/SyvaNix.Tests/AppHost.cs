using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Acr.UserDialogs;
using Com.OneSignal;
using DeviceHost;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace SyvaNix.Tests
{
    // Xamarin.Forms state is global (Device, Application.Current, MessagingCenter): app tests run one at a time.
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }

    // One app on the device stand-in, against a fresh server stand-in and a fresh phone data folder.
    // Helpers act as the user does, through the device's screen; each waits until the app is idle.
    public sealed class AppHost : IDisposable
    {
        // One device and one server address per test run: the app makes its API client once per process.
        static readonly Phone phone;
        static readonly string url;
        static readonly StringBuilder output = new StringBuilder();

        readonly WebApplication server;
        readonly int outputStart;

        static AppHost()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            Environment.SetEnvironmentVariable("SYVANIX_API_URL", url);
            Environment.SetEnvironmentVariable("Logging__LogLevel__Default", "Warning");
            Console.SetOut(new Tee(Console.Out));
            phone = new Phone();
        }

        // A fresh server and data folder, and the app started as in a new process.
        public AppHost()
        {
            server = BrivetroServer.Program.Start(url);
            DataFolder = Directory.CreateTempSubdirectory("syvanix-").FullName;
            Environment.SetEnvironmentVariable("SYVANIX_DATA", DataFolder);
            lock (output)
                outputStart = output.Length;
            try
            {
                Reset();
                Restart();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        // A new process: MessagingCenter, the app's statics and the device's records start empty.
        static void Reset() => phone.Platform.Run(() =>
        {
            phone.Platform.NewContext();
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            typeof(App).GetField("pendingNativation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            phone.Dialogs.Clear();
            phone.Dialogs.Subscribe();
            phone.Platform.Errors.Clear();
            phone.Platform.OpenedUris.Clear();
            phone.Services.Shared.Clear();
            CrossSettings.Current = null;
            OneSignal.Current = new DevicePush();
            UserDialogs.Instance.HideLoading();
        });

        public Phone Phone => phone;
        public string DataFolder { get; }

        // What the server and the device printed since this host started (the server prints the text messages it sends).
        public string Output
        {
            get
            {
                lock (output)
                    return output.ToString(outputStart, output.Length - outputStart);
            }
        }

        public Page Page => phone.Platform.Run(PageNavigationService.GetCurrentPage);
        public Page MainPage => phone.Platform.Run(() => Application.Current.MainPage);

        // The app created again in the same process and phone, as the platform head does when it restarts it.
        public void Restart()
        {
            phone.Platform.Left = false;
            phone.StartApp();
            Idle();
        }

        public T Run<T>(Func<T> func) => phone.Platform.Run(func);

        public void WaitUntil(Func<bool> condition, string what)
        {
            if (!phone.Platform.WaitUntil(condition))
                throw new TimeoutException($"Waited in vain for {what}. The screen:{Environment.NewLine}{Screen}");
        }

        public T WaitFor<T>() where T : Page
        {
            WaitUntil(() => PageNavigationService.GetCurrentPage() is T, typeof(T).Name);
            Idle();
            return (T)Page;
        }

        // The shown page as the device prints it (with the loading state and the pending dialog).
        public string Screen
        {
            get
            {
                Idle();
                return phone.Show();
            }
        }

        public Dialog Dialog
        {
            get
            {
                Idle();
                return phone.Dialogs.Pending;
            }
        }

        // Taps the first button, tap view, list row or toolbar item whose text contains the given text.
        public void Tap(string text) =>
            Act(items => items.FirstOrDefault(i => i.Kind != "label" && i.Kind != "entry" && i.Kind != "image" && i.Text.Contains(text, StringComparison.OrdinalIgnoreCase)), "tap", text);

        // Types into the entry with this placeholder (or the Nth entry, from 1), then presses return.
        public void Type(string placeholder, string text) =>
            Act(items => items.FirstOrDefault(i => i.Kind == "entry" && i.Text.StartsWith(placeholder + ":")), "type", placeholder, text);

        public void Type(int nth, string text) =>
            Act(items => items.Where(i => i.Kind == "entry").ElementAtOrDefault(nth - 1), "type", "entry " + nth, text);

        // Picks option N (from 0) of the picker with this title.
        public void Pick(string title, int index) =>
            Act(items => items.FirstOrDefault(i => i.Kind == "picker" && i.Text.StartsWith(title + ":")), "pick", title, index.ToString());

        // Any other device command as typed on the console: "back", "menu", "notify {...}".
        public void Do(string command)
        {
            Idle();
            phone.Show();
            Assert.Null(phone.Execute(command));
            Idle();
        }

        // Answers the pending dialog: a button's text, or a prompt's text.
        public void Answer(string answer)
        {
            WaitUntil(() => phone.Dialogs.Pending != null, "a dialog");
            Assert.Null(phone.Platform.Run(() => phone.Dialogs.Answer(answer)));
            Idle();
        }

        // From the introduction page to the sign-in form.
        public void ShowLogin()
        {
            WaitFor<Views.IntroductionPage>();
            Tap(Resx.AppResources.Enter);
            WaitFor<Views.LoginPage>();
        }

        public void SignIn(string user, string password)
        {
            ShowLogin();
            Type(Resx.AppResources.User, user);
            Type(Resx.AppResources.Password, password);
            Tap(Resx.AppResources.Login);
        }

        // Calls the server directly (to check what it stored); the answer's JSON, whatever the status.
        public JObject Call(HttpMethod method, string path, string token = null, object body = null)
        {
            using var client = new HttpClient { BaseAddress = new Uri(url) };
            using var request = new HttpRequestMessage(method, path);
            if (token != null)
                request.Headers.Add("Authorization", "Bearer " + token);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var text = client.Send(request).Content.ReadAsStringAsync().Result;
            return text.Length == 0 ? new JObject() : JObject.Parse(text);
        }

        // The server goes away, as when the phone is offline.
        public void StopServer() => server.StopAsync().Wait();

        public JObject ServerLogin(string user, string password) =>
            Call(HttpMethod.Post, "v1/user/login", body: new { User = user, Password = password });

        public void Dispose()
        {
            StopServer();
            ((IDisposable)server).Dispose();
            Directory.Delete(DataFolder, true);
        }

        void Act(Func<IEnumerable<ScreenItem>, ScreenItem> find, string command, string what, string text = null)
        {
            Idle();
            var screen = phone.Show();
            var target = find(phone.Screen.Items.Where(i => i.Number > 0))
                ?? throw new InvalidOperationException($"Nothing to {command} for \"{what}\" on the screen:{Environment.NewLine}{screen}");
            Assert.Null(phone.Execute($"{command} {target.Number}" + (text == null ? "" : " " + text)));
            Idle();
        }

        // Waits until the app is idle; an exception the app left unhandled (a crash on a phone) fails the test.
        public void Idle()
        {
            phone.WaitIdle();
            if (phone.Platform.Errors.Count > 0)
                throw new InvalidOperationException("The app crashed.", phone.Platform.Errors[0]);
        }

        // Keeps what is printed, and prints it too.
        class Tee : TextWriter
        {
            readonly TextWriter inner;

            public Tee(TextWriter inner)
            {
                this.inner = inner;
            }

            public override Encoding Encoding => inner.Encoding;

            public override void Write(char value)
            {
                lock (output)
                    output.Append(value);
                inner.Write(value);
            }

            public override void Write(string value)
            {
                lock (output)
                    output.Append(value);
                inner.Write(value);
            }
        }
    }
}
