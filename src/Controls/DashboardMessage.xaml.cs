/*
 * Shows dashboard HTML in an embedded WebBrowser. When a document state exists,
 * SetDashboardMessage checks the active document first. With no content controls, it shows a
 * warning taken from a global setting instead of the HTML. Otherwise it puts a red list of every
 * restriction whose Allow flag is false in front of the HTML. After each page loads, every anchor
 * gets a click handler that opens the href outside the control.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public class DashboardMessage : UserControl
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser DashboardMessageDetails;

        public DashboardMessage()
        {
            InitializeComponent();
        }

        public void SetDashboardMessage(string html = "<p>Hello world</p>")
        {
            // With no document state, the checks are skipped and the HTML is shown as given.
            if (Globals.ThisAddIn.CurrentDocumentState != null && IfMissing())
                return;

            DashboardMessageDetails.DocumentText = html;


            bool IfMissing()
            {
                if ( Globals.ThisAddIn.Application.ActiveDocument.ContentControls.Count == 0)
                {
                    // The warning text is the value stored under this key in the application's
                    // global settings.
                    var message = Globals.ThisAddIn.CurrentApplicationState.GlobalSettings
                        .FirstOrDefault(x => x.Key == "Addin.Document.MissingContentControlWarning").Value;
                    DashboardMessageDetails.DocumentText = message;
                    return true;
                }
                else
                {
                    var docState = Globals.ThisAddIn.CurrentDocumentState;
                    // The list is added only if at least one flag is false. For example, if only
                    // AllowCompare and AllowPrintFinal are false, the page becomes a red heading
                    // and a two-item list, followed by the original HTML.
                    if (!docState.AllowAuthorChange
                    || !docState.AllowCompare
                    || !docState.AllowPrintFinal
                    || !docState.AllowPrintWorkingCopy
                    || !docState.AllowReverseChanges
                    || !docState.AllowRiderClauseInsertion)
                    {
                        var restrictionHtml = @"<p style=""color:red"">Restrictions in place on current document</p>";
                        restrictionHtml += @"<ul style=""color:red"">";
                        if (!docState.AllowAuthorChange)
                            restrictionHtml += "<li>Author change not allowed</li>";
                        if (!docState.AllowCompare)
                            restrictionHtml += "<li>Compare change not allowed</li>";
                        if (!docState.AllowPrintFinal)
                            restrictionHtml += "<li>Final print not allowed</li>";
                        if (!docState.AllowPrintWorkingCopy)
                            restrictionHtml += "<li>Working copy print not allowed</li>";
                        if (!docState.AllowReverseChanges)
                            restrictionHtml += "<li>Reverse changes not allowed</li>";
                        if (!docState.AllowRiderClauseInsertion)
                            restrictionHtml += "<li>Rider clause insertion not allowed</li>";
                        restrictionHtml += "</ul>";

                        html = restrictionHtml + html;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// This runs after each DocumentText assignment finishes loading, so the anchors of every
        /// new page get their handlers.
        /// </summary>
        private void DashboardMessageDetails_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Find all ANCHOR elements within our document
            foreach (HtmlElement link in DashboardMessageDetails.Document.GetElementsByTagName("a"))
            {
                link.Click += delegate (object s, HtmlElementEventArgs args)
                {
                    // Open the link within the default browser, and not in the dashboard itself
                    args.ReturnValue = false;
                    System.Diagnostics.Process.Start(link.GetAttribute("href"));
                    return;
                };
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DashboardMessageDetails = new WebBrowser();
            SuspendLayout();

            DashboardMessageDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DashboardMessageDetails.Location = new Point(0, 0);
            DashboardMessageDetails.MinimumSize = new Size(20, 20);
            DashboardMessageDetails.Name = "DashboardMessageDetails";
            DashboardMessageDetails.Size = new Size(303, 150);
            DashboardMessageDetails.TabIndex = 0;
            DashboardMessageDetails.DocumentCompleted += DashboardMessageDetails_DocumentCompleted;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(DashboardMessageDetails);
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "DashboardMessage";
            Size = new Size(303, 150);
            ResumeLayout(false);
        }

    }
}
