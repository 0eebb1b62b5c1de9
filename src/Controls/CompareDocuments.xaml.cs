/*
 * A Word add-in panel that compares the active document with a second .docx file and saves the
 * compare output to a PDF path. The two browse handlers only fill read-only text boxes, and
 * ExecuteCompare_Click reads both of them, so the user has to pick both files before running. On
 * run, the active document's bytes and the chosen file's bytes go into one DocumentCompareRequest.
 * The handler then waits synchronously on the gateway compare while the busy state is shown. A
 * successful result's file content is written to the PDF path; a failure shows the result's
 * message.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using Newtonsoft.Json;
using Image = System.Drawing.Image;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public class CompareDocuments : UserControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox gbOutputFile;
        private TextBox TargetFileName;
        private Button BrowseTargetFile;
        private Button ExecuteCompare;
        private GroupBox groupBox1;
        private TextBox SecondarySmartConFile;
        private Button BrowseSmartConFile;
        private Label lblCurrentFile;

        public CompareDocuments()
        {
            InitializeComponent();
        }

        private void BrowseTargetFile_Click(object sender, EventArgs e)
        {
            // The box is cleared before the dialog opens, so a cancelled dialog leaves no output
            // path and ExecuteCompare_Click will refuse to run.
            TargetFileName.Text = "";
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "PDF file|*.pdf";
                var dialogResult = saveFileDialog.ShowDialog();

                if (dialogResult == DialogResult.Cancel ||
                    string.IsNullOrEmpty(saveFileDialog.FileName))
                    return;

                TargetFileName.Text = saveFileDialog.FileName;
            }
        }

        private void BrowseSmartConFile_Click(object sender, EventArgs e)
        {
            // The dialog is not in a using block, so Dispose is called by hand on both the cancel
            // path and the success path.
            var openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "SmartCon files|*.docx";
            var dialogResult = openFileDialog.ShowDialog();

            // Unlike the output path, this box is not cleared first, so cancelling keeps the file
            // chosen earlier.
            if (dialogResult == DialogResult.Cancel ||
                string.IsNullOrEmpty(openFileDialog.FileName))
            {
                openFileDialog.Dispose();
                return;
            }

            var filename = openFileDialog.FileName;
            openFileDialog.Dispose();
            SecondarySmartConFile.Text = filename;
            // DoEvents handles pending window messages, so the new path is painted before the
            // handler returns.
            System.Windows.Forms.Application.DoEvents();
        }

        private void ExecuteCompare_Click(object sender, EventArgs e)
        {
            var document = Globals.ThisAddIn.Application.ActiveDocument;

            // The current document's bytes are fetched before the field checks, so this runs on
            // every click; null or empty bytes end the handler without any message.
            var readFileBytes = GlobalFunctions.SaveAndReadCurrentDocument(true);

            if (readFileBytes == null || readFileBytes.Length == 0) return;

            if (string.IsNullOrEmpty(SecondarySmartConFile.Text))
            {
                MessageBox.Show("Please select the SmartCon document you wish to compare with", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(TargetFileName.Text))
            {
                MessageBox.Show("Please specify where the result PDF file should be stored", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The active document always goes under the fixed name "Current document.docx", while
            // the second file keeps its own name without the directory.
            var secondarySmartConFile = new FileInfo(SecondarySmartConFile.Text);
            var documentCompareRequest = new DocumentCompareRequest
            {
                File1 = new ClientFile
                {
                    FileContent = readFileBytes,
                    FileName = "Current document.docx"
                },
                File2 = new ClientFile
                {
                    FileContent = System.IO.File.ReadAllBytes(secondarySmartConFile.FullName),
                    FileName = secondarySmartConFile.Name
                }
            };
            GlobalFunctions.SetBusyState(true);
            // .Result blocks the UI thread until the gateway task finishes, which is why the busy
            // state is switched on just before and off just after.
            var documentCompareResult = GatewayFunctions.CompareDocuments(documentCompareRequest).Result;
            GlobalFunctions.SetBusyState(false);
            if (documentCompareResult.Success)
            {
                // The compare has already succeeded here, so a write failure such as a locked or
                // protected path only asks the user to choose another filename.
                try
                {

                    File.WriteAllBytes(TargetFileName.Text, documentCompareResult.ResultDocument.FileContent);
                    System.Windows.Forms.MessageBox.Show("Compared PDF file created", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Compare was completed but an error occured while writing to result PDF file. Please select another filename", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Unable to compare files: " + documentCompareResult.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The label shows just the file name of the active document, taken from its full path.
        /// </summary>
        private void CompareDocuments_Load(object sender, EventArgs e)
        {
            var currentDocumentFileInfo = new FileInfo(Globals.ThisAddIn.Application.ActiveDocument.FullName);
            lblCurrentFile.Text = "Current document: " + currentDocumentFileInfo.Name;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both path boxes are ReadOnly, so their text can only come from the browse dialogs wired
        /// to the "..." buttons here.
        /// </summary>
        private void InitializeComponent()
        {
            gbOutputFile = new GroupBox();
            TargetFileName = new TextBox();
            BrowseTargetFile = new Button();
            ExecuteCompare = new Button();
            groupBox1 = new GroupBox();
            SecondarySmartConFile = new TextBox();
            BrowseSmartConFile = new Button();
            lblCurrentFile = new Label();
            gbOutputFile.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();

            gbOutputFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbOutputFile.Controls.Add(TargetFileName);
            gbOutputFile.Controls.Add(BrowseTargetFile);
            gbOutputFile.Location = new Point(12, 101);
            gbOutputFile.Name = "gbOutputFile";
            gbOutputFile.Size = new Size(308, 49);
            gbOutputFile.TabIndex = 63;
            gbOutputFile.TabStop = false;
            gbOutputFile.Text = "Output PDF file";

            TargetFileName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TargetFileName.Location = new Point(6, 20);
            TargetFileName.Name = "TargetFileName";
            TargetFileName.ReadOnly = true;
            TargetFileName.Size = new Size(268, 21);
            TargetFileName.TabIndex = 55;

            BrowseTargetFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BrowseTargetFile.Location = new Point(278, 19);
            BrowseTargetFile.Name = "BrowseTargetFile";
            BrowseTargetFile.Size = new Size(27, 23);
            BrowseTargetFile.TabIndex = 56;
            BrowseTargetFile.Text = "...";
            BrowseTargetFile.UseVisualStyleBackColor = true;
            BrowseTargetFile.Click += BrowseTargetFile_Click;

            ExecuteCompare.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ExecuteCompare.BackColor = Color.FromArgb(0, 88, 124);
            ExecuteCompare.Cursor = Cursors.Hand;
            ExecuteCompare.ForeColor = Color.White;
            ExecuteCompare.Location = new Point(12, 156);
            ExecuteCompare.Name = "ExecuteCompare";
            ExecuteCompare.Size = new Size(315, 40);
            ExecuteCompare.TabIndex = 62;
            ExecuteCompare.Text = "Run compare";
            ExecuteCompare.UseVisualStyleBackColor = false;
            ExecuteCompare.Click += ExecuteCompare_Click;

            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(SecondarySmartConFile);
            groupBox1.Controls.Add(BrowseSmartConFile);
            groupBox1.Location = new Point(12, 46);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(308, 49);
            groupBox1.TabIndex = 64;
            groupBox1.TabStop = false;
            groupBox1.Text = "Second SmartCon file";

            SecondarySmartConFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            SecondarySmartConFile.Location = new Point(6, 20);
            SecondarySmartConFile.Name = "SecondarySmartConFile";
            SecondarySmartConFile.ReadOnly = true;
            SecondarySmartConFile.Size = new Size(268, 21);
            SecondarySmartConFile.TabIndex = 55;

            BrowseSmartConFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BrowseSmartConFile.Location = new Point(278, 19);
            BrowseSmartConFile.Name = "BrowseSmartConFile";
            BrowseSmartConFile.Size = new Size(27, 23);
            BrowseSmartConFile.TabIndex = 56;
            BrowseSmartConFile.Text = "...";
            BrowseSmartConFile.UseVisualStyleBackColor = true;
            BrowseSmartConFile.Click += BrowseSmartConFile_Click;

            lblCurrentFile.AutoSize = true;
            lblCurrentFile.Location = new Point(15, 10);
            lblCurrentFile.Name = "lblCurrentFile";
            lblCurrentFile.Size = new Size(0, 13);
            lblCurrentFile.TabIndex = 65;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(lblCurrentFile);
            Controls.Add(groupBox1);
            Controls.Add(gbOutputFile);
            Controls.Add(ExecuteCompare);
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "CompareDocuments";
            Size = new Size(330, 308);
            Load += CompareDocuments_Load;
            gbOutputFile.ResumeLayout(false);
            gbOutputFile.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
