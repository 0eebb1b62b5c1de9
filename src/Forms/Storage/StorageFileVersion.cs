/*
 * A WinForms row control that displays one version of a customer storage file and offers open,
 * promote and delete actions for it. The host calls ShowVersion first, which stores the version
 * and its parent file in fields that every click handler reads. Open downloads the version content
 * through GatewayFunctions, writes it to disk and raises OpenFile. In the SaaS environment, Open
 * may also save that content as the current user's own version first. Promote and Delete raise
 * RefreshCurrentStorageFolder on success so the host can reload its listing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using ZALBEFEN.Addins.WindowsWordAddin.Properties;
// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace ZALBEFEN.Addins.WindowsWordAddin.Forms.Storage
{
    public class StorageFileVersion : UserControl
    {
        /// <summary>
        /// Set by ShowVersion. Its Id drives the download and the delete, and its UpdatedBy is
        /// compared with the current user's principal name.
        /// </summary>
        private CustomerStorageFileVersion _version;
        /// <summary>
        /// Parent file of the version. Its Versions list is searched for the user's own version,
        /// and its TemplateName and StorageName supply file names and the caption.
        /// </summary>
        private CustomerStorageFile _file;
        private IContainer components;
        private Button Open;
        private Button Delete;
        private Label lblVersionDetails;
        private Button Promote;
        private Label lblVersionComments;
        private ToolTip ttVersion;

        /// <summary>
        /// Carries the written path and the storage name. It is invoked without a null check, so a
        /// host that has not subscribed ends up in Open_Click's error branch.
        /// </summary>
        public event EventHandler<OpenFileArgs> OpenFile;
        public event EventHandler RefreshCurrentStorageFolder;
        public StorageFileVersion()
        {
            InitializeComponent();
        }

        public void ShowVersion(CustomerStorageFileVersion version, CustomerStorageFile file,
            bool contractSecurityGroupAssigned)
        {
            _version = version;
            _file = file;
            lblVersionDetails.Text = version.UpdatedWhen + " (UTC) by " + version.UpdatedBy;
            lblVersionComments.Text = "Comment: " + version.Comment;
            // Without group membership, opening and promoting are blocked, and Open's tooltip is
            // replaced with the reason. Delete depends only on administrator status.
            if (!contractSecurityGroupAssigned)
            {
                Open.Enabled = false;
                Promote.Enabled = false;
                ttVersion.SetToolTip(Open, "You are currently not a member of the contract security group that protected this contract");
            }

            Delete.Enabled = Globals.ThisAddIn.CurrentUserState.Identity.IsCompanyAdministrator;
        }

        private void Open_Click(object sender, EventArgs e)
        {
            try
            {
                var fileName = "";
                // In SaaS, no dialog is shown. The path is generated, and ownership of the version
                // decides which prompt appears, if any.
                if (Globals.ThisAddIn.EnvironmentIsSaas)
                {
                    //check if this is your personal version
                    if (_version.UpdatedBy != Globals.ThisAddIn.CurrentUserState.Identity.PrincipalName)
                    {
                        // There are three cases. If the version is the user's own, there is no
                        // prompt. If it belongs to someone else and the user also has a version,
                        // the overwrite warning appears. If the user has no version, the
                        // new-version prompt appears.
                        if (_file.Versions.Any(x =>
                                x.UpdatedBy == Globals.ThisAddIn.CurrentUserState.Identity.PrincipalName))
                        {
                            //this will overwrite your own version
                            if (MessageBox.Show("This version is not created by you but you have a personal version of the file. Opening it will overwrite your own version. Please confirm", "Confirm overwrite of version", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                            {
                                return;
                            }
                        }//if you create a new version based on this
                        else
                        {
                            if (MessageBox.Show("This version is not created by you and you do not have have a personal version of the file. Opening it will create your own version. Please confirm", "Confirm new version", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                            {
                                return;
                            }
                        }
                    }

                    // The folder sits under the Personal special folder and is named after the
                    // current time in file-time ticks of 100 ns. Repeated opens therefore write to
                    // separate folders.
                    var tempDirectory = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        DateTime.Now.ToFileTime().ToString());
                        
                    Directory.CreateDirectory(tempDirectory);
                    fileName = Path.Combine(tempDirectory, _file.TemplateName + ".docx");
                      
                }
                else
                {
                    // On-premises, the user picks the target path, prefilled with StorageName.
                    // Cancelling or clearing the name aborts before any download.
                    var saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = @"SmartCon Files|*.docx";
                    saveFileDialog.FileName = _file.StorageName;
                    if (saveFileDialog.ShowDialog() == DialogResult.Cancel ||
                        string.IsNullOrEmpty(saveFileDialog.FileName))
                    {
                        saveFileDialog.Dispose();
                        return;
                    }
                    fileName = saveFileDialog.FileName;
                    saveFileDialog.Dispose();
                }

                GlobalFunctions.SetBusyState(true);
                // Blocking on Result holds the UI thread until the gateway answers. A failed task
                // surfaces as an exception that lands in the catch below.
                var response = GatewayFunctions.GetFileVersionContent(_version.Id).Result;
                File.WriteAllBytes(fileName, response.File.FileContent);

                //if you create a new version based on this, as confirmed in the cloud setup
                if (Globals.ThisAddIn.EnvironmentIsSaas && _version.UpdatedBy != Globals.ThisAddIn.CurrentUserState.Identity.PrincipalName)
                {
                    // VersionId becomes the user's own version Id, or 0 when they have none. This
                    // matches the overwrite and new-version prompts shown earlier.
                    var userVersion = _file.Versions.FirstOrDefault(x =>
                        x.UpdatedBy == Globals.ThisAddIn.CurrentUserState.Identity.PrincipalName);
                    
                    // The content is saved first, and the saved version is then downloaded again.
                    // The local file is rewritten with the server's stored copy of the user's
                    // version rather than the other user's bytes.
                    var savedVersionContent = GatewayFunctions.GetFileVersionContent(
                        GatewayFunctions.SaveStorageFile(new CustomerStorageFileSaveRequest
                        {
                            VersionId = userVersion?.Id ?? 0,
                            Comment = "",
                            DeviceName = Environment.MachineName,
                            File = new ClientFile
                            {
                                FileName = response.File.FileName,
                                FileContent = response.File.FileContent
                            }
                        }).Result.VersionId).Result;
                    
                    File.WriteAllBytes(fileName, savedVersionContent.File.FileContent);
                }
                
                GlobalFunctions.SetBusyState(false);
                
                // Tag keeps the path of the most recently opened file.
                this.Tag = fileName;
                OpenFile.Invoke(this, new OpenFileArgs
                {
                    FileName = fileName,
                    FileCaption = _file.StorageName
                });
            }
            catch (Exception err)
            {
                // Any failure in download, write, save or event dispatch ends here with one
                // generic message. The busy state is reset because the earlier reset was skipped.
                MessageBox.Show(
                    "An error occured while trying to open your file. Please try again later",
                    "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(err.ToString());
                GlobalFunctions.SetBusyState(false);
            }
        }

        private void Promote_Click(object sender, EventArgs e)
        {
            using (var promoteForm = new StorageManagementPromoteVersion(_file, _version))
            {
                promoteForm.ShowDialog();
                // The promote form reports its outcome through Tag as a
                // CustomerStorageFileVersionPromoteResponse. A null Tag means no response was set.
                if (promoteForm.Tag != null && ((CustomerStorageFileVersionPromoteResponse) promoteForm.Tag).Success)
                {
                    RefreshCurrentStorageFolder.Invoke(this, new EventArgs());
                    MessageBox.Show("New storage file created based on version", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you wish to delete this version?",
                    "Please confirm", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // Only an exception counts as failure here. The refresh runs only after the delete
                // call returns.
                var response = GatewayFunctions.DeleteVersion(new BaseRequest
                {
                    Id = _version.Id
                }).Result;
                Cursor = Cursors.Default;
                RefreshCurrentStorageFolder.Invoke(this, new EventArgs());
            }
            catch (Exception err)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("An error occured while trying to delete your version. Please try again later",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(err.ToString());
            }
        }

        /// <summary>
        /// The components container owns the tooltip, so disposing it releases the tooltip with the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The three buttons are anchored to the right and the labels stretch, so
        /// a wider host grows the text area. AutoEllipsis truncates long details or comments.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Open = new Button();
            Delete = new Button();
            lblVersionDetails = new Label();
            Promote = new Button();
            lblVersionComments = new Label();
            ttVersion = new ToolTip(components);
            SuspendLayout();
            // 
            // Open
            // 
            Open.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Open.Cursor = Cursors.Hand;
            Open.ForeColor = Color.White;
            Open.Image = Resources.file__edit__16x16;
            Open.Location = new Point(216, 2);
            Open.Name = "Open";
            Open.Size = new Size(37, 29);
            Open.TabIndex = 68;
            ttVersion.SetToolTip(Open, "Open this version");
            Open.UseVisualStyleBackColor = false;
            Open.Click += Open_Click;
            // 
            // Delete
            // 
            Delete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Delete.Cursor = Cursors.Hand;
            Delete.Image = Resources.trash_16x16;
            Delete.Location = new Point(292, 3);
            Delete.Name = "Delete";
            Delete.Size = new Size(38, 28);
            Delete.TabIndex = 69;
            ttVersion.SetToolTip(Delete, "Delete version");
            Delete.UseVisualStyleBackColor = false;
            Delete.Click += Delete_Click;
            // 
            // lblVersionDetails
            // 
            lblVersionDetails.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionDetails.AutoEllipsis = true;
            lblVersionDetails.Location = new Point(3, 8);
            lblVersionDetails.Name = "lblVersionDetails";
            lblVersionDetails.Size = new Size(210, 19);
            lblVersionDetails.TabIndex = 71;
            lblVersionDetails.Text = "VersionDetails";
            // 
            // Promote
            // 
            Promote.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Promote.Cursor = Cursors.Hand;
            Promote.Image = Resources.save_16x16;
            Promote.Location = new Point(255, 2);
            Promote.Name = "Promote";
            Promote.Size = new Size(36, 29);
            Promote.TabIndex = 72;
            ttVersion.SetToolTip(Promote, "Save version as new file");
            Promote.UseVisualStyleBackColor = false;
            Promote.Click += Promote_Click;
            // 
            // lblVersionComments
            // 
            lblVersionComments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionComments.AutoEllipsis = true;
            lblVersionComments.Location = new Point(3, 32);
            lblVersionComments.Name = "lblVersionComments";
            lblVersionComments.Size = new Size(327, 21);
            lblVersionComments.TabIndex = 73;
            lblVersionComments.Text = "VersionComments";
            // 
            // StorageFileVersion
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(lblVersionComments);
            Controls.Add(Promote);
            Controls.Add(lblVersionDetails);
            Controls.Add(Delete);
            Controls.Add(Open);
            Name = "StorageFileVersion";
            Size = new Size(333, 56);
            ResumeLayout(false);
        }
    }
}
