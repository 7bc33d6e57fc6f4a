// Stand-in for Xam.Plugin.Media (not served here): the device's camera and gallery. Both hand back
// the image file named by SYVANIX_PHOTO (read at each call); without it, neither is available.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom
    }

    public class StoreCameraMediaOptions
    {
        public int CompressionQuality { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CustomPhotoSize { get; set; }
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CustomPhotoSize { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; set; } = new DeviceMedia();
    }

    public class DeviceMedia : IMedia
    {
        static string Photo()
        {
            var path = Environment.GetEnvironmentVariable("SYVANIX_PHOTO");
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
        }

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => Photo() != null;
        public bool IsTakePhotoSupported => Photo() != null;
        public bool IsPickPhotoSupported => Photo() != null;

        /// <summary>
        /// Options are ignored: the file is handed back as it is, with no resizing or compression,
        /// whereas the plugin applies PhotoSize and CompressionQuality.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Open());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
        {
            return Task.FromResult(Open());
        }

        static MediaFile Open()
        {
            var path = Photo();
            return path == null ? null : new MediaFile(path);
        }
    }
}
