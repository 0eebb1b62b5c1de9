namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// The machine name and secret are used only by the webform flow. Logon name alone serves other
    /// clients.
    /// </summary>
    public class GetSaaSTokenRequest
    {
        /// <summary>
        /// User Logon name for requesting a token
        /// </summary>
        public string UserLogonName { get; set; }
        /// <summary>
        /// MachineName for requesting a token (Only valid for webform)
        /// </summary>
        public string EnvironmentMachineName { get; set; }
        /// <summary>
        /// Secret for requesting a token (only valid for webform)
        /// </summary>
        public string EnvironmentMachineSecret { get; set; }
    }
}
