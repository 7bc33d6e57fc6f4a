using System.Diagnostics;
using SyvaNix.Api;

namespace SyvaNix.Enviroment
{
    public class Config
    {
        public const string ErrorUnknownMessage = "We cannot process your request at this time, please try again later.";
        public const string AppName = "Zona Comercios Banco Brivetro";

        /// <summary>
        /// Decided at runtime: Development only while a debugger is attached, otherwise Test, even
        /// in release builds.
        /// </summary>
        public static ConfigurationType ConfigurationType
        {
            get
            {
                if (Debugger.IsAttached)
                    return ConfigurationType.Development;

                return ConfigurationType.Test;
            }
        }


        /// <summary>
        /// Fixed; every caller reading this gets V1.
        /// </summary>
        public static ApiVersion ApiVersion => ApiVersion.V1;
    }
}
