/*
 * Shows one link entry from a DocumentLinkViewModel as a bold title, an optional description, and
 * a row holding an optional "View clause" link and an "Open link" link. Load fills the texts,
 * hooks the click handlers and drops the description when it is empty. The clause link selects a
 * Word bookmark in the active document, and the other link opens an http or https target with the
 * system's default handler. Load and SizeChanged share one layout rule that keeps the title at
 * half the width with the link row beside it.
 */
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public class DocumentLink : UserControl
    {
        /// <summary>
        /// Set once in the constructor and read in Load and in both click handlers, so it must not
        /// be null when the control loads.
        /// </summary>
        private readonly DocumentLinkViewModel _model;

        private System.ComponentModel.IContainer components;
        private Label LinkTitle;
        private LinkLabel BookmarkLink;
        private LinkLabel ExternalLink;
        private Label LinkDescription;
        private FlowLayoutPanel flowLayoutPanel1;

        public DocumentLink(DocumentLinkViewModel model)
        {
            _model = model;
            InitializeComponent();
        }

        private void DocumentLink_Load(object sender, EventArgs e)
        {
            BookmarkLink.Visible = false;
            // The bookmark link is shown and given a click handler only when the model names a
            // bookmark, so a link without a bookmark cannot be clicked.
            if (!string.IsNullOrEmpty(_model.Bookmark))
            {
                BookmarkLink.Visible = true;
                BookmarkLink.Click += BookmarkLink_Click;
                BookmarkLink.Text = "View clause";
            }
            ExternalLink.Text = "Open link";
            ExternalLink.Click += ExternalLink_Click;
            LinkTitle.Text = _model.LinkTitle;
            LinkDescription.Text = _model.LinkDescription;
            // With no description the label is removed and the control shrinks by the label's
            // height, e.g. from the designer height 91 by 46 to 45.
            if (string.IsNullOrEmpty(_model.LinkDescription))
            {
                var descriptionHeight = LinkDescription.Height;
                this.Controls.Remove(LinkDescription);
                this.Height -= descriptionHeight;
            }

            // The title takes half the width and the link row starts 10 px to its right, e.g.
            // width 410 gives a title of 205 and a row at 215.
            LinkTitle.Width = this.Width / 2;
            flowLayoutPanel1.Left = LinkTitle.Width + 10;
        }

        private void ExternalLink_Click(object sender, EventArgs e)
        {
            Uri target;
            // Only absolute http or https targets are started; relative, unparsable or
            // other-scheme targets leave the click with no effect.
            if (Uri.TryCreate(_model.LinkTarget, UriKind.Absolute, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(target.AbsoluteUri);
            }
        }

        private void BookmarkLink_Click(object sender, EventArgs e)
        {
            // Names are compared case-insensitively by lowering both sides, and a match is
            // selected and scrolled into view in the active window.
            foreach (Microsoft.Office.Interop.Word.Bookmark bookmark in Globals.ThisAddIn.Application.ActiveDocument.Bookmarks)
            {
                if (bookmark.Name.ToLower() == _model.Bookmark.ToLower())
                {
                    bookmark.Range.Select();
                    Globals.ThisAddIn.Application.ActiveDocument.ActiveWindow.ScrollIntoView(bookmark.Range);
                }
            }
        }

        private void DocumentLink_SizeChanged(object sender, EventArgs e)
        {
            LinkTitle.Width = this.Width / 2;
            flowLayoutPanel1.Left = LinkTitle.Width + 10;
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
        /// Both link labels sit in a FlowLayoutPanel, so hiding the bookmark link lets the external
        /// link move into its place.
        /// </summary>
        private void InitializeComponent()
        {
            this.LinkTitle = new Label();
            this.BookmarkLink = new LinkLabel();
            this.ExternalLink = new LinkLabel();
            this.LinkDescription = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LinkTitle
            // 
            this.LinkTitle.Font = new Font("Calibri", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.LinkTitle.Location = new Point(5, 7);
            this.LinkTitle.Name = "LinkTitle";
            this.LinkTitle.Size = new Size(239, 29);
            this.LinkTitle.TabIndex = 0;
            this.LinkTitle.Text = "LinkTitle";
            // 
            // BookmarkLink
            // 
            this.BookmarkLink.AutoSize = true;
            this.BookmarkLink.Location = new Point(3, 0);
            this.BookmarkLink.Name = "BookmarkLink";
            this.BookmarkLink.Size = new Size(73, 13);
            this.BookmarkLink.TabIndex = 1;
            this.BookmarkLink.TabStop = true;
            this.BookmarkLink.Text = "Bookmark link";
            // 
            // ExternalLink
            // 
            this.ExternalLink.AutoSize = true;
            this.ExternalLink.Location = new Point(82, 0);
            this.ExternalLink.Name = "ExternalLink";
            this.ExternalLink.Size = new Size(65, 13);
            this.ExternalLink.TabIndex = 2;
            this.ExternalLink.TabStop = true;
            this.ExternalLink.Text = "ExternalLink";
            // 
            // LinkDescription
            // 
            this.LinkDescription.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.LinkDescription.Location = new Point(5, 41);
            this.LinkDescription.Name = "LinkDescription";
            this.LinkDescription.Size = new Size(402, 46);
            this.LinkDescription.TabIndex = 3;
            this.LinkDescription.Text = "LinkDescription";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.BookmarkLink);
            this.flowLayoutPanel1.Controls.Add(this.ExternalLink);
            this.flowLayoutPanel1.Location = new Point(250, 7);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(157, 23);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // DocumentLink
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.LinkDescription);
            this.Controls.Add(this.LinkTitle);
            this.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DocumentLink";
            this.Size = new Size(410, 91);
            this.Load += new EventHandler(this.DocumentLink_Load);
            this.SizeChanged += new EventHandler(this.DocumentLink_SizeChanged);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
