/*
 * Row for one stored version of a document: ShowVersion fills the labels and keeps the version,
 * and the Open button replaces the active Word document with that version's content. The steps are
 * confirm, close the document, download the content by version id, overwrite the same file, then
 * reopen it; on failure the error is logged and the closed document is reopened.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage
{
    public class OtherVersion : UserControl
    {
        private CustomerStorageFileVersion _version;
        private IContainer components;
        private Button OpenVersion;
        private Label lblVersionStatistics;
        private Label lblVersionComments;
        private Label lblVersionUpdatedTime;
        public event EventHandler<RefreshDocumentVersionListArgs> RefreshVersions;

        public OtherVersion()
        {
            InitializeComponent();
        }

        public void ShowVersion(CustomerStorageFileVersion version)
        {
            _version = version;
            // The top bold label shows who made the version; the time below is shown as stored,
            // with a UTC suffix.
            lblVersionStatistics.Text = version.UpdatedBy;
            lblVersionUpdatedTime.Text = version.UpdatedWhen.ToString() + " (UTC)";
            lblVersionComments.Text = version.Comment;
        }

        private void OpenVersion_Click(object sender, EventArgs e)
        {
            if (
                MessageBox.Show(
                    "Are you sure you want to open this version? This will overwrite the content of your currently open document",
                    "Please confirm",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.No) return;

            // Set while the document is closed, so a failure reopens it as it was
            string closedDocument = null;

            try
            {
                GlobalFunctions.SetBusyState(true);

                // The path is read before closing, since the document object is not usable
                // afterwards; the cast to _Document picks the Close method over the Close event of
                // the same name.
                var fileInfo = new System.IO.FileInfo(Globals.ThisAddIn.Application.ActiveDocument.FullName);
                ((Microsoft.Office.Interop.Word._Document)Globals.ThisAddIn.Application.ActiveDocument).Close();
                closedDocument = fileInfo.FullName;

                var response = GatewayFunctions.GetFileVersionContent(_version.Id).Result;

                // The downloaded bytes overwrite the file at the original path, so the reopened
                // document shows this version under its old name.
                System.IO.File.WriteAllBytes(fileInfo.FullName, response.File.FileContent);
                
                // Cleared before Open so that, if Open fails, the catch does not try to open the
                // same path again.
                closedDocument = null;
                Globals.ThisAddIn.Application.Documents.Open(fileInfo.FullName);

                GlobalFunctions.SetBusyState(false);
            }
            catch (Exception exception)
            {
                MessageBox.Show(
                "An error occured while trying to open this file. Please try again later",
                "Error",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

                GlobalFunctions.WriteApplicationLog(exception.ToString());

                if (closedDocument != null)
                    Globals.ThisAddIn.Application.Documents.Open(closedDocument);

                GlobalFunctions.SetBusyState(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            OpenVersion = new Button();
            lblVersionStatistics = new Label();
            lblVersionComments = new Label();
            lblVersionUpdatedTime = new Label();
            SuspendLayout();

            OpenVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            OpenVersion.BackColor = Color.FromArgb(0, 88, 124);
            OpenVersion.Cursor = Cursors.Hand;
            OpenVersion.Font = new Font("Calibri", 8.25F);
            OpenVersion.ForeColor = Color.White;
            OpenVersion.Location = new Point(282, 14);
            OpenVersion.Name = "OpenVersion";
            OpenVersion.Size = new Size(85, 40);
            OpenVersion.TabIndex = 35;
            OpenVersion.Text = "Open";
            OpenVersion.UseVisualStyleBackColor = false;
            OpenVersion.Click += OpenVersion_Click;

            lblVersionStatistics.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionStatistics.AutoEllipsis = true;
            lblVersionStatistics.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblVersionStatistics.Location = new Point(3, 3);
            lblVersionStatistics.Name = "lblVersionStatistics";
            lblVersionStatistics.Size = new Size(273, 20);
            lblVersionStatistics.TabIndex = 36;
            lblVersionStatistics.Text = "Version Information";

            lblVersionComments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionComments.AutoEllipsis = true;
            lblVersionComments.Location = new Point(3, 50);
            lblVersionComments.Name = "lblVersionComments";
            lblVersionComments.Size = new Size(273, 20);
            lblVersionComments.TabIndex = 37;
            lblVersionComments.Text = "VersionComments";

            lblVersionUpdatedTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVersionUpdatedTime.AutoEllipsis = true;
            lblVersionUpdatedTime.Location = new Point(3, 26);
            lblVersionUpdatedTime.Name = "lblVersionUpdatedTime";
            lblVersionUpdatedTime.Size = new Size(273, 20);
            lblVersionUpdatedTime.TabIndex = 38;
            lblVersionUpdatedTime.Text = "VersionComments";

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(lblVersionUpdatedTime);
            Controls.Add(lblVersionComments);
            Controls.Add(lblVersionStatistics);
            Controls.Add(OpenVersion);
            Font = new Font("Calibri", 8.25F);
            Name = "OtherVersion";
            Size = new Size(370, 70);
            ResumeLayout(false);
        }
    }
}
