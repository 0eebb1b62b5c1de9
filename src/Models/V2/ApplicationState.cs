using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Server-wide state for the add-in. The two refresh intervals are whole minutes, and nothing
    /// here stops them from being zero or negative, so callers must guard before using them as
    /// timer periods. GlobalSettings has no initializer and may be null.
    /// </summary>
    public class ApplicationState
    {
        /// <summary>
        /// Message for displayed on the dashboard
        /// </summary>
        public string DashboardMessage { get; set; }
        /// <summary>
        /// Latest version of the plugin
        /// </summary>
        public string LatestVersion { get; set; }
        /// <summary>
        /// Minimum version of plugin that can connect to server
        /// </summary>
        public string MinRequiredVersion { get; set; }
        /// <summary>
        /// Url for requesting latest install package
        /// </summary>
        public string InstallationUrl { get; set; }
        /// <summary>
        /// Array of key value pairs, with the key being available setting and value being value of the setting
        /// </summary>
        public Dictionary<string, string> GlobalSettings { get; set; }
        /// <summary>
        /// What is the interval between refreshing application state
        /// </summary>
        public int ApplicationStateRefreshInMinutes { get; set; }
        /// <summary>
        /// What is the interval between refreshing user state
        /// </summary>
        public int UserStateRefreshInMinutes { get; set; }
    }
}
