/*
 * Panel that displays one status text in a large label; SetMessage replaces its text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage
{
    public class StorageInformationMessage : UserControl
    {
        private IContainer components;
        private Label StatusMessage;

        public StorageInformationMessage()
        {
            InitializeComponent();
        }

        public void SetMessage(string message)
        {
            StatusMessage.Text = message;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unlike the sibling controls, this one scales with the font size rather than screen DPI.
        /// </summary>
        private void InitializeComponent()
        {
            StatusMessage = new Label();
            SuspendLayout();

            StatusMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            StatusMessage.Location = new Point(3, 0);
            StatusMessage.Name = "StatusMessage";
            StatusMessage.Size = new Size(364, 216);
            StatusMessage.TabIndex = 0;
            StatusMessage.Text = "Label Message";

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(StatusMessage);
            Font = new Font("Calibri", 8.25F);
            Name = "StorageInformationMessage";
            Size = new Size(370, 216);
            ResumeLayout(false);
        }
    }
}
