/*
 * A 24-pixel clickable help icon that looks up help HTML by the key stored in its Tag and shows it
 * in a modal HTML dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    public class HelpTag : UserControl
    {
        private IContainer components;
        private PictureBox HelpProviderImage;

        public HelpTag()
        {
            InitializeComponent();
        }

        private void HelpProviderImage_Click(object sender, EventArgs e)
        {
            // With no key there is nothing to look up, so the click is ignored.
            if (Tag == null)
                return;

            GlobalFunctions.SetBusyState(true);
            // .Result waits synchronously on the UI thread, so the busy state brackets the whole
            // fetch.
            var help = GatewayFunctions.GetUserHelp(Tag.ToString()).Result;
            GlobalFunctions.SetBusyState(false);

            using (var form = new InformationDialogueHtml())
            {
                form.ShowHtml(help.HelpHtml);
                form.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HelpTag));
            HelpProviderImage = new PictureBox();
            ((ISupportInitialize)HelpProviderImage).BeginInit();
            SuspendLayout();

            HelpProviderImage.Cursor = Cursors.Hand;
            HelpProviderImage.Image = (Image)resources.GetObject("HelpProviderImage.Image");
            HelpProviderImage.Location = new Point(0, 0);
            HelpProviderImage.Margin = new Padding(0);
            HelpProviderImage.Name = "HelpProviderImage";
            HelpProviderImage.Size = new Size(24, 24);
            HelpProviderImage.TabIndex = 0;
            HelpProviderImage.TabStop = false;
            HelpProviderImage.Click += HelpProviderImage_Click;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(HelpProviderImage);
            Name = "HelpTag";
            Size = new Size(24, 24);
            ((ISupportInitialize)HelpProviderImage).EndInit();
            ResumeLayout(false);
        }
    }
}
