/*
 * Collects a name, security group, folder and comment for turning one stored version into a new
 * storage file. On Load the form shows the version's time and author, prefills the file's name,
 * and fetches the non-guest security groups and the folders, preselecting the file's current ones.
 * The save button checks the choices and sends the promote request. It stores any response in Tag
 * and closes with OK only on success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Forms.Storage
{
    /// <summary>
    /// Dialog that saves a stored version as a new storage file, with its own name, security
    /// group, folder and comment. The service's response is handed back through Tag.
    /// </summary>
    public class StorageManagementPromoteVersion : Form
    {
        private readonly CustomerStorageFile _file;
        private readonly CustomerStorageFileVersion _version;
        private IContainer components;
        private Label lblVersionDetails;
        private Label lblStorageName;
        private TextBox StorageName;
        private Label lblSecurityGroup;
        private ComboBox ContractSecurityGroupList;
        private Label lblStorageFolder;
        private ComboBox StorageFolderList;
        private Label lblComment;
        private TextBox VersionComment;
        private Button PromoteVersion;
        private Button CancelPromote;

        public StorageManagementPromoteVersion(CustomerStorageFile file, CustomerStorageFileVersion version)
        {
            _file = file;
            _version = version;
            InitializeComponent();
        }

        private void StorageManagementPromoteVersion_Load(object sender, EventArgs e)
        {
            // The time is labelled UTC and is shown in the value's default string form.
            lblVersionDetails.Text = "Version of " + _version.UpdatedWhen + " (UTC) by " + _version.UpdatedBy;
            StorageName.Text = _file.StorageName;

            Cursor = Cursors.WaitCursor;
            // Guest groups are left out and the rest are sorted by name. The file's group is
            // therefore preselected below only when it is a non-guest group.
            var securityGroups = GatewayFunctions.GetContractSecurityGroups().Result.Where(x => !x.Guest).OrderBy(x => x.Name).ToList();
            var folders = GatewayFunctions.GetFolderList().Result;
            Cursor = Cursors.Default;

            ContractSecurityGroupList.Items.AddRange(securityGroups.ToArray());
            // When nothing matches, SelectedItem stays null and PromoteVersion_Click asks the user
            // to choose a group; the folder list below works the same way.
            ContractSecurityGroupList.SelectedItem = securityGroups.FirstOrDefault(x => x.Id == _file.ContractSecurityGroupId);

            StorageFolderList.Items.AddRange(folders.ToArray());
            StorageFolderList.SelectedItem = folders.FirstOrDefault(x => x.Id == _file.FolderId);
        }

        private void PromoteVersion_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(StorageName.Text))
            {
                MessageBox.Show("Please enter storage name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (ContractSecurityGroupList.SelectedItem == null)
            {
                MessageBox.Show("Please select a security group", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (StorageFolderList.SelectedItem == null)
            {
                MessageBox.Show("Please select a storage folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // .Result waits for the gateway on this thread. A failure comes back wrapped by
                // the task and is handled in the catch.
                var response = GatewayFunctions.PromoteVersion(new CustomerStorageFileVersionPromoteRequest
                {
                    VersionId = _version.Id,
                    StorageName = StorageName.Text,
                    ContractSecurityGroupId = ((ContractSecurityGroupModel)ContractSecurityGroupList.SelectedItem).Id,
                    StorageFolderId = ((CustomerStorageFolder)StorageFolderList.SelectedItem).Id,
                    Comment = VersionComment.Text
                }).Result;
                Cursor = Cursors.Default;

                // Tag is set before the success check, so a refusal is handed back too; after a
                // refusal the dialog stays open for another try.
                Tag = response;

                // A null response counts as a failure, and response?.Message then adds nothing to
                // the text.
                if (response == null || !response.Success)
                {
                    MessageBox.Show("Unable to save the version as a new file: " + response?.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // OK is what lets the caller tell a completed promote from a close or cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception err)
            {
                // Resets the cursor that the exception skipped, logs the full exception and keeps
                // the dialog open.
                Cursor = Cursors.Default;
                MessageBox.Show("An error occured while trying to save the version as a new file. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(err.ToString());
            }
        }

        private void CancelPromote_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel, so the caller sees Cancel whether this handler
            // or Escape closes the form.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblVersionDetails = new Label();
            lblStorageName = new Label();
            StorageName = new TextBox();
            lblSecurityGroup = new Label();
            ContractSecurityGroupList = new ComboBox();
            lblStorageFolder = new Label();
            StorageFolderList = new ComboBox();
            lblComment = new Label();
            VersionComment = new TextBox();
            PromoteVersion = new Button();
            CancelPromote = new Button();
            SuspendLayout();
            // 
            // lblVersionDetails
            // 
            lblVersionDetails.AutoEllipsis = true;
            lblVersionDetails.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblVersionDetails.Location = new Point(12, 12);
            lblVersionDetails.Name = "lblVersionDetails";
            lblVersionDetails.Size = new Size(400, 18);
            lblVersionDetails.TabIndex = 0;
            lblVersionDetails.Text = "VersionDetails";
            // 
            // lblStorageName
            // 
            lblStorageName.AutoSize = true;
            lblStorageName.Location = new Point(12, 43);
            lblStorageName.Name = "lblStorageName";
            lblStorageName.Size = new Size(72, 13);
            lblStorageName.TabIndex = 1;
            lblStorageName.Text = "Storage name";
            // 
            // StorageName
            // 
            StorageName.Location = new Point(112, 40);
            StorageName.Name = "StorageName";
            StorageName.Size = new Size(300, 21);
            StorageName.TabIndex = 2;
            // 
            // lblSecurityGroup
            // 
            lblSecurityGroup.AutoSize = true;
            lblSecurityGroup.Location = new Point(12, 71);
            lblSecurityGroup.Name = "lblSecurityGroup";
            lblSecurityGroup.Size = new Size(77, 13);
            lblSecurityGroup.TabIndex = 3;
            lblSecurityGroup.Text = "Security group";
            // 
            // ContractSecurityGroupList
            // 
            ContractSecurityGroupList.DropDownStyle = ComboBoxStyle.DropDownList;
            ContractSecurityGroupList.FormattingEnabled = true;
            ContractSecurityGroupList.Location = new Point(112, 68);
            ContractSecurityGroupList.Name = "ContractSecurityGroupList";
            ContractSecurityGroupList.Size = new Size(300, 21);
            ContractSecurityGroupList.TabIndex = 4;
            // 
            // lblStorageFolder
            // 
            lblStorageFolder.AutoSize = true;
            lblStorageFolder.Location = new Point(12, 99);
            lblStorageFolder.Name = "lblStorageFolder";
            lblStorageFolder.Size = new Size(76, 13);
            lblStorageFolder.TabIndex = 5;
            lblStorageFolder.Text = "Storage folder";
            // 
            // StorageFolderList
            // 
            StorageFolderList.DropDownStyle = ComboBoxStyle.DropDownList;
            StorageFolderList.FormattingEnabled = true;
            StorageFolderList.Location = new Point(112, 96);
            StorageFolderList.Name = "StorageFolderList";
            StorageFolderList.Size = new Size(300, 21);
            StorageFolderList.TabIndex = 6;
            // 
            // lblComment
            // 
            lblComment.AutoSize = true;
            lblComment.Location = new Point(12, 127);
            lblComment.Name = "lblComment";
            lblComment.Size = new Size(51, 13);
            lblComment.TabIndex = 7;
            lblComment.Text = "Comment";
            // 
            // VersionComment
            // 
            VersionComment.Location = new Point(112, 124);
            VersionComment.Multiline = true;
            VersionComment.Name = "VersionComment";
            VersionComment.Size = new Size(300, 60);
            VersionComment.TabIndex = 8;
            // 
            // PromoteVersion
            // 
            PromoteVersion.BackColor = Color.FromArgb(0, 88, 124);
            PromoteVersion.Cursor = Cursors.Hand;
            PromoteVersion.ForeColor = Color.White;
            PromoteVersion.Location = new Point(229, 196);
            PromoteVersion.Name = "PromoteVersion";
            PromoteVersion.Size = new Size(92, 40);
            PromoteVersion.TabIndex = 9;
            PromoteVersion.Text = "Save as new file";
            PromoteVersion.UseVisualStyleBackColor = false;
            PromoteVersion.Click += PromoteVersion_Click;
            // 
            // CancelPromote
            // 
            CancelPromote.Cursor = Cursors.Hand;
            CancelPromote.DialogResult = DialogResult.Cancel;
            CancelPromote.Location = new Point(327, 196);
            CancelPromote.Name = "CancelPromote";
            CancelPromote.Size = new Size(85, 40);
            CancelPromote.TabIndex = 10;
            CancelPromote.Text = "Cancel";
            CancelPromote.UseVisualStyleBackColor = true;
            CancelPromote.Click += CancelPromote_Click;
            // 
            // StorageManagementPromoteVersion
            // 
            AcceptButton = PromoteVersion;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = CancelPromote;
            ClientSize = new Size(424, 248);
            Controls.Add(CancelPromote);
            Controls.Add(PromoteVersion);
            Controls.Add(VersionComment);
            Controls.Add(lblComment);
            Controls.Add(StorageFolderList);
            Controls.Add(lblStorageFolder);
            Controls.Add(ContractSecurityGroupList);
            Controls.Add(lblSecurityGroup);
            Controls.Add(StorageName);
            Controls.Add(lblStorageName);
            Controls.Add(lblVersionDetails);
            Font = new Font("Calibri", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StorageManagementPromoteVersion";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Save version as new file";
            Load += StorageManagementPromoteVersion_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
