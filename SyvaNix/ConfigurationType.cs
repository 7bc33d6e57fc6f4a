/*
 * Defines three configuration kinds, numbered implicitly from zero.
 */
namespace SyvaNix {
    public enum ConfigurationType {
        /// <summary>
        /// Production equals 0, so it is the default for unset fields.
        /// </summary>
        Production,
        Dev,
        Testing
    }
}
