/*
 * The consent page: an introductory label above a scrolling panel with one ConsentLink row for
 * each entry in ConsentItems. The rows are built once, on a 200 ms timer started in Load. Accept
 * is enabled for items with priority 0, and for every item when none has priority 0. For example,
 * priorities {0, 1} enable only the first row, while {1, 2} enable both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using TextBox = System.Windows.Forms.TextBox;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public class ConsentList : UserControl
    {
        private IContainer components;
        private FlowLayoutPanel flpLinks;
        private Label label1;
        /// <summary>
        /// Public and read when the timer fires, so callers must fill it before that moment for any
        /// rows to appear.
        /// </summary>
        public List<Models.ConsentItem> ConsentItems = new List<Models.ConsentItem>();

        public ConsentList()
        {
            InitializeComponent();           
        }

        private void ConsentList_Load(object sender, EventArgs e)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            flpLinks.Controls.Clear();
            Cursor = Cursors.WaitCursor;
            ConsentItems.ForEach(li =>
            {
                var allowAcceptAll = li.Priority == 0 || !ConsentItems.Any(x => x.Priority == 0);
                var link = new ConsentLink(li, allowAcceptAll);
                // Rows are 10 pixels narrower than the panel; flpLinks_SizeChanged keeps that gap
                // when the panel is resized.
                link.Width = flpLinks.Width - 10;
                link.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                link.AutoScaleMode = AutoScaleMode.Font;
                flpLinks.Controls.Add(link);
            });
            Cursor = Cursors.Default;
        }

        private void flpLinks_SizeChanged(object sender, EventArgs e)
        {
            foreach (var c in flpLinks.Controls)
            {
                ((dynamic)c).Width = flpLinks.Width - 10;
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
            flpLinks = new FlowLayoutPanel();
            label1 = new Label();
            SuspendLayout();

            flpLinks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flpLinks.AutoScroll = true;
            flpLinks.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpLinks.Location = new Point(0, 78);
            flpLinks.Name = "flpLinks";
            flpLinks.Size = new Size(357, 256);
            flpLinks.TabIndex = 1;
            flpLinks.SizeChanged += flpLinks_SizeChanged;

            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.Location = new Point(3, 10);
            label1.Name = "label1";
            label1.Size = new Size(354, 65);
            label1.TabIndex = 32;
            label1.Text = "Dear user. Before you can continue using the SmartCon addin, we will require for you to review and accept the list of items displayed below\r\n";

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(label1);
            Controls.Add(flpLinks);
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "ConsentList";
            Size = new Size(357, 337);
            Load += ConsentList_Load;
            ResumeLayout(false);
        }
    }
}
