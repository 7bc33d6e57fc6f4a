using System;

namespace SyvaNix.Annotations
{
    /// <summary>
    /// Specify what is considered to be used implicitly when marked
    /// with <see cref="UsedImplicitlyAttribute" /> or <see cref="MeansImplicitUseAttribute" />.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default and Itself are both 1, so Enum.ToString may return either name for that value.
        /// </summary>
        Default = Itself,
        /// <summary>
        /// WithMembers is 1 | 2 = 3. WithInheritors (4) is not part of it and must be added
        /// separately.
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Members of entity marked with attribute are considered used.
        /// </summary>
        Members = 2,

        /// <summary>
        /// Entity marked with attribute and all its members considered used.
        /// </summary>
        WithMembers = Itself | Members,

        /// <summary>
        /// Entity marked with attribute and all its inheritors considered used.
        /// </summary>
        WithInheritors = 4,
    }
}
