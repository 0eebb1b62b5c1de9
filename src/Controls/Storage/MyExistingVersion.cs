/*
 * Shows one of the user's stored versions as a row of labels and a drop-down of actions, and runs
 * the chosen action through the gateway, GlobalFunctions or Word. ShowVersion must be called
 * before any action: it keeps the version in _version, which every handler reads, and rebuilds the
 * list from whether the version is tracked and locked. Choosing an item resets the list to its
 * selector and dispatches on the item's action. Actions that change the versions or the tracking
 * raise RefreshVersions so the owner can rebuild its list with a version selected. Any exception
 * from an action is logged and shown as one generic error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Forms.Storage;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage
{
    /// <summary>
    /// Row for one of the user's own versions. Choosing an action in the list runs it at once,
    /// and the list returns to its selector.
    /// </summary>
    public class MyExistingVersion : UserControl
    {
        /// <summary>
        /// Version from the last ShowVersion call. It is null until then, and the action handlers
        /// read its Id, FileId, Comment and tracking identifier.
        /// </summary>
        private CustomerStorageFileVersion _version;
        private IContainer components;
        private Label lblVersionStatistics;
        private Label lblVersionUpdatedTime;
        private Label lblVersionComments;
        private Label lblVersionStatus;
        private ComboBox VersionActionList;
        /// <summary>
        /// Raised after an action that changes the version list or the tracking. SelectedVersionId
        /// names the version to select again, or is 0 after a delete.
        /// </summary>
        public event EventHandler<RefreshDocumentVersionListArgs> RefreshVersions;

        public MyExistingVersion()
        {
            InitializeComponent();
        }

        public void ShowVersion(CustomerStorageFileVersion version, string storageName)
        {
            _version = version;

            // The version counts as tracked only when it has an identifier and that identifier
            // equals the one GlobalFunctions currently returns.
            var isTracked = !string.IsNullOrEmpty(version.StorageTrackingIdentifier) && version.StorageTrackingIdentifier == GlobalFunctions.GetStorageRevisionIdentifier();
            // Any LockedWhen value counts as locked.
            var isLocked = version.LockedWhen.HasValue;

            lblVersionStatistics.Text = "My version of " + storageName;
            // The stored time is shown as it is and only labelled UTC.
            lblVersionUpdatedTime.Text = version.UpdatedWhen.ToString() + " (UTC) from " + version.UpdatedFromDevice;
            lblVersionComments.Text = version.Comment;
            // A tracked, locked version shows "Tracked, locked since <time> (UTC)"; an untracked,
            // unlocked one shows just "Not tracked".
            lblVersionStatus.Text = (isTracked ? "Tracked" : "Not tracked") + (isLocked ? ", locked since " + version.LockedWhen.Value + " (UTC)" : "");

            // The selector always sits at index 0, and the handler treats it as no action. The
            // download and delete actions are offered for every version.
            var actions = new List<CustomerStorageFileVersionActionItem>
            {
                new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.Selector, Name = "Select action" },
                new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.DownloadVersion, Name = "Open this version in the current document" },
                new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.DeleteVersion, Name = "Delete this version" }
            };

            // Tracking and locking each offer only the action that reverses the current state, so
            // the list always holds seven items.
            if (isTracked)
                actions.Add(new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.UntrackVersion, Name = "Stop tracking this version" });
            else
                actions.Add(new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.TrackVersion, Name = "Track this version when saving" });

            if (isLocked)
                actions.Add(new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.UnlockVersion, Name = "Unlock this version" });
            else
                actions.Add(new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.LockVersion, Name = "Lock this version" });

            actions.Add(new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.PromoteVersionToNewFile, Name = "Save this version as a new file" });
            actions.Add(new CustomerStorageFileVersionActionItem { Action = CustomerStorageFileVersionActionOption.OverwriteVersion, Name = "Overwrite this version with the current document" });

            // The handler is detached while the items are replaced and index 0 is selected, so
            // filling the list runs no action. Removing it before adding it back also keeps it
            // attached once, however often ShowVersion runs.
            VersionActionList.SelectedIndexChanged -= VersionActionList_SelectedIndexChanged;
            VersionActionList.Items.Clear();
            VersionActionList.Items.AddRange(actions.ToArray());
            VersionActionList.SelectedIndex = 0;
            VersionActionList.SelectedIndexChanged += VersionActionList_SelectedIndexChanged;
        }

        /// <summary>
        /// Does nothing when nothing is selected or the selector is selected.
        /// </summary>
        private void VersionActionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = VersionActionList.SelectedItem as CustomerStorageFileVersionActionItem;
            if (item == null || item.Action == CustomerStorageFileVersionActionOption.Selector)
                return;

            // Back to the selector first, so the same action can be chosen again.
            VersionActionList.SelectedIndex = 0;

            // Every action runs on the UI thread and waits on gateway tasks through Result, so a
            // failure in any of them reaches the catch below.
            try
            {
                switch (item.Action)
                {
                    case CustomerStorageFileVersionActionOption.DownloadVersion:
                        DownloadVersion();
                        break;
                    case CustomerStorageFileVersionActionOption.DeleteVersion:
                        DeleteVersion();
                        break;
                    case CustomerStorageFileVersionActionOption.TrackVersion:
                        // Makes this version's identifier the tracked one, replacing whichever
                        // version was tracked before.
                        GlobalFunctions.SetStorageRevisionIdentifier(_version.StorageTrackingIdentifier);
                        OnRefreshVersions(_version.Id);
                        break;
                    case CustomerStorageFileVersionActionOption.UntrackVersion:
                        // Clears the tracked identifier, whichever version it named.
                        GlobalFunctions.SetStorageRevisionIdentifier("");
                        OnRefreshVersions(_version.Id);
                        break;
                    case CustomerStorageFileVersionActionOption.LockVersion:
                        // The list is refreshed even when the service refused, after its message
                        // has been shown.
                        ShowResponse(GatewayFunctions.LockVersion(new BaseRequest { Id = _version.Id }).Result, "lock");
                        OnRefreshVersions(_version.Id);
                        break;
                    case CustomerStorageFileVersionActionOption.UnlockVersion:
                        ShowResponse(GatewayFunctions.UnlockVersion(new BaseRequest { Id = _version.Id }).Result, "unlock");
                        OnRefreshVersions(_version.Id);
                        break;
                    case CustomerStorageFileVersionActionOption.PromoteVersionToNewFile:
                        PromoteVersion();
                        break;
                    case CustomerStorageFileVersionActionOption.OverwriteVersion:
                        OverwriteVersion();
                        break;
                }
            }
            catch (Exception exception)
            {
                // The busy state is cleared here because DownloadVersion sets it and would leave
                // it set if it threw.
                GlobalFunctions.SetBusyState(false);
                MessageBox.Show("An error occured while trying to process your version. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(exception.ToString());
            }
        }

        private void DownloadVersion()
        {
            if (MessageBox.Show(
                    "Are you sure you want to open this version? This will overwrite the content of your currently open document",
                    "Please confirm",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.No) return;

            GlobalFunctions.SetBusyState(true);

            // The version is downloaded and the path read before the document is closed, then
            // overwritten and reopened.
            var fileInfo = new System.IO.FileInfo(Globals.ThisAddIn.Application.ActiveDocument.FullName);
            // If the download throws, the open document has not been closed yet and stays as it
            // was.
            var fileContent = GatewayFunctions.GetFileVersionContent(_version.Id).Result.File.FileContent;
            ((Microsoft.Office.Interop.Word._Document)Globals.ThisAddIn.Application.ActiveDocument).Close();

            // The document is closed first so Word releases the file. The bytes then replace the
            // whole file at the same path.
            System.IO.File.WriteAllBytes(fileInfo.FullName, fileContent);

            // Reopening loads the version's content into Word under the document's original path.
            Globals.ThisAddIn.Application.Documents.Open(fileInfo.FullName);

            GlobalFunctions.SetBusyState(false);
        }

        private void DeleteVersion()
        {
            if (MessageBox.Show("Are you sure you wish to delete this version?", "Please confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            var response = GatewayFunctions.DeleteVersion(new BaseRequest { Id = _version.Id }).Result;

            // On refusal the message is shown, and the tracking and the list are left as they
            // were.
            if (!ShowResponse(response, "delete"))
                return;

            // A deleted version can no longer be saved into.
            if (_version.StorageTrackingIdentifier == GlobalFunctions.GetStorageRevisionIdentifier())
                GlobalFunctions.SetStorageRevisionIdentifier("");

            // 0 is passed because the deleted version can no longer be selected.
            OnRefreshVersions(0);
        }

        private void PromoteVersion()
        {
            // The stored file is fetched so the promote dialog can work with it and this version.
            var file = GatewayFunctions.GetFile(_version.FileId).Result;

            using (var promoteForm = new StorageManagementPromoteVersion(file, _version))
            {
                promoteForm.ShowDialog();

                // The dialog reports its outcome through Tag. A null Tag or an unsuccessful
                // response shows nothing and does not refresh.
                if (promoteForm.Tag != null && ((CustomerStorageFileVersionPromoteResponse)promoteForm.Tag).Success)
                {
                    MessageBox.Show("New storage file created based on version", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    OnRefreshVersions(_version.Id);
                }
            }
        }

        private void OverwriteVersion()
        {
            if (MessageBox.Show("Are you sure you wish to overwrite this version with your current document?", "Please confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Passing this version's Id targets it instead of creating a new version, and the
            // version's existing comment is kept.
            var response = GlobalFunctions.SaveCurrentDocumentToStorage(new CustomerStorageFileSaveRequest
            {
                VersionId = _version.Id,
                Comment = _version.Comment
            });

            // A null response from the save ends without a message. Otherwise the refusal is
            // shown, or the list is refreshed.
            if (response != null && ShowResponse(response, "overwrite"))
                OnRefreshVersions(_version.Id);
        }

        /// <summary>
        /// Shows the service's message when it refused the action; true when it succeeded.
        /// </summary>
        private bool ShowResponse(BaseResponseModel response, string actionName)
        {
            if (response != null && response.Success)
                return true;

            // With a null response the message part is empty, as in "Unable to delete this
            // version: ".
            MessageBox.Show("Unable to " + actionName + " this version: " + response?.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        private void OnRefreshVersions(long selectedVersionId)
        {
            RefreshVersions?.Invoke(this, new RefreshDocumentVersionListArgs
            {
                SelectedVersionId = selectedVersionId
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks four full-width labels 23 pixels apart (y 3, 26, 49, 72) above the drop-down at y
        /// 95. The drop-down is a fixed list, so only the listed actions can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            lblVersionStatistics = new Label();
            lblVersionUpdatedTime = new Label();
            lblVersionComments = new Label();
            lblVersionStatus = new Label();
            VersionActionList = new ComboBox();
            SuspendLayout();

            lblVersionStatistics.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionStatistics.AutoEllipsis = true;
            lblVersionStatistics.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblVersionStatistics.Location = new Point(3, 3);
            lblVersionStatistics.Name = "lblVersionStatistics";
            lblVersionStatistics.Size = new Size(364, 20);
            lblVersionStatistics.TabIndex = 0;
            lblVersionStatistics.Text = "Version Information";

            lblVersionUpdatedTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionUpdatedTime.AutoEllipsis = true;
            lblVersionUpdatedTime.Location = new Point(3, 26);
            lblVersionUpdatedTime.Name = "lblVersionUpdatedTime";
            lblVersionUpdatedTime.Size = new Size(364, 20);
            lblVersionUpdatedTime.TabIndex = 1;
            lblVersionUpdatedTime.Text = "VersionUpdatedTime";

            lblVersionComments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionComments.AutoEllipsis = true;
            lblVersionComments.Location = new Point(3, 49);
            lblVersionComments.Name = "lblVersionComments";
            lblVersionComments.Size = new Size(364, 20);
            lblVersionComments.TabIndex = 2;
            lblVersionComments.Text = "VersionComments";

            lblVersionStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionStatus.AutoEllipsis = true;
            lblVersionStatus.Location = new Point(3, 72);
            lblVersionStatus.Name = "lblVersionStatus";
            lblVersionStatus.Size = new Size(364, 20);
            lblVersionStatus.TabIndex = 3;
            lblVersionStatus.Text = "VersionStatus";

            VersionActionList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            VersionActionList.DropDownStyle = ComboBoxStyle.DropDownList;
            VersionActionList.FormattingEnabled = true;
            VersionActionList.Location = new Point(3, 95);
            VersionActionList.Name = "VersionActionList";
            VersionActionList.Size = new Size(364, 21);
            VersionActionList.TabIndex = 4;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(VersionActionList);
            Controls.Add(lblVersionStatus);
            Controls.Add(lblVersionComments);
            Controls.Add(lblVersionUpdatedTime);
            Controls.Add(lblVersionStatistics);
            Font = new Font("Calibri", 8.25F);
            Name = "MyExistingVersion";
            Size = new Size(370, 122);
            ResumeLayout(false);
        }
    }
}
