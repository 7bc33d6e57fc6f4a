using System;
using System.Diagnostics;
using SyvaNix.Api;

namespace SyvaNix
{
    public class Config
    {
        public const string ErrorUnknownMessage = "We cannot process your request at this time, please try again later.";
        public const string AppName = "Zona Comercios Banco Brivetro";

        /// <summary>
        /// Decided at runtime: Dev only while a debugger is attached, otherwise Testing, even in
        /// release builds.
        /// </summary>
        public static ConfigurationType ConfigurationType
        {
            get
            {
                if (Debugger.IsAttached)
                    return ConfigurationType.Dev;

                return ConfigurationType.Testing;
            }
        }


        /// <summary>
        /// Fixed; every caller reading this gets V1.
        /// </summary>
        public static ApiVersion ApiVersion => ApiVersion.V1;

        /// <summary>
        /// The server's address, from the setting SYVANIX_API_URL; always ends with a slash.
        /// </summary>
        public static string ApiUrl => (Environment.GetEnvironmentVariable("SYVANIX_API_URL") ?? "http://localhost:5080/").TrimEnd('/') + "/";

        /// <summary>
        /// Root of the server's web pages, such as the payment page.
        /// </summary>
        public static string UrlRoot => ApiUrl;

        public const string OneSignalKey = "5e1d2c4a-9b7f-4e0a-8c3d-6f2b1a7e9d40";

        public const string TermsAndCondition = "By using Zona Comercios you agree that Banco Brivetro processes the data of your shop and its users to provide the services of this app: incidences, technical attention, supplies orders, messages and ticket requests. Keep your password secret; the bank will never ask for it.";
    }
}
