/*
 * Panel for changing the author name on a document's revisions: the user types a name, either
 * ticks saving to the current document or picks a .docx output file, and the button passes both to
 * GlobalFunctions.SetRevisionsAuthorName.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Components;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.Revisions
{
    public class RevisionTakeover : UserControl
    {
        private IContainer components;
        private GroupBox gbOutputFile;
        private TextBox TargetFileName;
        private Button BrowseTargetFile;
        private Button SetRevisionsAuthorName;
        private Label label4;
        private CheckBox SaveToCurrentDocument;
        private CueTextBox RevisionsAuthorName;
        private HelpTag helpTag1;

        public RevisionTakeover()
        {
            InitializeComponent();
        }

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            // One-shot timer: 200 ms after load the tick handler empties the author box, so its
            // cue text can show.
            var timer = new Timer { Interval = 200 };
            timer.Tick += Timer_Tick;
            timer.Start();

            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Events

        /// <summary>
        /// Stops the timer before anything else so the clearing runs only once.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            RevisionsAuthorName.Text = "";
        }

        private void SetRevisionsAuthorName_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(RevisionsAuthorName.Text))
            {
                MessageBox.Show(
                    "Please enter name of the author",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // An output path is required only when not writing to the current document.
            if (!SaveToCurrentDocument.Checked && string.IsNullOrEmpty(TargetFileName.Text))
            {
                MessageBox.Show(
                    "Please enter name and path of output file",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // DoEvents lets the wait cursor paint before the call, which runs on the UI thread.
            Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            // When the checkbox is ticked an empty path is passed, and any previously browsed path
            // is ignored.
            var outputFile = SaveToCurrentDocument.Checked ? "" : TargetFileName.Text;

            GlobalFunctions.SetRevisionsAuthorName(RevisionsAuthorName.Text, outputFile);

            Cursor = Cursors.Default;
            Application.DoEvents();
        }

        private void SaveToCurrentDocument_CheckedChanged(object sender, EventArgs e)
        {
            // Hiding the output group when saving in place matches the validation above, which
            // skips the path check in that case.
            gbOutputFile.Visible = !SaveToCurrentDocument.Checked;
        }

        private void BrowseTargetFile_Click(object sender, EventArgs e)
        {
            using (var saveFileDialog = new SaveFileDialog { Filter = @"Word document|*.docx" })
            {
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel) return;
                if (string.IsNullOrEmpty(saveFileDialog.FileName)) return;

                // TargetFileName is read-only, so this dialog is the only way the path gets set.
                TargetFileName.Text = saveFileDialog.FileName;
            }
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            gbOutputFile = new GroupBox();
            TargetFileName = new TextBox();
            BrowseTargetFile = new Button();
            SetRevisionsAuthorName = new Button();
            label4 = new Label();
            SaveToCurrentDocument = new CheckBox();
            RevisionsAuthorName = new CueTextBox();
            helpTag1 = new HelpTag();
            gbOutputFile.SuspendLayout();
            SuspendLayout();

            gbOutputFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbOutputFile.Controls.Add(TargetFileName);
            gbOutputFile.Controls.Add(BrowseTargetFile);
            gbOutputFile.Location = new Point(6, 81);
            gbOutputFile.Name = "gbOutputFile";
            gbOutputFile.Size = new Size(321, 49);
            gbOutputFile.TabIndex = 62;
            gbOutputFile.TabStop = false;
            gbOutputFile.Text = "Output file";

            TargetFileName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TargetFileName.Location = new Point(6, 20);
            TargetFileName.Name = "TargetFileName";
            TargetFileName.ReadOnly = true;
            TargetFileName.Size = new Size(281, 21);
            TargetFileName.TabIndex = 55;

            BrowseTargetFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BrowseTargetFile.Location = new Point(291, 19);
            BrowseTargetFile.Name = "BrowseTargetFile";
            BrowseTargetFile.Size = new Size(27, 23);
            BrowseTargetFile.TabIndex = 56;
            BrowseTargetFile.Text = "...";
            BrowseTargetFile.UseVisualStyleBackColor = true;
            BrowseTargetFile.Click += BrowseTargetFile_Click;

            SetRevisionsAuthorName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            SetRevisionsAuthorName.BackColor = Color.FromArgb(0, 88, 124);
            SetRevisionsAuthorName.Cursor = Cursors.Hand;
            SetRevisionsAuthorName.ForeColor = Color.White;
            SetRevisionsAuthorName.Location = new Point(6, 136);
            SetRevisionsAuthorName.Name = "SetRevisionsAuthorName";
            SetRevisionsAuthorName.Size = new Size(321, 40);
            SetRevisionsAuthorName.TabIndex = 63;
            SetRevisionsAuthorName.Text = "Change authors";
            SetRevisionsAuthorName.UseVisualStyleBackColor = false;
            SetRevisionsAuthorName.Click += SetRevisionsAuthorName_Click;

            label4.AutoSize = true;
            label4.Location = new Point(3, 14);
            label4.Name = "label4";
            label4.Size = new Size(85, 13);
            label4.TabIndex = 65;
            label4.Text = "Set author name";

            SaveToCurrentDocument.AutoSize = true;
            SaveToCurrentDocument.Location = new Point(6, 57);
            SaveToCurrentDocument.Name = "SaveToCurrentDocument";
            SaveToCurrentDocument.Size = new Size(147, 17);
            SaveToCurrentDocument.TabIndex = 66;
            SaveToCurrentDocument.Text = "Save to current document";
            SaveToCurrentDocument.UseVisualStyleBackColor = true;
            SaveToCurrentDocument.CheckedChanged += SaveToCurrentDocument_CheckedChanged;

            RevisionsAuthorName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            RevisionsAuthorName.CueText = "Please enter displayname of author for revisions in this document";
            RevisionsAuthorName.Location = new Point(6, 30);
            RevisionsAuthorName.Name = "RevisionsAuthorName";
            RevisionsAuthorName.Size = new Size(318, 21);
            RevisionsAuthorName.TabIndex = 67;

            helpTag1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            helpTag1.Location = new Point(301, 3);
            helpTag1.Name = "helpTag1";
            helpTag1.Size = new Size(27, 26);
            helpTag1.TabIndex = 68;
            helpTag1.Tag = "Addin.Help.Html.SetDocumentAuthorName";

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(RevisionsAuthorName);
            Controls.Add(SaveToCurrentDocument);
            Controls.Add(label4);
            Controls.Add(SetRevisionsAuthorName);
            Controls.Add(gbOutputFile);
            Controls.Add(helpTag1);
            Font = new Font("Calibri", 8.25F);
            Name = "RevisionTakeover";
            Size = new Size(330, 308);
            gbOutputFile.ResumeLayout(false);
            gbOutputFile.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
