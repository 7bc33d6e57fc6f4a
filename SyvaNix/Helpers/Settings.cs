/*
 * Reads and writes each value in the device's settings store from Plugin.Settings, keyed by the
 * property's own name. When nothing is stored, it returns a fixed default: an empty string, 0 or
 * false. IsLogged and LanguageCode are computed and not stored.
 */
using System.Globalization;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace SyvaNix.Helpers
{
    /// <summary>
    /// The session and user values kept on the device between starts.
    /// </summary>
    public static class Settings
    {
        static ISettings AppSettings => CrossSettings.Current;

        public static string Token
        {
            // The key is the text "Token" from nameof; renaming the property would leave earlier
            // stored values unread.
            get => AppSettings.GetValueOrDefault(nameof(Token), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Token), value);
        }

        /// <summary>
        /// Becomes false as soon as Token is emptied, as OnExpiredSession does when the server ends
        /// the session.
        /// </summary>
        public static bool IsLogged => !string.IsNullOrEmpty(Token);

        public static string Email
        {
            get => AppSettings.GetValueOrDefault(nameof(Email), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Email), value);
        }

        public static string User
        {
            get => AppSettings.GetValueOrDefault(nameof(User), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(User), value);
        }

        public static int UserId
        {
            // Returns 0 when no user id has been stored.
            get => AppSettings.GetValueOrDefault(nameof(UserId), 0);
            set => AppSettings.AddOrUpdateValue(nameof(UserId), value);
        }

        public static bool IsUserAdmin
        {
            get => AppSettings.GetValueOrDefault(nameof(IsUserAdmin), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsUserAdmin), value);
        }

        public static bool IsChangePasswordRequested
        {
            get => AppSettings.GetValueOrDefault(nameof(IsChangePasswordRequested), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsChangePasswordRequested), value);
        }

        public static string CommerceID
        {
            get => AppSettings.GetValueOrDefault(nameof(CommerceID), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(CommerceID), value);
        }

        public static string CommerceName
        {
            get => AppSettings.GetValueOrDefault(nameof(CommerceName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(CommerceName), value);
        }

        /// <summary>
        /// Two-letter code of the current UI culture, for example "es" under a Spanish culture; it
        /// follows the device and is never saved.
        /// </summary>
        public static string LanguageCode => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }
}
