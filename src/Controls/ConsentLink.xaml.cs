/*
 * One row of the consent list: a link label named after a consent item, which opens the item's
 * link, and an Accept button that ConsentList may disable. Accepting records the consent through
 * the gateway, reloads the user's consent items into the add-in's user state, and then calls
 * EnforceSmartconTaskPane.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public class ConsentLink : UserControl
    {
        private readonly ConsentItem _consentItem;
        private System.ComponentModel.IContainer components;
        private LinkLabel ConsentExternalLink;
        private Button AcceptAll;
        /// <summary>
        /// Set from the constructor argument and applied to the Accept button in Load.
        /// </summary>
        private bool _allowAccept = true;
        public ConsentLink(ConsentItem consentItem, bool allowAccept)
        {
            _consentItem = consentItem;
            _allowAccept = allowAccept;
            InitializeComponent();
        }

        private void ConsentLink_Load(object sender, EventArgs e)
        {
            // Replaces the "ExternalLink" placeholder text set in InitializeComponent.
            ConsentExternalLink.Text = _consentItem.ConsentName;
            AcceptAll.Enabled = _allowAccept;
        }

        private void ConsentExternalLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start passes the link string to the shell, which opens it in the associated
            // application.
            System.Diagnostics.Process.Start(_consentItem.ConsentLink);
        }

        private void ConsentLink_SizeChanged(object sender, EventArgs e)
        {
        }

        private void AcceptAll_Click(object sender, System.EventArgs e)
        {
            // Both gateway calls block the UI thread via .Result; the consent list is fetched
            // again instead of being changed locally.
            var result = GatewayFunctions.GiveConsent(_consentItem).Result;
            Globals.ThisAddIn.CurrentUserState.ConsentItems = GatewayFunctions.GetConsentItems().Result;

            GlobalFunctions.EnforceSmartconTaskPane();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ConsentExternalLink = new LinkLabel();
            AcceptAll = new Button();
            SuspendLayout();

            ConsentExternalLink.Location = new Point(3, 5);
            ConsentExternalLink.Name = "ConsentExternalLink";
            ConsentExternalLink.Size = new Size(276, 19);
            ConsentExternalLink.TabIndex = 3;
            ConsentExternalLink.TabStop = true;
            ConsentExternalLink.Text = "ExternalLink";
            ConsentExternalLink.TextAlign = ContentAlignment.MiddleLeft;
            ConsentExternalLink.LinkClicked += ConsentExternalLink_LinkClicked;

            AcceptAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            AcceptAll.BackColor = Color.FromArgb(0, 88, 124);
            AcceptAll.Cursor = Cursors.Hand;
            AcceptAll.ForeColor = Color.White;
            AcceptAll.Location = new Point(290, 3);
            AcceptAll.Name = "AcceptAll";
            AcceptAll.Size = new Size(117, 23);
            AcceptAll.TabIndex = 35;
            AcceptAll.Text = "Accept";
            AcceptAll.UseVisualStyleBackColor = false;
            AcceptAll.Click += AcceptAll_Click;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true;
            Controls.Add(AcceptAll);
            Controls.Add(ConsentExternalLink);
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "ConsentLink";
            Size = new Size(410, 29);
            Load += ConsentLink_Load;
            SizeChanged += ConsentLink_SizeChanged;
            ResumeLayout(false);
        }
    }
}
