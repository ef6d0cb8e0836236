using System.Resources;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.Resources
{
    /// <summary>
    ///     A strongly-typed class for the strings of Strings.resx. It reads the embedded resources
    ///     with a ResourceSet: a ResourceManager reads this assembly's attributes, and the WPF
    ///     ThemeInfo attribute does not load where WPF is missing (Mono).
    /// </summary>
    internal static class Strings
    {
        private static readonly ResourceSet _resources = new ResourceSet(
            typeof(Strings).Assembly.GetManifestResourceStream(typeof(Strings).FullName + ".resources"));

        /// <summary>
        ///     Looks up a localized string similar to Refresh.
        /// </summary>
        internal static string RefreshCustomActionName => _resources.GetString("RefreshCustomActionName");
    }
}
