/*
 * Stores the open document as a new storage file. The user picks one of their storage folders,
 * names the file and may add a comment. On load, the folder list is filled from the current user
 * state and the name defaults to the active document's name. A click checks the folder and the
 * name, then sends a save request for version 0 into the chosen folder. On success it tracks the
 * returned version and raises RefreshVersions with its Id. Refusals and errors are shown to the
 * user, and errors are also logged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage
{
    /// <summary>
    /// Row for a document that is not stored yet: stores it as a new storage file in a chosen
    /// folder and tracks the created version.
    /// </summary>
    public class NewFile : UserControl
    {
        private IContainer components;
        private Label lblNewFile;
        private Label lblStorageFolder;
        private ComboBox StorageFolderList;
        private Label lblStorageName;
        private TextBox StorageName;
        private Label lblVersionComment;
        private TextBox VersionComment;
        private Button SaveNewFile;
        public event EventHandler<RefreshDocumentVersionListArgs> RefreshVersions;

        public NewFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the control loads, so the folder list reflects the user state at that moment.
        /// </summary>
        private void NewFile_Load(object sender, EventArgs e)
        {
            // Folders are sorted by name and bound as a list. No display member is set, so each
            // item shows its string form.
            StorageFolderList.DataSource = Globals.ThisAddIn.CurrentUserState.StorageFolders.OrderBy(x => x.Name).ToList();

            // With no document open the name is left empty. Otherwise "Report.docx", for example,
            // becomes "Report".
            if (Globals.ThisAddIn.Application.Documents.Count > 0)
                StorageName.Text = Path.GetFileNameWithoutExtension(Globals.ThisAddIn.Application.ActiveDocument.Name);
        }

        private void SaveNewFile_Click(object sender, EventArgs e)
        {
            // Both checks run before any request, so nothing is sent without a folder and a name.
            if (StorageFolderList.SelectedItem == null)
            {
                MessageBox.Show("Please select a storage folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only a null or empty name is refused; a name of spaces passes.
            if (string.IsNullOrEmpty(StorageName.Text))
            {
                MessageBox.Show("Please enter storage name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Version 0 together with a folder and a name asks for a new storage file, not for
                // a version of an existing one.
                var response = GlobalFunctions.SaveCurrentDocumentToStorage(new CustomerStorageFileSaveRequest
                {
                    VersionId = 0,
                    CustomerFolderId = ((CustomerStorageFolder)StorageFolderList.SelectedItem).Id,
                    StorageName = StorageName.Text,
                    Comment = VersionComment.Text
                });

                // A null response ends the click without a message or a refresh.
                if (response == null)
                    return;

                if (!response.Success)
                {
                    MessageBox.Show("Unable to store your document: " + response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The stored version is tracked, so saving the document stores into it.
                GlobalFunctions.SetStorageRevisionIdentifier(response.StorageTrackingIdentifier);

                // The owner gets the new version's Id, so it can select that version after
                // rebuilding its list.
                RefreshVersions?.Invoke(this, new RefreshDocumentVersionListArgs
                {
                    SelectedVersionId = response.VersionId
                });
            }
            catch (Exception exception)
            {
                MessageBox.Show("An error occured while trying to store your document. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(exception.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The folder drop-down is a fixed list, so only one of the user's bound folders can be
        /// picked.
        /// </summary>
        private void InitializeComponent()
        {
            lblNewFile = new Label();
            lblStorageFolder = new Label();
            StorageFolderList = new ComboBox();
            lblStorageName = new Label();
            StorageName = new TextBox();
            lblVersionComment = new Label();
            VersionComment = new TextBox();
            SaveNewFile = new Button();
            SuspendLayout();

            lblNewFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblNewFile.AutoEllipsis = true;
            lblNewFile.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblNewFile.Location = new Point(3, 3);
            lblNewFile.Name = "lblNewFile";
            lblNewFile.Size = new Size(273, 20);
            lblNewFile.TabIndex = 0;
            lblNewFile.Text = "Store this document in SmartCon storage";

            lblStorageFolder.AutoSize = true;
            lblStorageFolder.Location = new Point(3, 29);
            lblStorageFolder.Name = "lblStorageFolder";
            lblStorageFolder.Size = new Size(76, 13);
            lblStorageFolder.TabIndex = 1;
            lblStorageFolder.Text = "Storage folder";

            StorageFolderList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            StorageFolderList.DropDownStyle = ComboBoxStyle.DropDownList;
            StorageFolderList.FormattingEnabled = true;
            StorageFolderList.Location = new Point(90, 26);
            StorageFolderList.Name = "StorageFolderList";
            StorageFolderList.Size = new Size(186, 21);
            StorageFolderList.TabIndex = 2;

            lblStorageName.AutoSize = true;
            lblStorageName.Location = new Point(3, 56);
            lblStorageName.Name = "lblStorageName";
            lblStorageName.Size = new Size(72, 13);
            lblStorageName.TabIndex = 3;
            lblStorageName.Text = "Storage name";

            StorageName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            StorageName.Location = new Point(90, 53);
            StorageName.Name = "StorageName";
            StorageName.Size = new Size(186, 21);
            StorageName.TabIndex = 4;

            lblVersionComment.AutoSize = true;
            lblVersionComment.Location = new Point(3, 83);
            lblVersionComment.Name = "lblVersionComment";
            lblVersionComment.Size = new Size(51, 13);
            lblVersionComment.TabIndex = 5;
            lblVersionComment.Text = "Comment";

            VersionComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            VersionComment.Location = new Point(90, 80);
            VersionComment.Name = "VersionComment";
            VersionComment.Size = new Size(186, 21);
            VersionComment.TabIndex = 6;

            SaveNewFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SaveNewFile.BackColor = Color.FromArgb(0, 88, 124);
            SaveNewFile.Cursor = Cursors.Hand;
            SaveNewFile.Font = new Font("Calibri", 8.25F);
            SaveNewFile.ForeColor = Color.White;
            SaveNewFile.Location = new Point(282, 26);
            SaveNewFile.Name = "SaveNewFile";
            SaveNewFile.Size = new Size(85, 40);
            SaveNewFile.TabIndex = 7;
            SaveNewFile.Text = "Store";
            SaveNewFile.UseVisualStyleBackColor = false;
            SaveNewFile.Click += SaveNewFile_Click;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(SaveNewFile);
            Controls.Add(VersionComment);
            Controls.Add(lblVersionComment);
            Controls.Add(StorageName);
            Controls.Add(lblStorageName);
            Controls.Add(StorageFolderList);
            Controls.Add(lblStorageFolder);
            Controls.Add(lblNewFile);
            Font = new Font("Calibri", 8.25F);
            Name = "NewFile";
            Size = new Size(370, 108);
            Load += NewFile_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
