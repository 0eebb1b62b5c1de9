namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    partial class NewContract
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.CreateDocument = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.TemplateList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TemplateTypeList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ContractSecurityGroupList = new System.Windows.Forms.ComboBox();
            this.tcStorageOption = new System.Windows.Forms.TabControl();
            this.tpStorageLocally = new System.Windows.Forms.TabPage();
            this.NewContractOutputFileName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.BrowseFolders = new System.Windows.Forms.Button();
            this.NewContractOutputFolder = new System.Windows.Forms.TextBox();
            this.tpSmartConStorage = new System.Windows.Forms.TabPage();
            this.StorageName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.StorageFolderList = new System.Windows.Forms.ComboBox();
            this.tcStorageOption.SuspendLayout();
            this.tpStorageLocally.SuspendLayout();
            this.tpSmartConStorage.SuspendLayout();
            this.SuspendLayout();
            // 
            // CreateDocument
            // 
            this.CreateDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CreateDocument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.CreateDocument.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CreateDocument.ForeColor = System.Drawing.Color.White;
            this.CreateDocument.Location = new System.Drawing.Point(10, 297);
            this.CreateDocument.Name = "CreateDocument";
            this.CreateDocument.Size = new System.Drawing.Size(379, 40);
            this.CreateDocument.TabIndex = 18;
            this.CreateDocument.Text = "Create Document";
            this.CreateDocument.UseVisualStyleBackColor = false;
            this.CreateDocument.Click += new System.EventHandler(this.CreateDocument_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Contract";
            // 
            // TemplateList
            // 
            this.TemplateList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TemplateList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TemplateList.FormattingEnabled = true;
            this.TemplateList.Location = new System.Drawing.Point(10, 121);
            this.TemplateList.Name = "TemplateList";
            this.TemplateList.Size = new System.Drawing.Size(379, 21);
            this.TemplateList.TabIndex = 16;
            this.TemplateList.SelectedIndexChanged += new System.EventHandler(this.TemplateList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "Contract Type";
            // 
            // TemplateTypeList
            // 
            this.TemplateTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TemplateTypeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TemplateTypeList.FormattingEnabled = true;
            this.TemplateTypeList.Location = new System.Drawing.Point(10, 78);
            this.TemplateTypeList.Name = "TemplateTypeList";
            this.TemplateTypeList.Size = new System.Drawing.Size(379, 21);
            this.TemplateTypeList.TabIndex = 14;
            this.TemplateTypeList.SelectedIndexChanged += new System.EventHandler(this.TemplateTypeList_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Contract Security Group";
            // 
            // ContractSecurityGroupList
            // 
            this.ContractSecurityGroupList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ContractSecurityGroupList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ContractSecurityGroupList.FormattingEnabled = true;
            this.ContractSecurityGroupList.Location = new System.Drawing.Point(10, 33);
            this.ContractSecurityGroupList.Name = "ContractSecurityGroupList";
            this.ContractSecurityGroupList.Size = new System.Drawing.Size(379, 21);
            this.ContractSecurityGroupList.TabIndex = 12;
            // 
            // tcStorageOption
            // 
            this.tcStorageOption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcStorageOption.Controls.Add(this.tpStorageLocally);
            this.tcStorageOption.Controls.Add(this.tpSmartConStorage);
            this.tcStorageOption.Location = new System.Drawing.Point(10, 148);
            this.tcStorageOption.Name = "tcStorageOption";
            this.tcStorageOption.SelectedIndex = 0;
            this.tcStorageOption.Size = new System.Drawing.Size(379, 143);
            this.tcStorageOption.TabIndex = 26;
            // 
            // tpStorageLocally
            // 
            this.tpStorageLocally.Controls.Add(this.NewContractOutputFileName);
            this.tpStorageLocally.Controls.Add(this.label4);
            this.tpStorageLocally.Controls.Add(this.label5);
            this.tpStorageLocally.Controls.Add(this.BrowseFolders);
            this.tpStorageLocally.Controls.Add(this.NewContractOutputFolder);
            this.tpStorageLocally.Location = new System.Drawing.Point(4, 22);
            this.tpStorageLocally.Name = "tpStorageLocally";
            this.tpStorageLocally.Padding = new System.Windows.Forms.Padding(3);
            this.tpStorageLocally.Size = new System.Drawing.Size(371, 117);
            this.tpStorageLocally.TabIndex = 0;
            this.tpStorageLocally.Text = "Storage locally";
            this.tpStorageLocally.UseVisualStyleBackColor = true;
            // 
            // NewContractOutputFileName
            // 
            this.NewContractOutputFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewContractOutputFileName.Location = new System.Drawing.Point(6, 77);
            this.NewContractOutputFileName.Name = "NewContractOutputFileName";
            this.NewContractOutputFileName.Size = new System.Drawing.Size(359, 21);
            this.NewContractOutputFileName.TabIndex = 24;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 57);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Filename";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 26;
            this.label5.Text = "Folder";
            // 
            // BrowseFolders
            // 
            this.BrowseFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BrowseFolders.Location = new System.Drawing.Point(331, 31);
            this.BrowseFolders.Name = "BrowseFolders";
            this.BrowseFolders.Size = new System.Drawing.Size(34, 23);
            this.BrowseFolders.TabIndex = 28;
            this.BrowseFolders.Text = "...";
            this.BrowseFolders.UseVisualStyleBackColor = true;
            this.BrowseFolders.Click += new System.EventHandler(this.BrowseFolders_Click);
            // 
            // NewContractOutputFolder
            // 
            this.NewContractOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewContractOutputFolder.Location = new System.Drawing.Point(6, 33);
            this.NewContractOutputFolder.Name = "NewContractOutputFolder";
            this.NewContractOutputFolder.Size = new System.Drawing.Size(319, 21);
            this.NewContractOutputFolder.TabIndex = 27;
            // 
            // tpSmartConStorage
            // 
            this.tpSmartConStorage.Controls.Add(this.StorageName);
            this.tpSmartConStorage.Controls.Add(this.label7);
            this.tpSmartConStorage.Controls.Add(this.label6);
            this.tpSmartConStorage.Controls.Add(this.StorageFolderList);
            this.tpSmartConStorage.Location = new System.Drawing.Point(4, 22);
            this.tpSmartConStorage.Name = "tpSmartConStorage";
            this.tpSmartConStorage.Padding = new System.Windows.Forms.Padding(3);
            this.tpSmartConStorage.Size = new System.Drawing.Size(371, 117);
            this.tpSmartConStorage.TabIndex = 1;
            this.tpSmartConStorage.Text = "SmartCon Storage";
            this.tpSmartConStorage.UseVisualStyleBackColor = true;
            // 
            // StorageName
            // 
            this.StorageName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StorageName.Location = new System.Drawing.Point(6, 71);
            this.StorageName.Name = "StorageName";
            this.StorageName.Size = new System.Drawing.Size(359, 21);
            this.StorageName.TabIndex = 26;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 53);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(110, 13);
            this.label7.TabIndex = 20;
            this.label7.Text = "Provide storage name";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "Select storage folder";
            // 
            // StorageFolderList
            // 
            this.StorageFolderList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StorageFolderList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.StorageFolderList.FormattingEnabled = true;
            this.StorageFolderList.Location = new System.Drawing.Point(5, 26);
            this.StorageFolderList.Name = "StorageFolderList";
            this.StorageFolderList.Size = new System.Drawing.Size(359, 21);
            this.StorageFolderList.TabIndex = 17;
            // 
            // NewContract
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tcStorageOption);
            this.Controls.Add(this.CreateDocument);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TemplateList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TemplateTypeList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ContractSecurityGroupList);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "NewContract";
            this.Size = new System.Drawing.Size(398, 348);
            this.Load += new System.EventHandler(this.NewContract_Load);
            this.tcStorageOption.ResumeLayout(false);
            this.tpStorageLocally.ResumeLayout(false);
            this.tpStorageLocally.PerformLayout();
            this.tpSmartConStorage.ResumeLayout(false);
            this.tpSmartConStorage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button CreateDocument;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox TemplateList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox TemplateTypeList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ContractSecurityGroupList;
        private System.Windows.Forms.TabControl tcStorageOption;
        private System.Windows.Forms.TabPage tpStorageLocally;
        private System.Windows.Forms.TextBox NewContractOutputFileName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button BrowseFolders;
        private System.Windows.Forms.TextBox NewContractOutputFolder;
        private System.Windows.Forms.TabPage tpSmartConStorage;
        private System.Windows.Forms.ComboBox StorageFolderList;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox StorageName;
        private System.Windows.Forms.Label label7;
    }
}
