namespace ZALBEFEN.Addins.WindowsWordAddin
{
    using System.Drawing;
    using ZALBEFEN.Addins.WindowsWordAddin.Components;
    using ZALBEFEN.Addins.WindowsWordAddin.Helpers;
    using ZALBEFEN.Addins.WindowsWordAddin.Models.Client;
    using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
    using ZALBEFEN.Addins.WindowsWordAddin.Panes;
    using Word = Microsoft.Office.Interop.Word;

    public sealed partial class ThisAddIn
    {
        internal Word.Application Application;
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
        internal Microsoft.Office.Tools.SmartTagCollection VstoSmartTags;

        private WordApplicationWrapper appWord;
        private Word.ApplicationEvents4_Event appWordEvents;

        public ClientState ClientState { get; set; }

        public bool IsMuted { get; set; }

        /// <summary>
        /// True until ThisAddIn_Startup has finished; document change events are ignored meanwhile.
        /// </summary>
        public bool WordIsInitializing { get; set; } = true;

        public bool SuspendDocumentChangeEvent { get; set; }

        /// <summary>
        /// While set, saving a tracked document does not store it into its storage version.
        /// </summary>
        public bool IgnoreTrackedSave { get; set; }

        public ApplicationState CurrentApplicationState { get; set; }

        public UserState CurrentUserState { get; set; }

        public DocumentState CurrentDocumentState { get; set; }

        public SmartconPane smartConPane;
        public Microsoft.Office.Tools.CustomTaskPane myCustomTaskPane;

        public Microsoft.Office.Core.IRibbonExtensibility Ribbon { get; set; }

        public System.Windows.Forms.Timer ContextRefreshTimer { get; set; }

        /// <summary>
        /// Started by the content-control exit handler; its tick carries out the replacement for
        /// ContentControlTriggerIdentifier and ContentControlTriggerValue.
        /// </summary>
        public System.Windows.Forms.Timer ContentReplacementTimer { get; set; }

        /// <summary>
        /// Text of the watched content control when it was entered.
        /// </summary>
        public string WatchedContentControlValue { get; set; }

        /// <summary>
        /// Set while a trigger replacement runs, so a second handler seeing the same change does
        /// not start another one.
        /// </summary>
        public bool ContentControlReplacementModalActive { get; set; }

        public string ContentControlTriggerIdentifier { get; set; } = "";

        public string ContentControlTriggerValue { get; set; } = "";

        /// <summary>
        /// The open documents whose content-control handlers are joined.
        /// </summary>
        internal ContentControlsCollection DocsContentControls { get; } = new ContentControlsCollection();

        public Color ColorNewVersion { get; } = Color.FromArgb(226, 239, 218);

        public Color ColorOwnVersionTracked { get; } = Color.FromArgb(221, 235, 247);

        public Color ColorOwnVersionNotTracked { get; } = Color.FromArgb(255, 242, 204);

        public Color ColorOthersVersion { get; } = Color.FromArgb(237, 237, 237);

        public ThisAddIn(global::Microsoft.Office.Tools.Word.ApplicationFactory factory, global::System.IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }
    }
}
