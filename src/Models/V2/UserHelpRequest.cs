namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// The response carries both HTML and plain text forms of the same help entry.
    /// </summary>
    public class UserHelpRequest
    {
        /// <summary>
        /// HelpCode requested by the client
        /// </summary>
        public string HelpCode { get; set; }
    }

    public class UserHelpResponse
    {
        /// <summary>
        /// Html generated for displaying in the system
        /// </summary>
        public string HelpHtml { get; set; }
        /// <summary>
        /// Help in a text form
        /// </summary>
        public string HelpText { get; set; }
    }
}
