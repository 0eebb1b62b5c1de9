/*
 * Shows one stored file's properties. ShowFile fills the title, name, folder choice and
 * security-group line, then adds one version row per version, newest first. Row events are passed
 * upward: an open request goes on unchanged, and a changed version becomes a folder refresh
 * followed by a close of this panel. Update sends the edited name and folder to the gateway and,
 * on success, raises the same refresh-then-close pair. It relies on the file kept by ShowFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Forms.Storage
{
    /// <summary>
    /// Properties of a stored file, laid over the file list: its storage name and folder, which
    /// can be changed, and its versions as rows.
    /// </summary>
    public class StorageFile : UserControl
    {
        /// <summary>
        /// Set by ShowFile and read by UpdateFile_Click for the file's Id, so it is null until
        /// ShowFile has run.
        /// </summary>
        private CustomerStorageFile _file;
        private IContainer components;
        private Label lblFileTitle;
        private Button CloseProperties;
        private Label lblStorageName;
        private TextBox FileStorageName;
        private Label lblStorageFolder;
        private ComboBox FileStorageFolder;
        private Button UpdateFile;
        private Label lblSecurityGroup;
        private Label lblVersions;
        private FlowLayoutPanel VersionList;

        public event EventHandler<OpenFileArgs> OpenFile;
        public event EventHandler RefreshCurrentStorageFolder;
        public event EventHandler ClosePropertiesWindow;

        public StorageFile()
        {
            InitializeComponent();
        }

        public void ShowFile(CustomerStorageFile file, List<CustomerStorageFolder> folders, List<ContractSecurityGroupModel> securityGroups)
        {
            _file = file;

            lblFileTitle.Text = file.TemplateName;
            FileStorageName.Text = file.StorageName;
            lblSecurityGroup.Text = "Security group: " + file.ContractSecurityGroupName;

            FileStorageFolder.Items.Clear();
            FileStorageFolder.Items.AddRange(folders.ToArray());
            // When no folder's Id matches the file's FolderId, FirstOrDefault gives null and the
            // box shows no selection, which UpdateFile_Click then rejects.
            FileStorageFolder.SelectedItem = folders.FirstOrDefault(x => x.Id == file.FolderId);

            // Versions can only be opened or promoted by members of the file's security group.
            var contractSecurityGroupAssigned = securityGroups.Any(x => x.Id == file.ContractSecurityGroupId);

            // Removes the rows of any file shown before, so versions do not pile up across calls.
            VersionList.Controls.Clear();

            foreach (var version in file.Versions.OrderByDescending(x => x.UpdatedWhen))
            {
                // Rows are 25 pixels narrower than the panel's client area, so a client width of
                // 566 gives rows 541 wide. VersionList_SizeChanged applies the same rule.
                var row = new StorageFileVersion
                {
                    Width = VersionList.ClientSize.Width - 25
                };
                VersionList.Controls.Add(row);
                row.ShowVersion(version, file, contractSecurityGroupAssigned);
                row.OpenFile += Row_OpenFile;
                row.RefreshCurrentStorageFolder += Row_RefreshCurrentStorageFolder;
            }
        }

        private void Row_OpenFile(object sender, OpenFileArgs e)
        {
            OpenFile?.Invoke(this, e);
        }

        /// <summary>
        /// A version was deleted or promoted: the folder is reloaded and these properties, which
        /// no longer match it, are closed.
        /// </summary>
        private void Row_RefreshCurrentStorageFolder(object sender, EventArgs e)
        {
            RefreshCurrentStorageFolder?.Invoke(this, e);
            ClosePropertiesWindow?.Invoke(this, e);
        }

        private void UpdateFile_Click(object sender, EventArgs e)
        {
            // Only an empty name is rejected; a name made of spaces is sent as typed.
            if (string.IsNullOrEmpty(FileStorageName.Text))
            {
                MessageBox.Show("Please enter storage name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (FileStorageFolder.SelectedItem == null)
            {
                MessageBox.Show("Please select a storage folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // .Result waits for the gateway call on this thread while the wait cursor shows. A
                // failure comes back wrapped by the task and lands in the catch below.
                var response = GatewayFunctions.UpdateFile(new CustomerStorageFileUpdateRequest
                {
                    Id = _file.Id,
                    Name = FileStorageName.Text,
                    StorageFolderId = ((CustomerStorageFolder)FileStorageFolder.SelectedItem).Id
                }).Result;
                Cursor = Cursors.Default;

                // A refusal shows the service's message and keeps the panel open with the edited
                // values.
                if (!response.Success)
                {
                    MessageBox.Show("Unable to update file: " + response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                RefreshCurrentStorageFolder?.Invoke(this, EventArgs.Empty);
                ClosePropertiesWindow?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception err)
            {
                // The cursor reset after the call was skipped, so it is done here. The user sees a
                // generic message while the full exception goes to the log.
                Cursor = Cursors.Default;
                MessageBox.Show("An error occured while trying to update your file. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(err.ToString());
            }
        }

        private void CloseProperties_Click(object sender, EventArgs e)
        {
            ClosePropertiesWindow?.Invoke(this, EventArgs.Empty);
        }

        private void VersionList_SizeChanged(object sender, EventArgs e)
        {
            foreach (Control row in VersionList.Controls)
            {
                // Keeps each row 25 pixels narrower than the panel's client width as the anchored
                // panel is resized.
                row.Width = VersionList.ClientSize.Width - 25;
            }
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
            lblFileTitle = new Label();
            CloseProperties = new Button();
            lblStorageName = new Label();
            FileStorageName = new TextBox();
            lblStorageFolder = new Label();
            FileStorageFolder = new ComboBox();
            UpdateFile = new Button();
            lblSecurityGroup = new Label();
            lblVersions = new Label();
            VersionList = new FlowLayoutPanel();
            SuspendLayout();
            // 
            // lblFileTitle
            // 
            lblFileTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblFileTitle.AutoEllipsis = true;
            lblFileTitle.Font = new Font("Calibri", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFileTitle.Location = new Point(3, 6);
            lblFileTitle.Name = "lblFileTitle";
            lblFileTitle.Size = new Size(520, 20);
            lblFileTitle.TabIndex = 0;
            lblFileTitle.Text = "FileTitle";
            // 
            // CloseProperties
            // 
            CloseProperties.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CloseProperties.Cursor = Cursors.Hand;
            CloseProperties.Location = new Point(540, 3);
            CloseProperties.Name = "CloseProperties";
            CloseProperties.Size = new Size(33, 25);
            CloseProperties.TabIndex = 9;
            CloseProperties.Text = "X";
            CloseProperties.UseVisualStyleBackColor = true;
            CloseProperties.Click += CloseProperties_Click;
            // 
            // lblStorageName
            // 
            lblStorageName.AutoSize = true;
            lblStorageName.Location = new Point(3, 37);
            lblStorageName.Name = "lblStorageName";
            lblStorageName.Size = new Size(72, 13);
            lblStorageName.TabIndex = 1;
            lblStorageName.Text = "Storage name";
            // 
            // FileStorageName
            // 
            FileStorageName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            FileStorageName.Location = new Point(90, 34);
            FileStorageName.Name = "FileStorageName";
            FileStorageName.Size = new Size(385, 21);
            FileStorageName.TabIndex = 2;
            // 
            // lblStorageFolder
            // 
            lblStorageFolder.AutoSize = true;
            lblStorageFolder.Location = new Point(3, 64);
            lblStorageFolder.Name = "lblStorageFolder";
            lblStorageFolder.Size = new Size(76, 13);
            lblStorageFolder.TabIndex = 3;
            lblStorageFolder.Text = "Storage folder";
            // 
            // FileStorageFolder
            // 
            FileStorageFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            FileStorageFolder.DropDownStyle = ComboBoxStyle.DropDownList;
            FileStorageFolder.FormattingEnabled = true;
            FileStorageFolder.Location = new Point(90, 61);
            FileStorageFolder.Name = "FileStorageFolder";
            FileStorageFolder.Size = new Size(385, 21);
            FileStorageFolder.TabIndex = 4;
            // 
            // UpdateFile
            // 
            UpdateFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            UpdateFile.BackColor = Color.FromArgb(0, 88, 124);
            UpdateFile.Cursor = Cursors.Hand;
            UpdateFile.ForeColor = Color.White;
            UpdateFile.Location = new Point(481, 34);
            UpdateFile.Name = "UpdateFile";
            UpdateFile.Size = new Size(92, 48);
            UpdateFile.TabIndex = 5;
            UpdateFile.Text = "Update";
            UpdateFile.UseVisualStyleBackColor = false;
            UpdateFile.Click += UpdateFile_Click;
            // 
            // lblSecurityGroup
            // 
            lblSecurityGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblSecurityGroup.AutoEllipsis = true;
            lblSecurityGroup.Location = new Point(3, 90);
            lblSecurityGroup.Name = "lblSecurityGroup";
            lblSecurityGroup.Size = new Size(570, 18);
            lblSecurityGroup.TabIndex = 6;
            lblSecurityGroup.Text = "Security group:";
            // 
            // lblVersions
            // 
            lblVersions.AutoSize = true;
            lblVersions.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblVersions.Location = new Point(3, 112);
            lblVersions.Name = "lblVersions";
            lblVersions.Size = new Size(48, 13);
            lblVersions.TabIndex = 7;
            lblVersions.Text = "Versions";
            // 
            // VersionList
            // 
            VersionList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            VersionList.AutoScroll = true;
            VersionList.BorderStyle = BorderStyle.Fixed3D;
            VersionList.FlowDirection = FlowDirection.TopDown;
            VersionList.Location = new Point(3, 130);
            VersionList.Name = "VersionList";
            VersionList.Size = new Size(570, 195);
            VersionList.TabIndex = 8;
            VersionList.WrapContents = false;
            VersionList.SizeChanged += VersionList_SizeChanged;
            // 
            // StorageFile
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(VersionList);
            Controls.Add(lblVersions);
            Controls.Add(lblSecurityGroup);
            Controls.Add(UpdateFile);
            Controls.Add(FileStorageFolder);
            Controls.Add(lblStorageFolder);
            Controls.Add(FileStorageName);
            Controls.Add(lblStorageName);
            Controls.Add(CloseProperties);
            Controls.Add(lblFileTitle);
            Font = new Font("Calibri", 8.25F);
            Name = "StorageFile";
            Size = new Size(580, 330);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
