/*
 * Shows the storage state of the active Word document and rebuilds a list of version entries for
 * it. On load a one-shot timer fetches the user's storage folders into shared user state and the
 * file linked to the document, then RefreshStorageOverview fills the list with new-file,
 * new-version, own-version, other-version or permission-message controls. Each child raises
 * RefreshVersions, which Ctl_RefreshVersions handles by fetching the file again and rebuilding the
 * list. The Browse / Admin button opens a management dialog, refreshes afterwards and may open a
 * chosen storage file in Word. Gateway calls are awaited with .Result, so each fetch holds the UI
 * thread until it completes.
 */
using ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    /// <summary>
    /// View and manage the files in the cloud storage
    /// </summary>
    public class DocumentStorage : UserControl
    {
        public event EventHandler<RefreshDocumentVersionListArgs> RefreshVersions;

        private System.ComponentModel.IContainer components;
        private Button StorageManagement;
        private Label label1;
        private Label label4;
        private Panel pnValidDocument;
        private Label lblStorageFolder;
        private Label lblStorageStatus;
        private Label lblStorageName;
        private FlowLayoutPanel StorageDetailContainer;

        public DocumentStorage()
        {
            InitializeComponent();
        }

        private void DocumentStorage_Load(object sender, EventArgs e)
        {
            // Running the fetch from a timer lets Load return so the control can appear before the
            // blocking gateway calls start.
            Timer t = new Timer();
            t.Tick += Timer_Tick;
            t.Interval = 100; // initiates an instant fake debounce
            t.Start();
        }

        /// <summary>
        /// Stopping the sender first makes the timer fire only once.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();

            this.Cursor = Cursors.WaitCursor;
            StorageDetailContainer.Controls.Clear();
            // The panel stays hidden when no document is open or the document has no identifier,
            // leaving only the button and title visible.
            pnValidDocument.Visible = false;
            // The folder list must be loaded before RefreshStorageOverview, which checks the
            // file's folder against it to decide whether versions are shown.
            Globals.ThisAddIn.CurrentUserState.StorageFolders = GatewayFunctions.GetFolderList().Result;
            this.Cursor = Cursors.Default;
            if (Globals.ThisAddIn.Application.Documents.Count > 0)
            {
                string documentKey = GlobalFunctions.GetDocumentIdentifier();
                if (string.IsNullOrEmpty(documentKey)) return;

                var file = GatewayFunctions.GetFileFromDocumentKey(new StringObject()
                {
                    Identifier = documentKey
                }).Result;


                // A null file is shown by RefreshStorageOverview as a document not yet stored.
                pnValidDocument.Visible = true;
                RefreshStorageOverview(file, 0);
            }
        }


        private void StorageManagement_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog after its Tag has been read below.
            using (StorageManagement sm = new StorageManagement())
            {
                sm.ShowDialog();

                //Refresh can happen for all modes, even if no tag is returned
                //Refresh during Save As, or file is loaded
                if (pnValidDocument.Visible)
                {
                    // The refresh runs only when the load found a document identifier, since the
                    // panel is made visible only in that case.
                    GlobalFunctions.WriteApplicationLog("Storage folderlist and panel refresh begin");
                    Globals.ThisAddIn.CurrentUserState.StorageFolders = GatewayFunctions.GetFolderList().Result;
                    Ctl_RefreshVersions(this, new RefreshDocumentVersionListArgs()
                    {
                        SelectedVersionId = 0 // Do NOT fetch any items here, the caller has no parameters to supply
                    });
                    GlobalFunctions.WriteApplicationLog("Storage folderlist and panel refresh end");
                }

                //Only when tag is returned a file needs to be opened
                //Refresh during Open file
                if (sm.Tag != null)
                {
                    // The dialog's Tag must be an OpenFileArgs here; any other type makes the cast
                    // throw.
                    OpenFileArgs storageFile = (OpenFileArgs)sm.Tag;
                    string filepath = storageFile.FileName;
                    GlobalFunctions.WriteApplicationLog("Storage file requested for opening: " + filepath);


                    // In SaaS mode every open document is closed first, and a false result from
                    // CloseAllDocuments stops the new file from opening.
                    if (Globals.ThisAddIn.EnvironmentIsSaas && !GlobalFunctions.CloseAllDocuments())
                    {
                        // Unsaved changes, cancel opening a new storage file - during streamlined process
                        return;
                    }


                    Globals.ThisAddIn.Application.Documents.Open(filepath);
                    // Always set the caption so it's clear there is a different supporting/storage file available
                    Globals.ThisAddIn.Application.Caption = storageFile.FileCaption;
                }
            }
        }

        /// <summary>
        /// Reads the document identifier again on each call, so a document stored since the last
        /// refresh is matched to its new storage file.
        /// </summary>
        private void Ctl_RefreshVersions(object sender, RefreshDocumentVersionListArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            string documentKey = GlobalFunctions.GetDocumentIdentifier();
            var file = GatewayFunctions.GetFileFromDocumentKey(new StringObject()
            {
                Identifier = documentKey
            }).Result;
            RefreshStorageOverview(file, e.SelectedVersionId);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the list from scratch each time, so handlers on earlier child controls are
        /// dropped with those controls.
        /// </summary>
        private void RefreshStorageOverview(CustomerStorageFile file, long selectedVersionId)
        {
            StorageDetailContainer.Controls.Clear();
            // A null file or null version list counts as empty and takes the new-file branch.
            var versions = file?.Versions ?? new System.Collections.Generic.List<CustomerStorageFileVersion>();

            if (versions.Count == 0)
            {
                // No file and versions yet - NEW file container
                NewFile nf = new NewFile()
                {
                    Width = StorageDetailContainer.Width - 2
                };
                StorageDetailContainer.Controls.Add(nf);
                nf.RefreshVersions += Ctl_RefreshVersions;

                // File is not stored in the company DMS
                lblStorageStatus.Text = "Storage status: Not stored";
                lblStorageFolder.Text = "";
                lblStorageName.Text = "";
                lblStorageStatus.ForeColor = Color.DarkBlue;
            }
            else
            {
                // File and versions yet - MY OWN version and NEW version container

                // File is already stored in the company DMS
                lblStorageStatus.Text = "Storage status: Stored";
                lblStorageFolder.Text = $"Storage folder: {file.FolderName}";
                lblStorageName.Text = $"Storage name: {file.StorageName}";
                lblStorageStatus.ForeColor = Color.DarkBlue;

                // Revision identifier held in the open document, compared below to mark which of
                // the user's versions is the one being edited.
                string trackingIdHere = GlobalFunctions.GetStorageRevisionIdentifier();

                // Only show versions for folders accessible for the current user, no 'no storage rights' message needed since it can not be given
                if (Globals.ThisAddIn.CurrentUserState.StorageFolders.Any(x => x.Id == file.FolderId))
                {
                    // Sort: newest versions first
                    versions = versions.OrderByDescending(x => x.UpdatedWhen).ToList();

                    // First new version of user
                    if (!versions.Any(x => x.UpdatedBy == Globals.ThisAddIn.CurrentUserState.Identity.PrincipalName))
                    {
                        MyNewVersion mnv = new MyNewVersion();
                        StorageDetailContainer.Controls.Add(mnv);
                        mnv.BackColor = Globals.ThisAddIn.ColorNewVersion;
                        mnv.RefreshVersions += Ctl_RefreshVersions;
                    }
                    // Then show all versions
                    foreach (CustomerStorageFileVersion version in versions)
                    {
                        if (version.UpdatedBy == Globals.ThisAddIn.CurrentUserState.Identity.PrincipalName)
                        {
                            // Own version - in UI highlight color if version id matches latest version provided
                            MyExistingVersion mev = new MyExistingVersion();
                            StorageDetailContainer.Controls.Add(mev);
                            mev.ShowVersion(version, file?.StorageName ?? "");
                            // Own versions whose tracking identifier equals the document's get the
                            // tracked colour; all other own versions get the not-tracked colour.
                            if (version.StorageTrackingIdentifier == trackingIdHere)
                            {
                                mev.BackColor = Globals.ThisAddIn.ColorOwnVersionTracked;
                            }
                            else
                            {
                                mev.BackColor = Globals.ThisAddIn.ColorOwnVersionNotTracked;
                            }
                            mev.RefreshVersions += Ctl_RefreshVersions;
                        }
                        else if (!Globals.ThisAddIn.EnvironmentIsSaas)
                        {
                            // Versions of other users are only available in on-premise, since they have their own personal storage locations in cloud (remote)
                            OtherVersion ov = new OtherVersion();
                            StorageDetailContainer.Controls.Add(ov);
                            ov.BackColor = Globals.ThisAddIn.ColorOthersVersion;
                            ov.ShowVersion(version);
                            ov.RefreshVersions += Ctl_RefreshVersions;
                        }
                    }
                }
                else
                {
                    // User does not have access to this folder, can only see the file is there, but not the versions
                    StorageInformationMessage sinfo = new StorageInformationMessage();
                    StorageDetailContainer.Controls.Add(sinfo);
                    sinfo.SetMessage("You do not have permissions to the folder of this storage item");
                }
            }

            // Widths are applied after all children are added, so this overrides the width given
            // to NewFile when it was created.
            foreach (var ctl in StorageDetailContainer.Controls)
            {
                ((Control)ctl).Width = StorageDetailContainer.Width - 5;
            }
        }

        private void StorageDetailContainer_SizeChanged(object sender, EventArgs e)
        {
            // Keeps every child 5 px narrower than the container when it is resized.
            foreach (var ctl in StorageDetailContainer.Controls)
            {
                ((UserControl)ctl).Width = StorageDetailContainer.Width - 5;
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

        /// <summary>
        /// The detail container flows top-down without wrapping and scrolls, so version entries
        /// stack in one column; the panel holding it starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.StorageManagement = new Button();
            this.label1 = new Label();
            this.label4 = new Label();
            this.pnValidDocument = new Panel();
            this.StorageDetailContainer = new FlowLayoutPanel();
            this.lblStorageName = new Label();
            this.lblStorageFolder = new Label();
            this.lblStorageStatus = new Label();
            this.pnValidDocument.SuspendLayout();
            this.SuspendLayout();
            // 
            // StorageManagement
            // 
            this.StorageManagement.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.StorageManagement.BackColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.StorageManagement.Cursor = Cursors.Hand;
            this.StorageManagement.ForeColor = Color.White;
            this.StorageManagement.Location = new Point(271, 3);
            this.StorageManagement.Name = "StorageManagement";
            this.StorageManagement.Size = new Size(113, 40);
            this.StorageManagement.TabIndex = 19;
            this.StorageManagement.Text = "Browse / Admin";
            this.StorageManagement.UseVisualStyleBackColor = false;
            this.StorageManagement.Click += new EventHandler(this.StorageManagement_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(4, 11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(91, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "SmartCon Storage";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, -16);
            this.label4.Name = "label4";
            this.label4.Size = new Size(178, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Select existing version or create new";
            // 
            // pnValidDocument
            // 
            this.pnValidDocument.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pnValidDocument.Controls.Add(this.StorageDetailContainer);
            this.pnValidDocument.Controls.Add(this.lblStorageName);
            this.pnValidDocument.Controls.Add(this.lblStorageFolder);
            this.pnValidDocument.Controls.Add(this.lblStorageStatus);
            this.pnValidDocument.Controls.Add(this.label4);
            this.pnValidDocument.Location = new Point(3, 44);
            this.pnValidDocument.Name = "pnValidDocument";
            this.pnValidDocument.Size = new Size(381, 361);
            this.pnValidDocument.TabIndex = 27;
            this.pnValidDocument.Visible = false;
            // 
            // StorageDetailContainer
            // 
            this.StorageDetailContainer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.StorageDetailContainer.AutoScroll = true;
            this.StorageDetailContainer.BorderStyle = BorderStyle.Fixed3D;
            this.StorageDetailContainer.FlowDirection = FlowDirection.TopDown;
            this.StorageDetailContainer.Location = new Point(4, 73);
            this.StorageDetailContainer.Name = "StorageDetailContainer";
            this.StorageDetailContainer.Size = new Size(374, 285);
            this.StorageDetailContainer.TabIndex = 34;
            this.StorageDetailContainer.WrapContents = false;
            this.StorageDetailContainer.SizeChanged += new EventHandler(this.StorageDetailContainer_SizeChanged);
            // 
            // lblStorageName
            // 
            this.lblStorageName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblStorageName.AutoEllipsis = true;
            this.lblStorageName.Location = new Point(5, 49);
            this.lblStorageName.Name = "lblStorageName";
            this.lblStorageName.Size = new Size(361, 18);
            this.lblStorageName.TabIndex = 32;
            this.lblStorageName.Text = "lblStorageName";
            // 
            // lblStorageFolder
            // 
            this.lblStorageFolder.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblStorageFolder.AutoEllipsis = true;
            this.lblStorageFolder.Location = new Point(5, 28);
            this.lblStorageFolder.Name = "lblStorageFolder";
            this.lblStorageFolder.Size = new Size(361, 18);
            this.lblStorageFolder.TabIndex = 30;
            this.lblStorageFolder.Text = "lblStorageFolder";
            // 
            // lblStorageStatus
            // 
            this.lblStorageStatus.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblStorageStatus.AutoEllipsis = true;
            this.lblStorageStatus.Location = new Point(5, 7);
            this.lblStorageStatus.Name = "lblStorageStatus";
            this.lblStorageStatus.Size = new Size(361, 18);
            this.lblStorageStatus.TabIndex = 28;
            this.lblStorageStatus.Text = "lblStorageStatus";
            // 
            // DocumentStorage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.StorageManagement);
            this.Controls.Add(this.pnValidDocument);
            this.Controls.Add(this.label1);
            this.Font = new Font("Calibri", 8.25F);
            this.Name = "DocumentStorage";
            this.Size = new Size(387, 408);
            this.Load += new EventHandler(this.DocumentStorage_Load);
            this.pnValidDocument.ResumeLayout(false);
            this.pnValidDocument.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
