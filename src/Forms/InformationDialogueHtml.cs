/*
 * Shows an HTML string, handed in through ShowHtml, in an embedded browser that stretches with the
 * window. The Close button is also the form's cancel button, so Escape closes it too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Forms
{
    /// <summary>
    /// Dialog that shows an HTML text, such as the help text of a help tag.
    /// </summary>
    public class InformationDialogueHtml : Form
    {
        private IContainer components;
        private WebBrowser HtmlContent;
        private Button CloseDialogue;

        public InformationDialogueHtml()
        {
            InitializeComponent();
        }

        public void ShowHtml(string html)
        {
            // Assigning DocumentText makes the browser load the string as a page. It needs the
            // control built by InitializeComponent in the constructor.
            HtmlContent.DocumentText = html;
        }

        private void CloseDialogue_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            HtmlContent = new WebBrowser();
            CloseDialogue = new Button();
            SuspendLayout();

            HtmlContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            HtmlContent.Location = new Point(12, 12);
            HtmlContent.MinimumSize = new Size(20, 20);
            HtmlContent.Name = "HtmlContent";
            HtmlContent.Size = new Size(560, 380);
            HtmlContent.TabIndex = 0;

            CloseDialogue.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CloseDialogue.BackColor = Color.FromArgb(0, 88, 124);
            CloseDialogue.Cursor = Cursors.Hand;
            CloseDialogue.DialogResult = DialogResult.Cancel;
            CloseDialogue.ForeColor = Color.White;
            CloseDialogue.Location = new Point(487, 400);
            CloseDialogue.Name = "CloseDialogue";
            CloseDialogue.Size = new Size(85, 40);
            CloseDialogue.TabIndex = 1;
            CloseDialogue.Text = "Close";
            CloseDialogue.UseVisualStyleBackColor = false;
            CloseDialogue.Click += CloseDialogue_Click;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = CloseDialogue;
            ClientSize = new Size(584, 452);
            Controls.Add(CloseDialogue);
            Controls.Add(HtmlContent);
            Font = new Font("Calibri", 8.25F);
            MinimizeBox = false;
            Name = "InformationDialogueHtml";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "SmartCon help";
            ResumeLayout(false);
        }
    }
}
