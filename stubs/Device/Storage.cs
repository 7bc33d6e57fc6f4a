// Host/device stand-in: the app's isolated storage, a folder "isolated" in the phone's data folder (Xamarin.Forms
// asks for it when the first image is made from an address, for its image cache).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Settings;
using Xamarin.Forms.Internals;

namespace DeviceHost
{
    public class Storage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(CrossSettings.DataFolder(), "isolated", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
