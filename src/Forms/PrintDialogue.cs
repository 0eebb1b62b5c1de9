/*
 * Sends the active Word document to a gateway service to be printed as a PDF. On load, a short
 * timer delays the work until the form is shown. The timer tick saves and reads the document,
 * starts a print request, keeps the returned storage identifier, and fills in the title,
 * recipients, print types and clause bookmarks. Picking a print type rebuilds the option controls
 * and the cost caption. Submitting collects every field, option, checked clause and an optional
 * size-capped PDF, sends them with the stored identifier, and closes the dialog only on success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Controls.PrintTypeOptions;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin.Forms
{
    public class PrintDialogue : Form
    {
        /// <summary>
        /// Set from the initialize result in Timer_Tick and sent as StorageItemId on submit. If
        /// initialization fails, the dialog closes before anything can be submitted.
        /// </summary>
        internal string StorageIdentifier = string.Empty;

        public PrintDialogue()
        {
            this.InitializeComponent();
        }
        private void PrintDialogue_Load(object sender, EventArgs e)
        {
            // The 200 ms timer lets Load return so the form can paint before the blocking document
            // read and gateway calls. The tick stops the timer first, so the work runs once.
            var t = new Timer { Interval = 200 };
            t.Tick += this.Timer_Tick;
            t.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            var document = Globals.ThisAddIn.Application.ActiveDocument;

            var data = GlobalFunctions.SaveAndReadCurrentDocument(false);
            // A null result means the document could not be read. A locally stored file gets a
            // fixed message; any other file gets the text of the
            // Addin.Document.CloudFileAccessError global setting.
            if (data == null)
            {
                var message = GlobalFunctions.IsCurrentDocumentStoredLocally()
                    ? "We were unable to read the content of your current document."
                    : Globals.ThisAddIn.CurrentApplicationState.GlobalSettings
                        .FirstOrDefault(x => x.Key == "Addin.Document.CloudFileAccessError").Value;
                GlobalFunctions.ShowGlobalMessage("Error while submitting your request", message, false);
                Close();
                return;
            }

            var maximumFileSize = GlobalFunctions.GetPrintingAdditionalDocumentMaxSize();
            // Appends the limit to the designer text that ends in "Max filesize is: ", so a limit
            // of 500 reads "... is: 500KB".
            lblAdditionalFile.Text += maximumFileSize + "KB";

            this.Cursor = Cursors.WaitCursor;
            // DoEvents lets the wait cursor appear before the UI thread blocks on the gateway call
            // below.
            Application.DoEvents();

            #region Populate data
            // Result blocks the UI thread until the gateway answers; the dialog is unresponsive
            // meanwhile.
            var initializeResult = GatewayFunctions.InitializePrintRequest(new ClientDocument
            {
                Data = data,
                FileName = Globals.ThisAddIn.Application.ActiveDocument.Name,
            }).Result;

            // An unsuccessful or failed initialization closes the dialog, since there is nothing to
            // submit.
            if (initializeResult?.Success != true)
            {
                GlobalFunctions.ShowGlobalMessage("Error while submitting your request", initializeResult?.Message, false);
                Close();
                return;
            }
            this.StorageIdentifier = initializeResult.StorageItemIdentifier;

            // In SaaS mode the title is the stored file name found by the document key, falling
            // back to the Word document name. If no document identifier exists, the title is left
            // empty.
            if (Globals.ThisAddIn.EnvironmentIsSaas)
            {
                var documentIdentifier = GlobalFunctions.GetDocumentIdentifier();
                if (!string.IsNullOrEmpty(documentIdentifier))
                {
                    var file = GatewayFunctions.GetFileFromDocumentKey(new StringObject
                    {
                        Identifier = documentIdentifier
                    }).Result;
                    if (file != null)
                        this.DocumentTitle.Text = file.StorageName;
                    else
                        this.DocumentTitle.Text = document.Name;
                }
            }
            else
            {
                this.DocumentTitle.Text = document.Name;
            }

            // A configured default print recipient takes precedence over the user's business
            // email.
            if (!string.IsNullOrEmpty(Globals.ThisAddIn.CurrentUserState.Identity.DefaultPrintRecipientMail))
                this.DocumentRecipients.Text = Globals.ThisAddIn.CurrentUserState.Identity.DefaultPrintRecipientMail;
            else
                this.DocumentRecipients.Text = Globals.ThisAddIn.CurrentUserState.Identity.BusinessEmail;

            foreach (var item in initializeResult.PrintTypes)
            {
                this.DocumentPrintType.Items.Add(item);
            }

            foreach (var item in initializeResult.ClauseReductionOptions.BookmarkList)
            {
                this.ClauseReductionList.Items.Add(item);
            }

            this.ExternalReference.Visible = false;
            this.ExternalReferenceLabel.Visible = false;

            // With no bookmarks to reduce, the list is disabled and greyed so it cannot be used.
            if (this.ClauseReductionList.Items.Count == 0)
            {
                this.ClauseReductionList.Enabled = false;
                this.ClauseReductionList.BackColor = Color.LightGray;
            }

            #endregion Populate data

            // Setting the index raises SelectedIndexChanged, which builds the option panel and the
            // submit caption for the first print type.
            this.DocumentPrintType.SelectedIndex = 0;
            this.DocumentTitle.Focus();
            this.Cursor = Cursors.Default;
            Application.DoEvents();
        }
        private void DocumentPrintType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ExternalReference.Visible = false;
            this.ExternalReferenceLabel.Visible = false;
            var selectedRequestOption = (ClientPrintRequestInitializePrintType)this.DocumentPrintType.SelectedItem;

            // The external-reference field is shown only for print type 20.
            this.ExternalReferenceLabel.Visible = selectedRequestOption.PrintType == 20;
            this.ExternalReference.Visible = selectedRequestOption.PrintType == 20;

            // Clear only detaches controls, so the old option controls are disposed first to
            // release them.
            foreach (var item in this.PrintOptionContainer.Controls.Cast<Control>().ToList())
            {
                item.Dispose();
            }
            this.PrintOptionContainer.Controls.Clear();
            Application.DoEvents();

            foreach (var item in selectedRequestOption.PrintOptions)
            {
                // Each option from the selected print type gets its own ChoiceSelection, sized to
                // the panel width and stacked top-down.
                var newOptionSelect = new ChoiceSelection { Width = this.PrintOptionContainer.Width };
                newOptionSelect.SetOption(item);
                this.PrintOptionContainer.Controls.Add(newOptionSelect);
            }
            Application.DoEvents();

            // Text in a hidden reference field is cleared so it is not sent as ExternalReference.
            if (!this.ExternalReference.Visible)
            {
                this.ExternalReference.Text = "";
            }

            if (selectedRequestOption.Cost > 0)
            {
                // decimal.Round with default rounding rounds halves to even: a cost of 12.5 shows
                // as 12 and 13.5 as 14.
                var value = decimal.Round(selectedRequestOption.Cost, 0);
                this.CreatePrintRequest.Text = string.Format("Submit (Document cost: EUR {0})", value);
            }
            else
            {
                this.CreatePrintRequest.Text = "Submit";
            }

        }
        private void CreatePrintRequest_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            var requestArgument = new ClientPrintRequest
            {
                Author = Environment.UserName,
                Creator = Environment.UserName,
                DocumentTitle = this.DocumentTitle.Text,
                ExternalReference = this.ExternalReference.Text,
                Keywords = this.DocumentKeywords.Text,
                PrintType = ((ClientPrintRequestInitializePrintType)this.DocumentPrintType.SelectedItem).PrintType,
                PdfSubject = "",
                Recipients = this.DocumentRecipients.Text,
                StorageItemId = this.StorageIdentifier,
            };

            requestArgument.RuntimeSettings = new ClientPrintRequestRuntimeSettings();
            requestArgument.RuntimeSettings.ReductedClauses = new System.Collections.Generic.List<string>();
            requestArgument.RuntimeSettings.Options = new System.Collections.Generic.List<ClientPrintRequestRuntimeSettingOption>();
            // Options are read back in panel order, one per control, from the controls built by
            // the print-type handler.
            foreach (Control item in this.PrintOptionContainer.Controls)
            {
                var newOptionSelect = item as ChoiceSelection;
                requestArgument.RuntimeSettings.Options.Add(newOptionSelect.GetOption());
            }

            if (this.ClauseReductionList.CheckedItems.Count > 0)
            {
                foreach (ClauseReductionBookmark item in this.ClauseReductionList.CheckedItems)
                {
                    // Only bookmark names are sent; unchecked clauses are left out.
                    requestArgument.RuntimeSettings.ReductedClauses.Add(item.BookmarkName);
                }
            }


            // An empty path means no attachment is added.
            if (!string.IsNullOrEmpty(this.AdditionalPdfFile.Text))
            {
                try
                {
                    // A read failure restores the cursor, shows the exception message and leaves
                    // the dialog open with nothing sent.
                    requestArgument.AdditionalPdfFileContent = File.ReadAllBytes(AdditionalPdfFile.Text);
                }
                catch (Exception exception)
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                requestArgument.AdditionalPdfFileName = new FileInfo(AdditionalPdfFile.Text).Name;

                var maximumFileSize = GlobalFunctions.GetPrintingAdditionalDocumentMaxSize();
                // The limit is in kilobytes: 500 becomes 512000 bytes, so a 512001-byte file is
                // rejected after it has been read.
                var maximumFileSizeInBytes = maximumFileSize * 1024;
                if (requestArgument.AdditionalPdfFileContent.Length > maximumFileSizeInBytes)
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(string.Format("File-size exceeds {0} KB", maximumFileSize), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            #region Wait for Call
            // Blocks the UI thread until the gateway returns the submit result.
            var result = GatewayFunctions.SubmitPrintRequest(requestArgument).Result;

            #endregion Wait for Call

            this.Cursor = Cursors.Default;
            // On failure the dialog stays open with all inputs intact, so the user can change them
            // and submit again.
            if (result.Success)
            {
                MessageBox.Show(result.Message, "Request was submitted OK", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
            else
            {
                MessageBox.Show(result.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        private void BrowseAdditionalFile_Click(object sender, EventArgs e)
        {
            // The path is cleared before the picker opens, so cancelling removes any previous
            // attachment.
            this.AdditionalPdfFile.Text = "";
            using (var browserWindow = new OpenFileDialog())
            {
                browserWindow.Filter = "PDF Files|*.pdf";
                if (browserWindow.ShowDialog() == DialogResult.Cancel || string.IsNullOrEmpty(browserWindow.FileName))
                    return;

                this.AdditionalPdfFile.Text = browserWindow.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when disposing is true and the container exists; the
            // base form then disposes its child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the layout: a left flow panel for the request fields and clause list, a right
        /// flow panel for print options, and the attachment picker below. In a flow panel, hidden
        /// controls take no space, so the clause group moves up while the external reference is
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.label10 = new System.Windows.Forms.Label();
            this.CreatePrintRequest = new System.Windows.Forms.Button();
            this.PrintOptionContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.DefaultContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.DocumentTitle = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.DocumentKeywords = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.DocumentRecipients = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.DocumentPrintType = new System.Windows.Forms.ComboBox();
            this.ExternalReferenceLabel = new System.Windows.Forms.Label();
            this.ExternalReference = new System.Windows.Forms.TextBox();
            this.ClauseReductionList = new System.Windows.Forms.CheckedListBox();
            this.lblAdditionalFile = new System.Windows.Forms.Label();
            this.BrowseAdditionalFile = new System.Windows.Forms.Button();
            this.AdditionalPdfFile = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.DefaultContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(99, -11);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 13);
            this.label10.TabIndex = 39;
            this.label10.Text = "Document title";
            // 
            // CreatePrintRequest
            // 
            this.CreatePrintRequest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.CreatePrintRequest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.CreatePrintRequest.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CreatePrintRequest.ForeColor = System.Drawing.Color.White;
            this.CreatePrintRequest.Location = new System.Drawing.Point(3, 492);
            this.CreatePrintRequest.Name = "CreatePrintRequest";
            this.CreatePrintRequest.Size = new System.Drawing.Size(812, 40);
            this.CreatePrintRequest.TabIndex = 48;
            this.CreatePrintRequest.Text = "Submit";
            this.CreatePrintRequest.UseVisualStyleBackColor = false;
            this.CreatePrintRequest.Click += new System.EventHandler(this.CreatePrintRequest_Click);
            // 
            // PrintOptionContainer
            // 
            this.PrintOptionContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PrintOptionContainer.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.PrintOptionContainer.Location = new System.Drawing.Point(409, 28);
            this.PrintOptionContainer.Name = "PrintOptionContainer";
            this.PrintOptionContainer.Size = new System.Drawing.Size(400, 395);
            this.PrintOptionContainer.TabIndex = 55;
            // 
            // DefaultContainer
            // 
            this.DefaultContainer.Controls.Add(this.label9);
            this.DefaultContainer.Controls.Add(this.DocumentTitle);
            this.DefaultContainer.Controls.Add(this.label8);
            this.DefaultContainer.Controls.Add(this.DocumentKeywords);
            this.DefaultContainer.Controls.Add(this.label1);
            this.DefaultContainer.Controls.Add(this.DocumentRecipients);
            this.DefaultContainer.Controls.Add(this.label7);
            this.DefaultContainer.Controls.Add(this.DocumentPrintType);
            this.DefaultContainer.Controls.Add(this.ExternalReferenceLabel);
            this.DefaultContainer.Controls.Add(this.ExternalReference);
            this.DefaultContainer.Controls.Add(this.groupBox1);
            this.DefaultContainer.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.DefaultContainer.Location = new System.Drawing.Point(3, 12);
            this.DefaultContainer.Name = "DefaultContainer";
            this.DefaultContainer.Size = new System.Drawing.Size(400, 474);
            this.DefaultContainer.TabIndex = 56;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 13);
            this.label9.TabIndex = 56;
            this.label9.Text = "Document title";
            // 
            // DocumentTitle
            // 
            this.DocumentTitle.Location = new System.Drawing.Point(3, 16);
            this.DocumentTitle.Name = "DocumentTitle";
            this.DocumentTitle.Size = new System.Drawing.Size(388, 21);
            this.DocumentTitle.TabIndex = 55;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(103, 13);
            this.label8.TabIndex = 58;
            this.label8.Text = "Document keywords";
            // 
            // DocumentKeywords
            // 
            this.DocumentKeywords.Location = new System.Drawing.Point(3, 56);
            this.DocumentKeywords.Name = "DocumentKeywords";
            this.DocumentKeywords.Size = new System.Drawing.Size(388, 21);
            this.DocumentKeywords.TabIndex = 57;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(241, 13);
            this.label1.TabIndex = 66;
            this.label1.Text = "Document recipient(s) (Seperate using semicolon)";
            // 
            // DocumentRecipients
            // 
            this.DocumentRecipients.Location = new System.Drawing.Point(3, 96);
            this.DocumentRecipients.Name = "DocumentRecipients";
            this.DocumentRecipients.Size = new System.Drawing.Size(388, 21);
            this.DocumentRecipients.TabIndex = 59;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 120);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 13);
            this.label7.TabIndex = 60;
            this.label7.Text = "Print-type";
            // 
            // DocumentPrintType
            // 
            this.DocumentPrintType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DocumentPrintType.FormattingEnabled = true;
            this.DocumentPrintType.Location = new System.Drawing.Point(3, 136);
            this.DocumentPrintType.Name = "DocumentPrintType";
            this.DocumentPrintType.Size = new System.Drawing.Size(388, 21);
            this.DocumentPrintType.TabIndex = 61;
            this.DocumentPrintType.SelectedIndexChanged += new System.EventHandler(this.DocumentPrintType_SelectedIndexChanged);
            // 
            // ExternalReferenceLabel
            // 
            this.ExternalReferenceLabel.AutoSize = true;
            this.ExternalReferenceLabel.Location = new System.Drawing.Point(3, 160);
            this.ExternalReferenceLabel.Name = "ExternalReferenceLabel";
            this.ExternalReferenceLabel.Size = new System.Drawing.Size(173, 13);
            this.ExternalReferenceLabel.TabIndex = 63;
            this.ExternalReferenceLabel.Text = "External reference (max. 250 chars)";
            this.ExternalReferenceLabel.Visible = false;
            // 
            // ExternalReference
            // 
            this.ExternalReference.Location = new System.Drawing.Point(3, 176);
            this.ExternalReference.MaxLength = 250;
            this.ExternalReference.Name = "ExternalReference";
            this.ExternalReference.Size = new System.Drawing.Size(388, 21);
            this.ExternalReference.TabIndex = 64;
            this.ExternalReference.Visible = false;
            // 
            // ClauseReductionList
            // 
            this.ClauseReductionList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ClauseReductionList.FormattingEnabled = true;
            this.ClauseReductionList.Location = new System.Drawing.Point(3, 17);
            this.ClauseReductionList.Name = "ClauseReductionList";
            this.ClauseReductionList.Size = new System.Drawing.Size(382, 188);
            this.ClauseReductionList.TabIndex = 65;
            // 
            // lblAdditionalFile
            // 
            this.lblAdditionalFile.Location = new System.Drawing.Point(409, 430);
            this.lblAdditionalFile.Name = "lblAdditionalFile";
            this.lblAdditionalFile.Size = new System.Drawing.Size(405, 30);
            this.lblAdditionalFile.TabIndex = 57;
            this.lblAdditionalFile.Text = "Optional: Append your own PDF-file at the end of the contract. Max filesize is: ";
            // 
            // BrowseAdditionalFile
            // 
            this.BrowseAdditionalFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BrowseAdditionalFile.Location = new System.Drawing.Point(779, 464);
            this.BrowseAdditionalFile.Name = "BrowseAdditionalFile";
            this.BrowseAdditionalFile.Size = new System.Drawing.Size(34, 23);
            this.BrowseAdditionalFile.TabIndex = 59;
            this.BrowseAdditionalFile.Text = "...";
            this.BrowseAdditionalFile.UseVisualStyleBackColor = true;
            this.BrowseAdditionalFile.Click += new System.EventHandler(this.BrowseAdditionalFile_Click);
            // 
            // AdditionalPdfFile
            // 
            this.AdditionalPdfFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.AdditionalPdfFile.Location = new System.Drawing.Point(409, 466);
            this.AdditionalPdfFile.Name = "AdditionalPdfFile";
            this.AdditionalPdfFile.ReadOnly = true;
            this.AdditionalPdfFile.Size = new System.Drawing.Size(365, 21);
            this.AdditionalPdfFile.TabIndex = 58;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(409, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 61;
            this.label3.Text = "Available options";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ClauseReductionList);
            this.groupBox1.Location = new System.Drawing.Point(3, 203);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(388, 208);
            this.groupBox1.TabIndex = 67;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reduce clauses (if available)";
            // 
            // PrintDialogue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(817, 539);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.BrowseAdditionalFile);
            this.Controls.Add(this.AdditionalPdfFile);
            this.Controls.Add(this.lblAdditionalFile);
            this.Controls.Add(this.DefaultContainer);
            this.Controls.Add(this.PrintOptionContainer);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.CreatePrintRequest);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintDialogue";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Send contract as PDF";
            this.Load += new System.EventHandler(this.PrintDialogue_Load);
            this.DefaultContainer.ResumeLayout(false);
            this.DefaultContainer.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Only Dispose reads this field; InitializeComponent never creates it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label10;
        private Button CreatePrintRequest;
        private FlowLayoutPanel PrintOptionContainer;
        private FlowLayoutPanel DefaultContainer;
        private Label label1;
        private TextBox DocumentTitle;
        private Label label9;
        private TextBox DocumentKeywords;
        private Label label8;
        private TextBox DocumentRecipients;
        private Label label7;
        /// <summary>
        /// Its items are the print types from the initialize result; the submit handler casts the
        /// selected item back to read PrintType.
        /// </summary>
        private ComboBox DocumentPrintType;
        private Label ExternalReferenceLabel;
        private TextBox ExternalReference;
        /// <summary>
        /// Filled with ClauseReductionBookmark items, which the submit handler casts back to read
        /// BookmarkName.
        /// </summary>
        private CheckedListBox ClauseReductionList;
        private Label lblAdditionalFile;
        private Button BrowseAdditionalFile;
        /// <summary>
        /// Read-only, so a path can only come from the browse dialog.
        /// </summary>
        private TextBox AdditionalPdfFile;
        private Label label3;
        private GroupBox groupBox1;
    }
}
