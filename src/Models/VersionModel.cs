/*
 * Holds the latest and minimum required version strings and an installation URL.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class VersionModel
    {
        public string LatestVersion { get; set; }
        public string MinRequiredVersion { get; set; }
        public string InstallationUrl { get; set; }
    }
}
