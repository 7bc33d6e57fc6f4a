// Host/device stand-in: the phone's services the app asks for. In Xamarin.Forms' DependencyService:
// ILocalize and IShareable; in the container, through the platform initializer: INavigationHelper,
// IAudioRecorder (microphone) and IAudioPlayer (speaker).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Plugin.Settings;
using Prism;
using Prism.Ioc;
using SyvaNix.Helpers;
using SyvaNix.Services;
using Xamarin.Forms;

namespace DeviceHost
{
    public class DeviceServices : IPlatformInitializer, INavigationHelper, IShareable
    {
        readonly Platform platform;

        public DeviceServices(Platform platform)
        {
            this.platform = platform;
            DependencyService.Register<ILocalize, Localize>();
            DependencyService.RegisterSingleton<IShareable>(this);
        }

        // Texts handed to the share sheet.
        public List<string> Shared { get; } = new List<string>();

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<INavigationHelper>(this);
            containerRegistry.RegisterInstance<IAudioRecorder>(new Microphone());
            containerRegistry.RegisterInstance<IAudioPlayer>(new Speaker());
        }

        public void NavigateToHomeScreen()
        {
            Console.WriteLine("home screen: the app has been left");
            platform.Left = true;
        }

        public void OpenShareIntent(string textToShare)
        {
            Console.WriteLine("share: " + textToShare);
            Shared.Add(textToShare);
        }

        // Recordings live in the data folder, as <AudioFileName>.wav.
        internal static string AudioPath(string name) => Path.Combine(CrossSettings.DataFolder(), name + ".wav");
    }

    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = ci;
        }
    }

    // Records silence (8 kHz, 16-bit mono WAV) for as long as it was on, at most 30 seconds.
    public class Microphone : IAudioRecorder
    {
        DateTime started;

        public string AudioFileName { get; set; }
        public string AudioFilePath => DeviceServices.AudioPath(AudioFileName);
        public event EventHandler<bool> OnStartRecordingEvent;

        public void StartRecord()
        {
            started = DateTime.UtcNow;
            Console.WriteLine("microphone: recording");
            OnStartRecordingEvent?.Invoke(this, true);
        }

        public void StopRecord()
        {
            var seconds = Math.Clamp((int)Math.Round((DateTime.UtcNow - started).TotalSeconds), 1, 30);
            const int rate = 8000;
            var size = rate * 2 * seconds;
            Directory.CreateDirectory(Path.GetDirectoryName(AudioFilePath));
            using (var w = new BinaryWriter(File.Create(AudioFilePath)))
            {
                w.Write("RIFF"u8);
                w.Write(36 + size);
                w.Write("WAVEfmt "u8);
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(rate);
                w.Write(rate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write("data"u8);
                w.Write(size);
                w.Write(new byte[size]);
            }
            Console.WriteLine($"microphone: {seconds} s recorded in {AudioFilePath}");
        }
    }

    // Plays for the length of the WAV, then raises OnPlayCompleted on the UI thread.
    public class Speaker : IAudioPlayer
    {
        object playing;

        public string AudioFileName { get; set; }
        public string AudioFilePath => DeviceServices.AudioPath(AudioFileName);
        public event EventHandler<bool> OnPlayCompleted;

        public void PlayAudio()
        {
            // Unlike a real player, which reads the format from the WAV header, this assumes the
            // 44-byte header and 16,000 bytes a second that Microphone writes, so a 48,044-byte
            // file counts as 3 s. OnPlayCompleted then fires only if no later PlayAudio, StopAudio
            // or PauseAudio has replaced the token.
            var length = TimeSpan.FromSeconds(Math.Max(0, new FileInfo(AudioFilePath).Length - 44) / 16000.0);
            Console.WriteLine($"speaker: playing {AudioFilePath} ({length.TotalSeconds:0.#} s)");
            var now = playing = new object();
            Device.StartTimer(length, () =>
            {
                if (playing == now)
                {
                    playing = null;
                    OnPlayCompleted?.Invoke(this, true);
                }
                return false;
            });
        }

        public void StopAudio() => playing = null;

        public void PauseAudio() => playing = null;

        public byte[] GetAudioData() => File.Exists(AudioFilePath) ? File.ReadAllBytes(AudioFilePath) : null;
    }
}
