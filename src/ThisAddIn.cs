using UndoRecord = Microsoft.Office.Interop.Word.UndoRecord;

namespace ZALBEFEN.Addins.WindowsWordAddin
{
    using ZALBEFEN.Addins.WindowsWordAddin.Components;
    using ZALBEFEN.Addins.WindowsWordAddin.Events;
    using ZALBEFEN.Addins.WindowsWordAddin.Forms;
    using ZALBEFEN.Addins.WindowsWordAddin.Helpers;
    using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
    using ZALBEFEN.Addins.WindowsWordAddin.Panes;
    using ZALBEFEN.Addins.WindowsWordAddin.Repositories;
    using ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default;
    using Microsoft.Office.Tools;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Net;
    using Word = Microsoft.Office.Interop.Word;

    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute (0)]
    [System.Security.Permissions.PermissionSet (System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public bool IsSmartContract => !string.IsNullOrEmpty (GlobalFunctions.GetDocumentIdentifier ());

        public bool EnvironmentIsSaas => Environment.GetEnvironmentVariable ("SmartConSaaS", EnvironmentVariableTarget.Machine) == "True";

        public List<string> ActiveDocumentReverseChangeBookmarkList {
            get
            {
                var returnValue = new List<string> ();
                if (Globals.ThisAddIn.Application.ActiveDocument != null) {
                    foreach (Word.Bookmark bm in Globals.ThisAddIn.Application.ActiveDocument.Bookmarks) {
                        if (bm.Name.StartsWith ("bscrev_")) {
                            returnValue.Add (bm.Name);
                        }
                    }
                }

                return returnValue;
            }
        }

        internal bool IsValidDocument (Word.Document doc) => appWord[doc];

        internal bool IsValidObject (object obj) => appWord[obj];

        #region Startup/Shutdown
        private void ThisAddIn_Startup (object sender, EventArgs e)
        {
            appWord = Application;
            appWordEvents = Application;
            ClientState = GlobalFunctions.ReadClientState ();

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            try {
                IsMuted = ClientState.Muted;

                if ((ClientState.ShowOnStartup || EnvironmentIsSaas) && smartConPane == null) {
                    smartConPane = new SmartconPane ();
                    myCustomTaskPane = this.CustomTaskPanes.Add (smartConPane, "SmartCon");
                    this.myCustomTaskPane.Width = 500;
                    this.myCustomTaskPane.Visible = true;
                }

                // Get the current application state for configuration
                this.CurrentApplicationState = GatewayFunctions.GetApplicationState (10).Result;

                if (this.CurrentApplicationState == null) {
                    GlobalFunctions.WriteApplicationLog ("SmartCon Addin startup: Unable to obtain application state within 10 seconds. Setting mode to offline");
                    WordIsInitializing = false;

                    return;
                }

                // Define intervals
                this.ContextRefreshTimer?.Stop ();
                this.ContextRefreshTimer = new System.Windows.Forms.Timer ();
                this.ContextRefreshTimer.Interval = (this.CurrentApplicationState.ApplicationStateRefreshInMinutes * 60) * 1000;
                this.ContextRefreshTimer.Tick += new EventHandler (this.RefreshSecurityContextElapsed);
                GlobalFunctions.WriteApplicationLog (string.Format ("SmartCon Addin startup: Context refresh timer defined. Internal is: {0} minutes", this.CurrentApplicationState.ApplicationStateRefreshInMinutes));

                this.ContentReplacementTimer = new System.Windows.Forms.Timer ();
                this.ContentReplacementTimer.Interval = 200;
                this.ContentReplacementTimer.Tick += new EventHandler (this.ContentReplacementTimer_Tick);

                if (IsMuted) {
                    GlobalFunctions.WriteApplicationLog ("SmartCon Addin startup: Addin has been muted. Ignoring remaining startup logic");
                    WordIsInitializing = false;

                    return;
                }

                // Get the current user context
                this.CurrentUserState = GatewayFunctions.GetUserState ().Result;

                if (this.CurrentUserState == null) {
                    GlobalFunctions.WriteApplicationLog ("SmartCon Addin startup: No available user state available. Ignoring remaining startup logic");
                    WordIsInitializing = false;

                    return;
                }

                GlobalFunctions.WriteApplicationLog ("SmartCon Addin startup: User context defined: " + CurrentUserState.Identity.PrincipalName);

                this.RefreshSecurityContext (true);
                Globals.ThisAddIn.Application.DisplayRecentFiles = !this.EnvironmentIsSaas;

                GlobalFunctions.WriteApplicationLog ("SmartCon Addin startup: Initial security context refresh completed");

                // SaaS initializing happens here
                if (this.EnvironmentIsSaas && appWord.Documents.Count > 0 && CurrentUserState != null && CurrentUserState.Identity.CustomerStorageMBLimit > 0) {
                    GlobalFunctions.WriteApplicationLog ("SmartCon Addin startup: Hosted SmartCon environment detected. Starting special timer");
                    System.Windows.Forms.Timer saasInitTimer = new System.Windows.Forms.Timer { Interval = 100 };
                    saasInitTimer.Tick += new EventHandler (this.SaasInitTimer_Tick);
                    saasInitTimer.Start ();

                    var thisRibbon = (SaaSRibbon)Ribbon;
                    thisRibbon.ActivateAddinsTab ();
                }

                GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Initial security context refreshed OK");

                // Start the timer that will refresh context. This is done here to ensure that the initial context actually returned
                this.ContextRefreshTimer.Start ();
                GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Refresh security context timer started");
            } catch (Exception ex) {
                GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Error during startup: " + ex.ToString ());
            } finally {
                WordIsInitializing = false;
            }

            System.Windows.Forms.Timer eventHandlerInitTimer = new System.Windows.Forms.Timer { Interval = 5000 };
            eventHandlerInitTimer.Tick += new EventHandler (this.EventHandlerInitTimer_Tick);
            eventHandlerInitTimer.Start ();

            // If existing SmartCon document is opened, enforce actions
            if (Globals.ThisAddIn.Application.Documents.Count > 0 && Globals.ThisAddIn.Application.ActiveDocument != null && !string.IsNullOrEmpty (GlobalFunctions.GetDocumentIdentifier ())) {
                this.CurrentDocumentState = GatewayFunctions.GetDocumentState (GlobalFunctions.GetDocumentIdentifier ()).Result;
                this.EnsureContentControlReplacementTriggers ();
                this.EnsureContentControlGroupTriggers ();
                GlobalFunctions.ClearActiveDocumentReverseChangeBookmarks ();

                this.EnforceSmartconTaskPane (false);
            }
        }

        // A sign-in from the ribbon completes what the start-up skipped while no user was signed in
        internal void StartupAfterSignIn ()
        {
            this.ThisAddIn_Startup (this, EventArgs.Empty);
        }

        private void EventHandlerInitTimer_Tick (object sender, EventArgs e)

        {
            System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
            timer.Stop ();
            this.SetDocumentChangeHandler (true);
        }

        private void SaasInitTimer_Tick (object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
            timer.Stop ();

            bool hasExpired = false;

            if (Globals.ThisAddIn.Application.Documents.Count > 0) {
                try {
                    _ = GlobalFunctions.SaveAndReadCurrentDocument () ?? throw new IOException ("Unable to read the current document");
                } catch (Exception) {
                    GlobalFunctions.WriteApplicationLog ("Addin initializing SaaS: Unable to read/write current document. Triggering license warning");
                    hasExpired = true;
                }
            }

            try {
                if (Globals.ThisAddIn.Application.Documents.Count > 0 && Globals.ThisAddIn.Application.ActiveDocument.Path == string.Empty) {
                    Globals.ThisAddIn.Application.ActiveDocument.Close ();
                }
            } catch (Exception ex) {
                GlobalFunctions.WriteApplicationLog ("Addin initializing SaaS: Unable to close current document: " + ex.ToString ());
            }

            Globals.ThisAddIn.Application.DisplayRecentFiles = false;

            if (!hasExpired) {
                using (var oSF = new StorageManagement ()) {
                    oSF.ShowDialog ();

                    if (oSF.Tag != null) {
                        OpenFileArgs openFileArgs = (OpenFileArgs)oSF.Tag;
                        Globals.ThisAddIn.Application.Documents.Open (openFileArgs.FileName);
                        Globals.ThisAddIn.Application.Caption = openFileArgs.FileCaption;

                        GlobalFunctions.EnforceSmartconTaskPane ();
                    }
                }
            } else {
                System.Windows.Forms.MessageBox.Show (this.CurrentApplicationState.GlobalSettings.FirstOrDefault (x => x.Key == "SaaS.Addin.MissingLicenseWarning").Value, "License warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        #endregion Startup/Shutdown

        #region Refresh Timer Elapsed Event

        private void RefreshSecurityContextElapsed (object sender, EventArgs e)
        {
            this.RefreshSecurityContext ();
        }

        // Reads the application and user state again (the start-up passes initial, having just read them) and refreshes
        // the pane when the user or the pending consents changed; while the service can't be reached the states are kept
        public void RefreshSecurityContext (bool initial = false)
        {
            try {
                var previousUser = this.CurrentUserState?.Identity?.PrincipalName;
                var previousConsentCount = this.CurrentUserState?.ConsentItems?.Count ?? 0;

                if (!initial) {
                    var applicationState = GatewayFunctions.GetApplicationState ().Result;

                    if (applicationState == null) {
                        GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Security context refresh skipped, the application state could not be read");
                        return;
                    }

                    this.CurrentApplicationState = applicationState;
                    this.CurrentUserState = GatewayFunctions.GetUserState ().Result;
                }

                var userChanged = previousUser != this.CurrentUserState?.Identity?.PrincipalName || previousConsentCount != (this.CurrentUserState?.ConsentItems?.Count ?? 0);
                var currentPane = this.CustomTaskPanes.FirstOrDefault (x => x.Title == "SmartCon");

                if (currentPane != null && (initial || userChanged)) {
                    ((SmartconPane)currentPane.Control).RefreshContext (false);
                }

                GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Security context refreshed. User: " + (this.CurrentUserState?.Identity?.PrincipalName ?? "not signed in"));
            } catch (Exception ex) {
                GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Error during security context refresh: " + ex.ToString ());
            }
        }
        #endregion Refresh Timer Elapsed Event
        #region App Events

        private void AppWordEvents_DocumentChange ()
        {
            CurrentDocumentState = null;

            if (WordIsInitializing || SuspendDocumentChangeEvent || IsMuted)
                return;

            if (Globals.ThisAddIn.CurrentUserState != null) {
                var documentIdentifier = GlobalFunctions.GetDocumentIdentifier ();
                var isSmartCon = !string.IsNullOrEmpty (documentIdentifier);

                if (!string.IsNullOrEmpty (documentIdentifier)) {
                    this.CurrentDocumentState = GatewayFunctions.GetDocumentState (documentIdentifier).Result;
                }

                var currentStorageTrackingIdentifier = GlobalFunctions.GetStorageRevisionIdentifier ();

                if (!string.IsNullOrEmpty (currentStorageTrackingIdentifier)) {
                    var isAllowed = GatewayFunctions.AllowVersionTracking (new StringObject () { Identifier = currentStorageTrackingIdentifier }).Result.Success;

                    if (!isAllowed) {
                        GlobalFunctions.SetStorageRevisionIdentifier ("");
                        GlobalFunctions.WriteApplicationLog ("Storage autosave has been disabled for this document, since current user is not the owner of the specified version in SmartCon storage");
                    }
                }

                if (Globals.ThisAddIn.EnvironmentIsSaas) {
                    Globals.ThisAddIn.IgnoreTrackedSave = false;
                    this.EnforceSmartconTaskActionListRefresh ();
                } else {
                    if (isSmartCon)
                        this.EnforceSmartconTaskPane (true);
                }

                this.EnsureContentControlReplacementTriggers ();
                this.EnsureContentControlGroupTriggers ();
            }
        }

        private void AppWordEvents_DocumentBeforeSave (Word.Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            var trackingKey = System.Configuration.ConfigurationManager.AppSettings["Document.SmartContractTrackedStorageVersionIdentifierKey"];
            Word.Document wordDoc = Doc;
            Microsoft.Office.Core.DocumentProperties customDocumentProperties = (Microsoft.Office.Core.DocumentProperties)wordDoc.CustomDocumentProperties;
            string storageVersionIdentifier = "";

            foreach (Microsoft.Office.Core.DocumentProperty customProp in customDocumentProperties) {
                if (customProp.Name == trackingKey)
                    storageVersionIdentifier = customProp.Value;
            }

            if (!string.IsNullOrEmpty (storageVersionIdentifier) && this.CurrentUserState != null && !Globals.ThisAddIn.IgnoreTrackedSave) {
                var thisDocumentKey = GlobalFunctions.GetDocumentIdentifier ();
                var storageFile = GatewayFunctions.GetFileFromDocumentKey (new StringObject () { Identifier = thisDocumentKey }).Result;

                if (storageFile != null) {
                    var storageFileVersion = storageFile.Versions.FirstOrDefault (x => x.StorageTrackingIdentifier == storageVersionIdentifier);

                    if (storageFileVersion != null) {
                        System.Runtime.InteropServices.ComTypes.IPersistFile ppf = (System.Runtime.InteropServices.ComTypes.IPersistFile)wordDoc;
                        var tempFile = Path.GetTempFileName ();
                        ppf.Save (tempFile, false);

                        try {
                            var fileBytes = System.IO.File.ReadAllBytes (tempFile);
                            var versionSaveResponse = GatewayFunctions.SaveStorageFile (new CustomerStorageFileSaveRequest { VersionId = storageFileVersion.Id, DeviceName = Environment.MachineName, File = new ClientFile { FileContent = fileBytes, FileName = wordDoc.Name }, IsTrackedSave = true }).Result;

                            if (!versionSaveResponse.Success) {
                                GlobalFunctions.SetStorageRevisionIdentifier ("");
                                System.Windows.Forms.MessageBox.Show ("This SmartCon document is tracked, but an error occured while trying to save to the version found in SmartCon Storage. Tracking has been disabled for this version", "Unable to saved to SmartCon storage", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                GlobalFunctions.WriteApplicationLog (versionSaveResponse.Message);
                            }
                        } finally {
                            System.IO.File.Delete (tempFile);
                        }
                    }
                }
            }
        }

        private void AppWordEvents_DocumentOpen (Word.Document Doc)
        {
            GlobalFunctions.ClearDocumentReverseChangeBookmarks (Doc);
            this.SetContentControlHandlers (Doc, true);
        }

        // Joins or removes the document handlers and every open document's content-control handlers; each is removed
        // before it is joined, so it is never joined twice. Documents opened later are joined by AppWordEvents_DocumentOpen
        public void SetDocumentChangeHandler (bool join)
        {
            appWordEvents.DocumentChange -= AppWordEvents_DocumentChange;
            appWordEvents.DocumentOpen -= AppWordEvents_DocumentOpen;
            appWordEvents.DocumentBeforeSave -= AppWordEvents_DocumentBeforeSave;

            foreach (Word.Document doc in DocsContentControls.ToList ()) {
                if (!join || !IsValidDocument (doc)) {
                    this.SetContentControlHandlers (doc, false);
                }
            }

            if (join) {
                appWordEvents.DocumentChange += AppWordEvents_DocumentChange;
                appWordEvents.DocumentOpen += AppWordEvents_DocumentOpen;
                appWordEvents.DocumentBeforeSave += AppWordEvents_DocumentBeforeSave;

                foreach (Word.Document doc in appWord.Documents) {
                    this.SetContentControlHandlers (doc, true);
                }
            }

            GlobalFunctions.WriteApplicationLog ("SmartCon Addin: Document handlers " + (join ? "joined" : "removed"));
        }

        private void SetContentControlHandlers (Word.Document doc, bool join)
        {
            doc.ContentControlOnEnter -= Doc_ContentControlOnEnter;
            doc.ContentControlOnExit -= Doc_ContentControlOnExit;
            doc.ContentControlOnEnter -= Doc_ContentControlOnEnterV2;
            doc.ContentControlOnExit -= Doc_ContentControlOnExitV2;
            DocsContentControls.RemoveDoc (doc);

            if (join) {
                doc.ContentControlOnEnter += Doc_ContentControlOnEnter;
                doc.ContentControlOnExit += Doc_ContentControlOnExit;
                doc.ContentControlOnEnter += Doc_ContentControlOnEnterV2;
                doc.ContentControlOnExit += Doc_ContentControlOnExitV2;
                DocsContentControls.AddDoc (doc);
            }
        }

        #endregion App Events
        #region Smartcon actions

        public void EnforceSmartconTaskPane (bool forceRebuild = false)
        {
            try {
                CustomTaskPane currentPane = null;

                try {
                    currentPane = this.CustomTaskPanes.FirstOrDefault (x => x.Title == "SmartCon");
                } catch (Exception) {
                    // No exception logging nessecary for this
                }

                if (currentPane != null && forceRebuild) {
                    this.CustomTaskPanes.Remove (currentPane);
                    currentPane = null;
                }

                if (currentPane == null) {
                    int paneWidth = Globals.ThisAddIn.ClientState.PaneWidth;
                    smartConPane = new SmartconPane ();
                    myCustomTaskPane = this.CustomTaskPanes.Add (smartConPane, "SmartCon");
                    this.myCustomTaskPane.Width = paneWidth;
                    this.myCustomTaskPane.Visible = true;
                }

                currentPane = this.CustomTaskPanes.FirstOrDefault (x => x.Title == "SmartCon");
                if (currentPane != null) {
                    currentPane.Visible = true;
                    currentPane.Control.Refresh ();
                    ((SmartconPane)currentPane.Control).InitializePane ();
                }
            } catch (Exception ex) {
                GlobalFunctions.WriteApplicationLog ("Error occured during EnforceSmartconTaskPane: " + ex.ToString ());
            }
        }

        public void EnforceSmartconTaskPaneNewContract ()
        {
            var currentPane = this.CustomTaskPanes.FirstOrDefault (x => x.Title == "SmartCon");
            ((SmartconPane)currentPane.Control).ForceNewContract ();
        }

        public void EnforceSmartconTaskActionListRefresh ()
        {
            var currentPane = this.CustomTaskPanes.FirstOrDefault (x => x.Title == "SmartCon");
            ((SmartconPane)currentPane.Control).RefreshContext (true);
        }

        public void EnsureContentControlReplacementTriggers ()
        {
            if (this.CurrentDocumentState?.DocumentChangeTriggerList.Count > 0) {
                foreach (Word.Document doc in appWord.Documents) {
                    var extendedDocument = Globals.Factory.GetVstoObject (doc);
                    var controlCounter = 0;

                    foreach (Word.ContentControl cc in doc.ContentControls) {
                        if (this.CurrentDocumentState.DocumentChangeTriggerList.Contains (cc.PlaceholderText.Name)) {
                            Microsoft.Office.Tools.Word.ContentControl oCC = null;
                            string controlName = "contentControlName" + controlCounter.ToString ();

                            if (extendedDocument.Controls.Contains (controlName)) {
                                // Its handlers were joined when it was added
                                controlCounter++;
                                continue;
                            } else {
                                oCC = extendedDocument.Controls.AddContentControl (cc, controlName);
                            }

                            oCC.Entering += new Microsoft.Office.Tools.Word.ContentControlEnteringEventHandler ((s, args) =>
                            {
                                var ctrl = (Microsoft.Office.Tools.Word.ContentControl)s;

                                var undoRecord = Globals.ThisAddIn.Application.UndoRecord;
                                undoRecord.StartCustomRecord ("WatchedContentControlChange");
                                undoRecord.EndCustomRecord ();

                                if (!ctrl.ShowingPlaceholderText) {
                                    var openingValue = ctrl.Range.Text;
                                    this.WatchedContentControlValue = openingValue;
                                }
                            });
                            oCC.Exiting += new Microsoft.Office.Tools.Word.ContentControlExitingEventHandler ((s, args) =>
                            {
                                var ctrl = (Microsoft.Office.Tools.Word.ContentControl)s;

                                if (!ctrl.ShowingPlaceholderText) {
                                    var closingValue = ctrl.Range.Text;

                                    if (closingValue != WatchedContentControlValue) {
                                        Globals.ThisAddIn.Application.UndoRecord.EndCustomRecord ();

                                        ContentControlTriggerIdentifier = ctrl.PlaceholderText.Name;
                                        ContentControlTriggerValue = closingValue;
                                        this.ReplaceTriggeredContent ();
                                    }
                                }
                            });
                        }

                        controlCounter++;
                    }
                }
            }
        }

        private void ContentReplacementTimer_Tick (object sender, EventArgs e)
        {
            this.ContentReplacementTimer.Stop ();

            // A replacement already done (or running) for this change by the Exiting handler is not repeated
            if (string.IsNullOrEmpty (ContentControlTriggerIdentifier) || ContentControlTriggerValue == WatchedContentControlValue)
                return;

            this.ReplaceTriggeredContent ();
        }

        // Asks, then has the service replace the content for the trigger and reopens the document. One replacement per
        // change: the handled value becomes the watched value, and none starts while one runs
        private void ReplaceTriggeredContent ()
        {
            if (ContentControlReplacementModalActive)
                return;

            ContentControlReplacementModalActive = true;
            WatchedContentControlValue = ContentControlTriggerValue;

            try {
                if (!GlobalFunctions.IsCurrentDocumentStoredLocally ()) {
                    var msgTitle = "Unable to update content related to this content-control";
                    var applicationErrorMessage = this.CurrentApplicationState.GlobalSettings.FirstOrDefault (x => x.Key == "Addin.Document.CloudFileAccessError");

                    GlobalFunctions.ShowGlobalMessage (msgTitle, applicationErrorMessage.Value, true);

                    Globals.ThisAddIn.Application.ActiveDocument.Undo ();
                    ContentControlReplacementModalActive = false;
                } else {
                    var msgTitle = this.CurrentApplicationState.GlobalSettings["Addin.ClauseReplacement.Modal.Title"];
                    var msgValue = this.CurrentApplicationState.GlobalSettings["Addin.ClauseReplacement.Modal.Message"];

                    var optionsMandatory = Convert.ToBoolean (this.CurrentApplicationState.GlobalSettings["Addin.ClauseReplacement.Modal.Mandatory"]);

                    if (System.Windows.Forms.MessageBox.Show (msgValue, msgTitle, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                        GlobalFunctions.SetBusyState (true);
                        var originalFileInfo = new FileInfo (Globals.ThisAddIn.Application.ActiveDocument.FullName);

                        // Perform a save to ensure latest content in file
                        Globals.ThisAddIn.Application.ActiveDocument.Save ();
                        var fileBytes = GlobalFunctions.SaveAndReadCurrentDocument (true);
                        if (fileBytes == null) {
                            GlobalFunctions.SetBusyState (false);
                            return;
                        }

                        var request = new DocumentReplaceContentRequest () {
                            SourceIdentifier = ContentControlTriggerIdentifier,
                            SourceValue = ContentControlTriggerValue.Trim (),
                            File = new ClientFile () { FileContent = fileBytes, FileName = originalFileInfo.Name }
                        };

                        var response = GatewayFunctions.ReplaceDocumentContent (request).Result;
                        ContentControlTriggerIdentifier = "";
                        ContentControlTriggerValue = "";

                        if (response?.ResultFile == null) {
                            GlobalFunctions.SetBusyState (false);
                            System.Windows.Forms.MessageBox.Show ("The service could not replace the content related to this content-control", "Unable to update content related to this content-control", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }

                        Globals.ThisAddIn.Application.ActiveDocument.Close ();

                        File.WriteAllBytes (originalFileInfo.FullName, response.ResultFile.FileContent);
                        Globals.ThisAddIn.Application.Documents.Open (originalFileInfo.FullName);

                        GlobalFunctions.SelectBookmarkRange (response.BookmarkName);
                        GlobalFunctions.SetBusyState (false);
                    } else if (optionsMandatory) {
                        Globals.ThisAddIn.Application.ActiveDocument.Undo ();
                    }

                    ContentControlReplacementModalActive = false;
                }
            } finally {
                ContentControlReplacementModalActive = false;
            }
        }

        public void EnsureContentControlGroupTriggers ()
        {
            if (CurrentDocumentState?.ContentControlGroups.Count > 0) {
                foreach (Word.Document doc in appWord.Documents) {
                    var extendedDocument = Globals.Factory.GetVstoObject (doc);
                    var controlCounter = 0;

                    foreach (Word.ContentControl cc in doc.ContentControls) {
                        var thisGroup = this.CurrentDocumentState.ContentControlGroups.FirstOrDefault (x => x.FirstContentControlIdentifier == cc.PlaceholderText.Name || x.SecondContentControlIdenfitier == cc.PlaceholderText.Name);

                        if (thisGroup != null && !extendedDocument.Controls.Contains ("ControlGroup_" + cc.PlaceholderText.Name)) {
                            string controlName = "ControlGroup_" + cc.PlaceholderText.Name;
                            var extContainer = extendedDocument.Controls.AddContentControl (cc, controlName);
                            extContainer.Tag = "GroupedControl_" + thisGroup.Id;
                            extContainer.Validated += (s, ev) =>
                            {
                                var ctrl = (Microsoft.Office.Tools.Word.ContentControl)s;

                                var thisValue = ctrl.Range.Text;
                                this.Application.Activate ();
                            };
                        }

                        controlCounter++;
                    }
                }
            }
        }

        private void Doc_ContentControlOnEnterV2 (Word.ContentControl ContentControl)
        {
            if (ContentControl.Type == Word.WdContentControlType.wdContentControlDropdownList &&
                                            this.CurrentDocumentState != null &&
                                            this.CurrentDocumentState.DocumentChangeTriggerList.Contains (ContentControl.PlaceholderText.Name) &&
                                            !ContentControl.ShowingPlaceholderText) {
                var openingValue = ContentControl.Range.Text;
                this.WatchedContentControlValue = openingValue;
            }
        }

        private void Doc_ContentControlOnExitV2 (Word.ContentControl ContentControl, ref bool Cancel)
        {
            bool contentChanged = false;

            if (ContentControl.Type == Word.WdContentControlType.wdContentControlDropdownList &&
                                            this.CurrentDocumentState != null &&
                                            this.CurrentDocumentState.DocumentChangeTriggerList.Contains (ContentControl.PlaceholderText.Name) &&
                                            !ContentControl.ShowingPlaceholderText) {
                var closingValue = ContentControl.Range.Text;

                if (closingValue != WatchedContentControlValue) {
                    ContentControlTriggerIdentifier = ContentControl.PlaceholderText.Name;
                    ContentControlTriggerValue = closingValue;
                    contentChanged = true;
                }
            }

            if (contentChanged && !ContentControlReplacementModalActive) {
                this.ContentReplacementTimer.Start ();
            }
        }

        private void Doc_ContentControlOnEnter (Word.ContentControl ContentControl)
        {
            if (!string.IsNullOrEmpty (ContentControl.Tag)) {
                var thisSmartTag = ContentControl.GetSmartTag ();

                if (thisSmartTag == null)
                    return;

                if (ContentControl.Type == Word.WdContentControlType.wdContentControlDropdownList || ContentControl.Type == Word.WdContentControlType.wdContentControlComboBox) {
                    ContentControl.DropdownListEntries.Clear ();

                    var repo = new ContentControlRepository ();

                    var controlValues = repo.PopulateList (thisSmartTag);

                    foreach (Components.ContentControlValue value in controlValues) {
                        ContentControl.DropdownListEntries.Add (value.Value, value.DataSetID.ToString ());
                    }
                }
            }
        }

        private void Doc_ContentControlOnExit (Word.ContentControl ContentControl, ref bool Cancel)
        {
            if (!string.IsNullOrEmpty (ContentControl.Tag)) {
                var thisSmartTag = ContentControl.GetSmartTag ();

                if (thisSmartTag == null)
                    return;

                if (ContentControl.Type == Word.WdContentControlType.wdContentControlDropdownList || ContentControl.Type == Word.WdContentControlType.wdContentControlComboBox) {
                    // Populate dependent lookup lists
                    this.PopulateDependentContentControls (ContentControl);
                }
            }
        }

        internal void PopulateDependentContentControls (Word.ContentControl ctrlActive)
        {
            if (ctrlActive != null) {
                if (ctrlActive.Type == Word.WdContentControlType.wdContentControlDropdownList || ctrlActive.Type == Word.WdContentControlType.wdContentControlComboBox) {
                    var selectedEntry = ctrlActive.GetSelectedEntry ();

                    if (selectedEntry != null) {
                        var undoRecord = Globals.ThisAddIn.Application.UndoRecord;

                        var userValueId = string.IsNullOrWhiteSpace (selectedEntry.Value) ? 0 : int.Parse (selectedEntry.Value);

                        var relatedControls = ctrlActive.GetRelatedControls (null);

                        if (relatedControls.Count > 0) {
                            if (userValueId == 0) {
                                foreach (Word.ContentControl cc in relatedControls) {
                                    cc.Reset ();
                                }

                                ctrlActive.Reset ();
                            } else {
                                var thisTag = ctrlActive.GetSmartTag ();

                                var replacementValues = new Dictionary<Word.ContentControl, Components.ContentControlValue> ();

                                foreach (Word.ContentControl cc in relatedControls) {
                                    var thisSmartTag = cc.GetSmartTag ();
                                    var repo = new ContentControlRepository ();
                                    var value = repo.PopulateChildrenDefaults (thisSmartTag, userValueId);

                                    replacementValues.Add (cc, value);
                                }

                                foreach (KeyValuePair<Word.ContentControl, Components.ContentControlValue> pair in replacementValues) {
                                    pair.Key.Populate (pair.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ThisAddIn_Shutdown (object sender, EventArgs e)
        {
        }

        #endregion Smartcon actions

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject ()
        {
            if (EnvironmentIsSaas) {
                Ribbon = new SaaSRibbon ();
            } else {
                Ribbon = new ZALBEFENRibbon ();
            }

            return Ribbon;
        }

        #region VSTO generated code

        private void InternalStartup ()
        {
            this.Startup += new System.EventHandler (ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler (ThisAddIn_Shutdown);
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize ()
        {
            base.Initialize ();
            this.Application = this.GetHostItem<Word.Application> (typeof (Word.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles ();
            this.InitializeCachedData ();
            this.InitializeControls ();
            this.InitializeComponents ();
            this.InitializeData ();
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization ()
        {
            this.InternalStartup ();
            this.OnStartup ();
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings ()
        {
            this.BeginInitialization ();
            this.BindToData ();
            this.EndInitialization ();
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData ()
        {
            if (this.DataHost == null) {
                return;
            }

            if (this.DataHost.IsCacheInitialized) {
                this.DataHost.FillCachedData (this);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData ()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData ()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching (string MemberName)
        {
            this.DataHost.StartCaching (this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching (string MemberName)
        {
            this.DataHost.StopCaching (this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached (string MemberName)
        {
            return this.DataHost.IsCached (this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization ()
        {
            this.BeginInit ();
            this.CustomTaskPanes.BeginInit ();
            this.VstoSmartTags.BeginInit ();
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization ()
        {
            this.VstoSmartTags.EndInit ();
            this.CustomTaskPanes.EndInit ();
            this.EndInit ();
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls ()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection (null, null, "CustomTaskPanes", "CustomTaskPanes", this);
            this.VstoSmartTags = Globals.Factory.CreateSmartTagCollection (null, null, "VstoSmartTags", "VstoSmartTags", this);
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents ()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill (string MemberName)
        {
            return this.DataHost.NeedsFill (this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode ()]
        [System.CodeDom.Compiler.GeneratedCode ("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown ()
        {
            ((IDisposable)this.VstoSmartTags).Dispose ();
            ((IDisposable)this.CustomTaskPanes).Dispose ();
            base.OnShutdown ();
        }

        #endregion VSTO generated code

        internal class WordWindow : System.Windows.Forms.NativeWindow
        {
            internal WordWindow ()
            {
                this.AssignHandle (Process.GetCurrentProcess ().MainWindowHandle);
            }
        }
    }
}
