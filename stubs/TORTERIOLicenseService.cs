#nullable disable
// Stand-in for the maker's licence service, which can't be had here: it always refuses.
namespace TORTERIO.TORTERIOLicensing
{
    public static class TORTERIOLicenseService
    {
        /// <summary>
        /// Whether the module is activated: never, whatever it is asked.
        /// </summary>
        public static bool IsActivated(string RegAppName, string RegAppID, string AssemblyName)
        {
            return false;
        }
    }
}
