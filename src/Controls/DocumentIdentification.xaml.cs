/*
 * A panel with two identification checks whose outcome is written as text into a read-only box.
 * The current-document check relies on GlobalFunctions.VerifyDocumentContext and then counts the
 * document's content controls. The other-document check lets the user pick a .docx and reads it
 * into memory. It sends the bytes to the gateway's IdentifyDocument, waits on the result with
 * .Result, and turns the returned flags into one of four messages. A wait cursor plus DoEvents
 * makes the busy state visible while the UI thread is blocked.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public class DocumentIdentification : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Button IdentityCurrentDocument;
        private Button IdentityOtherDocument;
        private TextBox IdentityResult;

        public DocumentIdentification()
        {
            InitializeComponent();
        }

        private void IdentityCurrentDocument_Click(object sender, EventArgs e)
        {
            // There are three outcomes: a valid identifier with content controls, a valid
            // identifier without any, or not valid at all.
            if (GlobalFunctions.VerifyDocumentContext(false))
            {
                if (Globals.ThisAddIn.Application.ActiveDocument.ContentControls.Count > 0)
                    IdentityResult.Text = "Current document is a valid SmartCon document";
                else
                    IdentityResult.Text = "Current document contains a valid SmartCon identifier, but does NOT contain any content controls.";
            }
            else
                IdentityResult.Text = "Current document is not a valid SmartCon document";
        }

        private void IdentityOtherDocument_Click(object sender, EventArgs e)
        {
            // Clearing first means a cancelled dialog leaves no result from an earlier check.
            IdentityResult.Text = "";

            var openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "SmartCon files|*.docx";
            var dialogResult = openFileDialog.ShowDialog();

            if (dialogResult == DialogResult.Cancel ||
                string.IsNullOrEmpty(openFileDialog.FileName))
            {
                openFileDialog.Dispose();
                return;
            }

            var filename = openFileDialog.FileName;

            openFileDialog.Dispose();

            // DoEvents lets the wait cursor appear before the blocking file read and gateway call.
            Cursor = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            byte[] readFileBytes = null;
            try
            {
                readFileBytes = File.ReadAllBytes(filename);
            }
            catch (Exception)
            {
                Cursor = Cursors.Default;
                IdentityResult.Text = "Unable to read the selected file. Is it currently in use?";
                return;
            }

            // FileName carries the full path returned by the dialog, not just the file name.
            var result = GatewayFunctions.IdentifyDocument(new IdentifyDocumentModel { FileContent = readFileBytes, FileName = filename }).Result;

            Cursor = Cursors.Default;
            System.Windows.Forms.Application.DoEvents();

            // The flags are checked in nesting order: IsSmartContract, then OwnedByUsersCompany,
            // then AssignedToUser. The security-group name appears only when the document is owned
            // by the user's company.
            if (result.IsSmartContract)
            {
                if (result.OwnedByUsersCompany)
                {
                    if (result.AssignedToUser)
                        IdentityResult.Text = "The selected file is a valid SmartCon document owned by your company under security-group: " + result.ContractSecurityGroupName + ", and is currently assigned to you";
                    else
                        IdentityResult.Text = "The selected file is a valid SmartCon document owned by your company under security-group: " + result.ContractSecurityGroupName + ", but is not assigned to you";
                }
                else
                    IdentityResult.Text = "The selected file is a valid SmartCon document, but is not owned by your company";
            }
            else
                IdentityResult.Text = "The selected file is not a valid SmartCon document";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The result box is multiline, read-only and anchored on all sides, so it grows with the
        /// panel while the two buttons keep their height.
        /// </summary>
        private void InitializeComponent()
        {
            IdentityCurrentDocument = new Button();
            IdentityOtherDocument = new Button();
            IdentityResult = new TextBox();
            SuspendLayout();

            IdentityCurrentDocument.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            IdentityCurrentDocument.BackColor = Color.FromArgb(0, 88, 124);
            IdentityCurrentDocument.Cursor = Cursors.Hand;
            IdentityCurrentDocument.ForeColor = Color.White;
            IdentityCurrentDocument.Location = new Point(3, 3);
            IdentityCurrentDocument.Name = "IdentityCurrentDocument";
            IdentityCurrentDocument.Size = new Size(261, 40);
            IdentityCurrentDocument.TabIndex = 0;
            IdentityCurrentDocument.Text = "Identify Current Document";
            IdentityCurrentDocument.UseVisualStyleBackColor = false;
            IdentityCurrentDocument.Click += IdentityCurrentDocument_Click;

            IdentityOtherDocument.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            IdentityOtherDocument.BackColor = Color.FromArgb(0, 88, 124);
            IdentityOtherDocument.Cursor = Cursors.Hand;
            IdentityOtherDocument.ForeColor = Color.White;
            IdentityOtherDocument.Location = new Point(3, 49);
            IdentityOtherDocument.Name = "IdentityOtherDocument";
            IdentityOtherDocument.Size = new Size(261, 40);
            IdentityOtherDocument.TabIndex = 1;
            IdentityOtherDocument.Text = "Identify Other Document";
            IdentityOtherDocument.UseVisualStyleBackColor = false;
            IdentityOtherDocument.Click += IdentityOtherDocument_Click;

            IdentityResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            IdentityResult.Location = new Point(3, 97);
            IdentityResult.Multiline = true;
            IdentityResult.Name = "IdentityResult";
            IdentityResult.ReadOnly = true;
            IdentityResult.Size = new Size(261, 215);
            IdentityResult.TabIndex = 4;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(IdentityResult);
            Controls.Add(IdentityOtherDocument);
            Controls.Add(IdentityCurrentDocument);
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "DocumentIdentification";
            Size = new Size(267, 315);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
