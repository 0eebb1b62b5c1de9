/*
 * Holds client-side add-in settings as plain settable properties; a new instance starts with a 500
 * pane width, an empty folder path and startup display enabled.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.Client
{
    public class ClientState
    {
        public int PaneWidth { get; set; } = 500;
        public int LastContractTemplateTypeId { get; set; }
        public int LastContractTemplateId { get; set; }
        public string NewContractDocumentFolder { get; set; } = "";
        public bool Muted { get; set; }
        public bool MultiTenant { get; set; }
        public bool ShowOnStartup { get; set; } = true;
    }
}
