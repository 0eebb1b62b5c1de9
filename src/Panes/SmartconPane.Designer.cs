namespace ZALBEFEN.Addins.WindowsWordAddin.Panes
{
    partial class SmartconPane
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblActionList = new System.Windows.Forms.Label();
            this.ActionList = new System.Windows.Forms.ComboBox();
            this.ActionContainer = new System.Windows.Forms.Panel();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblActionList
            // 
            this.lblActionList.AutoSize = true;
            this.lblActionList.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActionList.Location = new System.Drawing.Point(4, 9);
            this.lblActionList.Name = "lblActionList";
            this.lblActionList.Size = new System.Drawing.Size(41, 13);
            this.lblActionList.TabIndex = 0;
            this.lblActionList.Text = "Action";
            this.lblActionList.Visible = false;
            // 
            // ActionList
            // 
            this.ActionList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ActionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ActionList.FormattingEnabled = true;
            this.ActionList.Location = new System.Drawing.Point(56, 6);
            this.ActionList.Name = "ActionList";
            this.ActionList.Size = new System.Drawing.Size(437, 21);
            this.ActionList.TabIndex = 1;
            this.ActionList.Visible = false;
            this.ActionList.SelectedIndexChanged += new System.EventHandler(this.ActionList_SelectedIndexChanged);
            // 
            // ActionContainer
            // 
            this.ActionContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ActionContainer.Location = new System.Drawing.Point(3, 36);
            this.ActionContainer.Name = "ActionContainer";
            this.ActionContainer.Size = new System.Drawing.Size(494, 661);
            this.ActionContainer.TabIndex = 2;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.lblStatusMessage.Location = new System.Drawing.Point(4, 9);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(489, 60);
            this.lblStatusMessage.TabIndex = 3;
            this.lblStatusMessage.Text = "Loading...";
            // 
            // SmartconPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.ActionContainer);
            this.Controls.Add(this.ActionList);
            this.Controls.Add(this.lblActionList);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SmartconPane";
            this.Size = new System.Drawing.Size(500, 700);
            this.Load += new System.EventHandler(this.SmartconPane_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblActionList;
        private System.Windows.Forms.ComboBox ActionList;
        private System.Windows.Forms.Panel ActionContainer;
        private System.Windows.Forms.Label lblStatusMessage;
    }
}
