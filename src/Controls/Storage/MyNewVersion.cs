/*
 * Stores the open document as the user's own new version of the stored file it belongs to, with
 * the comment typed in the box. A click sends a save request through GlobalFunctions. On success
 * it makes the returned version the tracked one and raises RefreshVersions with its Id, so the
 * owner can rebuild its list and select that version.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Events;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage
{
    /// <summary>
    /// Row shown while the user has no version of a stored file: stores the current document as
    /// the user's own new version and tracks it.
    /// </summary>
    public class MyNewVersion : UserControl
    {
        private IContainer components;
        private Label lblNewVersion;
        private Label lblVersionComment;
        private TextBox VersionComment;
        private Button SaveNewVersion;
        /// <summary>
        /// Raised only after a successful save, carrying the new version's Id.
        /// </summary>
        public event EventHandler<RefreshDocumentVersionListArgs> RefreshVersions;

        public MyNewVersion()
        {
            InitializeComponent();
        }

        private void SaveNewVersion_Click(object sender, EventArgs e)
        {
            try
            {
                // Version 0 asks for a new version; the stored file is found from the document's
                // identifier in the content.
                var response = GlobalFunctions.SaveCurrentDocumentToStorage(new CustomerStorageFileSaveRequest
                {
                    VersionId = 0,
                    Comment = VersionComment.Text
                });

                // A null response ends the click without a message or a refresh.
                if (response == null)
                    return;

                if (!response.Success)
                {
                    MessageBox.Show("Unable to store your version: " + response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The new version's identifier replaces whichever identifier was tracked before.
                GlobalFunctions.SetStorageRevisionIdentifier(response.StorageTrackingIdentifier);

                RefreshVersions?.Invoke(this, new RefreshDocumentVersionListArgs
                {
                    SelectedVersionId = response.VersionId
                });
            }
            catch (Exception exception)
            {
                // The exception is logged in full, but the user sees only a generic message.
                MessageBox.Show("An error occured while trying to store your version. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(exception.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The comment box stretches with the row, while the button stays anchored to its right
        /// edge.
        /// </summary>
        private void InitializeComponent()
        {
            lblNewVersion = new Label();
            lblVersionComment = new Label();
            VersionComment = new TextBox();
            SaveNewVersion = new Button();
            SuspendLayout();

            lblNewVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblNewVersion.AutoEllipsis = true;
            lblNewVersion.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblNewVersion.Location = new Point(3, 3);
            lblNewVersion.Name = "lblNewVersion";
            lblNewVersion.Size = new Size(273, 20);
            lblNewVersion.TabIndex = 0;
            lblNewVersion.Text = "Store this document as my own version";

            lblVersionComment.AutoSize = true;
            lblVersionComment.Location = new Point(3, 29);
            lblVersionComment.Name = "lblVersionComment";
            lblVersionComment.Size = new Size(51, 13);
            lblVersionComment.TabIndex = 1;
            lblVersionComment.Text = "Comment";

            VersionComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            VersionComment.Location = new Point(60, 26);
            VersionComment.Name = "VersionComment";
            VersionComment.Size = new Size(216, 21);
            VersionComment.TabIndex = 2;

            SaveNewVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SaveNewVersion.BackColor = Color.FromArgb(0, 88, 124);
            SaveNewVersion.Cursor = Cursors.Hand;
            SaveNewVersion.Font = new Font("Calibri", 8.25F);
            SaveNewVersion.ForeColor = Color.White;
            SaveNewVersion.Location = new Point(282, 14);
            SaveNewVersion.Name = "SaveNewVersion";
            SaveNewVersion.Size = new Size(85, 40);
            SaveNewVersion.TabIndex = 3;
            SaveNewVersion.Text = "Store as my version";
            SaveNewVersion.UseVisualStyleBackColor = false;
            SaveNewVersion.Click += SaveNewVersion_Click;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(SaveNewVersion);
            Controls.Add(VersionComment);
            Controls.Add(lblVersionComment);
            Controls.Add(lblNewVersion);
            Font = new Font("Calibri", 8.25F);
            Name = "MyNewVersion";
            Size = new Size(370, 70);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
