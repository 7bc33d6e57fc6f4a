// Stand-in for the OneSignal push SDK (not served here): device registration (a player id kept in
// the data folder named by SYVANIX_DATA), tags, and opened notifications delivered by the host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
        public OSNotificationAction action;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationPayload
    {
        public Dictionary<string, object> additionalData;
        public string body;
    }

    public class OSNotificationAction
    {
        public string actionID;
    }

    public class InitBuilder
    {
        readonly Action<NotificationOpened> register;
        NotificationOpened opened;

        public InitBuilder(Action<NotificationOpened> register)
        {
            this.register = register;
        }

        public InitBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit() => register(opened);
    }

    public interface IOneSignal
    {
        InitBuilder StartInit(string appId);
        void IdsAvailable(IdsAvailableCallback callback);
        void SendTag(string key, string value);
        void DeleteTag(string key);

        // Host side: the tags this device carries, and the user opening a notification.
        IReadOnlyDictionary<string, string> Tags { get; }
        bool Open(Dictionary<string, object> additionalData, string body = null);
    }
}

namespace Com.OneSignal
{
    public static class OneSignal
    {
        public static IOneSignal Current { get; set; } = new DevicePush();
    }

    public class DevicePush : IOneSignal
    {
        readonly ConcurrentDictionary<string, string> tags = new ConcurrentDictionary<string, string>();
        NotificationOpened opened;

        public IReadOnlyDictionary<string, string> Tags => tags;

        /// <summary>
        /// The app id is ignored here; the real OneSignal SDK uses it to register the device with
        /// the OneSignal service, while this builder only records the opened handler that Open
        /// later calls.
        /// </summary>
        public InitBuilder StartInit(string appId)
        {
            return new InitBuilder(handler => opened = handler);
        }

        // Answers later, as the service does: the player id (made once per data folder) and a push token.
        public void IdsAvailable(IdsAvailableCallback callback)
        {
            var ids = DeviceIds();
            Task.Run(() => callback(ids[0], ids[1]));
        }

        /// <summary>
        /// Tags are kept only in this in-memory dictionary and are lost when the process ends,
        /// whereas the real SDK sends SendTag and DeleteTag changes to the OneSignal service for
        /// this device.
        /// </summary>
        public void SendTag(string key, string value) => tags[key] = value;

        public void DeleteTag(string key) => tags.TryRemove(key, out _);

        // Returns false when the app has registered no handler.
        public bool Open(Dictionary<string, object> additionalData, string body = null)
        {
            var handler = opened;
            if (handler == null)
            {
                return false;
            }
            handler(new OSNotificationOpenedResult
            {
                notification = new OSNotification
                {
                    payload = new OSNotificationPayload { additionalData = additionalData, body = body }
                },
                action = new OSNotificationAction()
            });
            return true;
        }

        static readonly object idLock = new object();

        static string[] DeviceIds()
        {
            var folder = Environment.GetEnvironmentVariable("SYVANIX_DATA");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyvaNix");
            }
            var path = Path.Combine(folder, "push-ids.txt");
            lock (idLock)
            {
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(folder);
                    File.WriteAllLines(path, new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString("N") });
                }
                return File.ReadAllLines(path);
            }
        }
    }
}
