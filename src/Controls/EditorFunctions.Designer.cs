namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    partial class EditorFunctions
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TextDecorationOptions = new System.Windows.Forms.ComboBox();
            this.TextDecorationApply = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TextIndentDecrease = new System.Windows.Forms.Button();
            this.TextIndentIncrease = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.LineSpacingDecrease = new System.Windows.Forms.Button();
            this.LineSpacingIncrease = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.TextSizeDecrease = new System.Windows.Forms.Button();
            this.TextSizeIncrease = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.TextPaste = new System.Windows.Forms.Button();
            this.tcEditorControls = new System.Windows.Forms.TabControl();
            this.tpSimple = new System.Windows.Forms.TabPage();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.ApplyParagraphSettings = new System.Windows.Forms.Button();
            this.FormatPropertyList = new System.Windows.Forms.TreeView();
            this.InspectParagraph = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.TextAlignApply = new System.Windows.Forms.Button();
            this.TextAlignmentOptions = new System.Windows.Forms.ComboBox();
            this.gbAlignment = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tcEditorControls.SuspendLayout();
            this.tpSimple.SuspendLayout();
            this.tpAdvanced.SuspendLayout();
            this.gbAlignment.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.TextDecorationOptions);
            this.groupBox1.Controls.Add(this.TextDecorationApply);
            this.groupBox1.Location = new System.Drawing.Point(6, 65);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(260, 62);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text decoration";
            // 
            // TextDecorationOptions
            // 
            this.TextDecorationOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TextDecorationOptions.FormattingEnabled = true;
            this.TextDecorationOptions.Items.AddRange(new object[] {
            "None",
            "Italic",
            "Strike Through"});
            this.TextDecorationOptions.Location = new System.Drawing.Point(7, 27);
            this.TextDecorationOptions.Name = "TextDecorationOptions";
            this.TextDecorationOptions.Size = new System.Drawing.Size(186, 21);
            this.TextDecorationOptions.TabIndex = 24;
            // 
            // TextDecorationApply
            // 
            this.TextDecorationApply.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextDecorationApply.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextDecorationApply.ForeColor = System.Drawing.Color.White;
            this.TextDecorationApply.Location = new System.Drawing.Point(196, 16);
            this.TextDecorationApply.Name = "TextDecorationApply";
            this.TextDecorationApply.Size = new System.Drawing.Size(64, 40);
            this.TextDecorationApply.TabIndex = 23;
            this.TextDecorationApply.Text = "Apply";
            this.TextDecorationApply.UseVisualStyleBackColor = false;
            this.TextDecorationApply.Click += new System.EventHandler(this.TextDecorationApply_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.TextIndentDecrease);
            this.groupBox2.Controls.Add(this.TextIndentIncrease);
            this.groupBox2.Location = new System.Drawing.Point(6, 127);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(260, 60);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Text indent";
            // 
            // TextIndentDecrease
            // 
            this.TextIndentDecrease.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextIndentDecrease.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextIndentDecrease.ForeColor = System.Drawing.Color.White;
            this.TextIndentDecrease.Location = new System.Drawing.Point(99, 15);
            this.TextIndentDecrease.Name = "TextIndentDecrease";
            this.TextIndentDecrease.Size = new System.Drawing.Size(85, 40);
            this.TextIndentDecrease.TabIndex = 21;
            this.TextIndentDecrease.Text = "Decrease";
            this.TextIndentDecrease.UseVisualStyleBackColor = false;
            this.TextIndentDecrease.Click += new System.EventHandler(this.TextIndentDecrease_Click);
            // 
            // TextIndentIncrease
            // 
            this.TextIndentIncrease.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextIndentIncrease.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextIndentIncrease.ForeColor = System.Drawing.Color.White;
            this.TextIndentIncrease.Location = new System.Drawing.Point(7, 15);
            this.TextIndentIncrease.Name = "TextIndentIncrease";
            this.TextIndentIncrease.Size = new System.Drawing.Size(86, 40);
            this.TextIndentIncrease.TabIndex = 20;
            this.TextIndentIncrease.Text = "Increase";
            this.TextIndentIncrease.UseVisualStyleBackColor = false;
            this.TextIndentIncrease.Click += new System.EventHandler(this.TextIndentIncrease_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.LineSpacingDecrease);
            this.groupBox3.Controls.Add(this.LineSpacingIncrease);
            this.groupBox3.Location = new System.Drawing.Point(6, 250);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(263, 58);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Line spacing";
            // 
            // LineSpacingDecrease
            // 
            this.LineSpacingDecrease.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.LineSpacingDecrease.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LineSpacingDecrease.ForeColor = System.Drawing.Color.White;
            this.LineSpacingDecrease.Location = new System.Drawing.Point(99, 14);
            this.LineSpacingDecrease.Name = "LineSpacingDecrease";
            this.LineSpacingDecrease.Size = new System.Drawing.Size(86, 40);
            this.LineSpacingDecrease.TabIndex = 21;
            this.LineSpacingDecrease.Text = "Decrease";
            this.LineSpacingDecrease.UseVisualStyleBackColor = false;
            this.LineSpacingDecrease.Click += new System.EventHandler(this.LineSpacingDecrease_Click);
            // 
            // LineSpacingIncrease
            // 
            this.LineSpacingIncrease.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.LineSpacingIncrease.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LineSpacingIncrease.ForeColor = System.Drawing.Color.White;
            this.LineSpacingIncrease.Location = new System.Drawing.Point(7, 14);
            this.LineSpacingIncrease.Name = "LineSpacingIncrease";
            this.LineSpacingIncrease.Size = new System.Drawing.Size(86, 40);
            this.LineSpacingIncrease.TabIndex = 20;
            this.LineSpacingIncrease.Text = "Increase";
            this.LineSpacingIncrease.UseVisualStyleBackColor = false;
            this.LineSpacingIncrease.Click += new System.EventHandler(this.LineSpacingIncrease_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.TextSizeDecrease);
            this.groupBox4.Controls.Add(this.TextSizeIncrease);
            this.groupBox4.Location = new System.Drawing.Point(6, 188);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(263, 58);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Text size";
            // 
            // TextSizeDecrease
            // 
            this.TextSizeDecrease.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextSizeDecrease.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextSizeDecrease.ForeColor = System.Drawing.Color.White;
            this.TextSizeDecrease.Location = new System.Drawing.Point(99, 14);
            this.TextSizeDecrease.Name = "TextSizeDecrease";
            this.TextSizeDecrease.Size = new System.Drawing.Size(86, 40);
            this.TextSizeDecrease.TabIndex = 21;
            this.TextSizeDecrease.Text = "Decrease";
            this.TextSizeDecrease.UseVisualStyleBackColor = false;
            this.TextSizeDecrease.Click += new System.EventHandler(this.TextSizeDecrease_Click);
            // 
            // TextSizeIncrease
            // 
            this.TextSizeIncrease.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextSizeIncrease.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextSizeIncrease.ForeColor = System.Drawing.Color.White;
            this.TextSizeIncrease.Location = new System.Drawing.Point(7, 14);
            this.TextSizeIncrease.Name = "TextSizeIncrease";
            this.TextSizeIncrease.Size = new System.Drawing.Size(86, 40);
            this.TextSizeIncrease.TabIndex = 20;
            this.TextSizeIncrease.Text = "Increase";
            this.TextSizeIncrease.UseVisualStyleBackColor = false;
            this.TextSizeIncrease.Click += new System.EventHandler(this.TextSizeIncrease_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.TextPaste);
            this.groupBox5.Location = new System.Drawing.Point(6, 314);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(263, 58);
            this.groupBox5.TabIndex = 5;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Paste from clipboard";
            // 
            // TextPaste
            // 
            this.TextPaste.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextPaste.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextPaste.ForeColor = System.Drawing.Color.White;
            this.TextPaste.Location = new System.Drawing.Point(7, 15);
            this.TextPaste.Name = "TextPaste";
            this.TextPaste.Size = new System.Drawing.Size(86, 40);
            this.TextPaste.TabIndex = 20;
            this.TextPaste.Text = "Paste";
            this.TextPaste.UseVisualStyleBackColor = false;
            this.TextPaste.Click += new System.EventHandler(this.TextPaste_Click);
            // 
            // tcEditorControls
            // 
            this.tcEditorControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcEditorControls.Controls.Add(this.tpSimple);
            this.tcEditorControls.Controls.Add(this.tpAdvanced);
            this.tcEditorControls.Location = new System.Drawing.Point(3, 3);
            this.tcEditorControls.Name = "tcEditorControls";
            this.tcEditorControls.SelectedIndex = 0;
            this.tcEditorControls.Size = new System.Drawing.Size(280, 409);
            this.tcEditorControls.TabIndex = 25;
            // 
            // tpSimple
            // 
            this.tpSimple.AutoScroll = true;
            this.tpSimple.Controls.Add(this.gbAlignment);
            this.tpSimple.Controls.Add(this.groupBox5);
            this.tpSimple.Controls.Add(this.groupBox1);
            this.tpSimple.Controls.Add(this.groupBox3);
            this.tpSimple.Controls.Add(this.groupBox4);
            this.tpSimple.Controls.Add(this.groupBox2);
            this.tpSimple.Location = new System.Drawing.Point(4, 22);
            this.tpSimple.Name = "tpSimple";
            this.tpSimple.Padding = new System.Windows.Forms.Padding(3);
            this.tpSimple.Size = new System.Drawing.Size(272, 383);
            this.tpSimple.TabIndex = 0;
            this.tpSimple.Text = "Basic";
            this.tpSimple.UseVisualStyleBackColor = true;
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.ApplyParagraphSettings);
            this.tpAdvanced.Controls.Add(this.FormatPropertyList);
            this.tpAdvanced.Controls.Add(this.InspectParagraph);
            this.tpAdvanced.Controls.Add(this.label6);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(272, 383);
            this.tpAdvanced.TabIndex = 1;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // ApplyParagraphSettings
            // 
            this.ApplyParagraphSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyParagraphSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.ApplyParagraphSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ApplyParagraphSettings.Enabled = false;
            this.ApplyParagraphSettings.ForeColor = System.Drawing.Color.White;
            this.ApplyParagraphSettings.Location = new System.Drawing.Point(176, 207);
            this.ApplyParagraphSettings.Name = "ApplyParagraphSettings";
            this.ApplyParagraphSettings.Size = new System.Drawing.Size(90, 37);
            this.ApplyParagraphSettings.TabIndex = 26;
            this.ApplyParagraphSettings.Text = "Apply";
            this.ApplyParagraphSettings.UseVisualStyleBackColor = false;
            this.ApplyParagraphSettings.Click += new System.EventHandler(this.ApplyParagraphSettings_Click);
            // 
            // FormatPropertyList
            // 
            this.FormatPropertyList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.FormatPropertyList.CheckBoxes = true;
            this.FormatPropertyList.Location = new System.Drawing.Point(6, 38);
            this.FormatPropertyList.Name = "FormatPropertyList";
            this.FormatPropertyList.ShowPlusMinus = false;
            this.FormatPropertyList.ShowRootLines = false;
            this.FormatPropertyList.Size = new System.Drawing.Size(260, 163);
            this.FormatPropertyList.TabIndex = 27;
            // 
            // InspectParagraph
            // 
            this.InspectParagraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.InspectParagraph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.InspectParagraph.Cursor = System.Windows.Forms.Cursors.Hand;
            this.InspectParagraph.ForeColor = System.Drawing.Color.White;
            this.InspectParagraph.Location = new System.Drawing.Point(80, 207);
            this.InspectParagraph.Name = "InspectParagraph";
            this.InspectParagraph.Size = new System.Drawing.Size(90, 37);
            this.InspectParagraph.TabIndex = 25;
            this.InspectParagraph.Text = "Inspect";
            this.InspectParagraph.UseVisualStyleBackColor = false;
            this.InspectParagraph.Click += new System.EventHandler(this.InspectParagraph_Click);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.Location = new System.Drawing.Point(3, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(263, 32);
            this.label6.TabIndex = 38;
            this.label6.Text = "Select an existing paragraph in the document, copy its styles and apply these to" +
                " your own text";
            // 
            // TextAlignApply
            // 
            this.TextAlignApply.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.TextAlignApply.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TextAlignApply.ForeColor = System.Drawing.Color.White;
            this.TextAlignApply.Location = new System.Drawing.Point(196, 13);
            this.TextAlignApply.Name = "TextAlignApply";
            this.TextAlignApply.Size = new System.Drawing.Size(64, 40);
            this.TextAlignApply.TabIndex = 22;
            this.TextAlignApply.Text = "Apply";
            this.TextAlignApply.UseVisualStyleBackColor = false;
            this.TextAlignApply.Click += new System.EventHandler(this.TextAlignApply_Click);
            // 
            // TextAlignmentOptions
            // 
            this.TextAlignmentOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TextAlignmentOptions.FormattingEnabled = true;
            this.TextAlignmentOptions.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right",
            "Justify"});
            this.TextAlignmentOptions.Location = new System.Drawing.Point(7, 24);
            this.TextAlignmentOptions.Name = "TextAlignmentOptions";
            this.TextAlignmentOptions.Size = new System.Drawing.Size(186, 21);
            this.TextAlignmentOptions.TabIndex = 21;
            // 
            // gbAlignment
            // 
            this.gbAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAlignment.Controls.Add(this.TextAlignmentOptions);
            this.gbAlignment.Controls.Add(this.TextAlignApply);
            this.gbAlignment.Location = new System.Drawing.Point(6, 6);
            this.gbAlignment.Name = "gbAlignment";
            this.gbAlignment.Size = new System.Drawing.Size(263, 58);
            this.gbAlignment.TabIndex = 0;
            this.gbAlignment.TabStop = false;
            this.gbAlignment.Text = "Text alignment";
            // 
            // EditorFunctions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tcEditorControls);
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "EditorFunctions";
            this.Size = new System.Drawing.Size(287, 416);
            this.Load += new System.EventHandler(this.EditorFunctions_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.tcEditorControls.ResumeLayout(false);
            this.tpSimple.ResumeLayout(false);
            this.tpAdvanced.ResumeLayout(false);
            this.gbAlignment.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button TextIndentDecrease;
        private System.Windows.Forms.Button TextIndentIncrease;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button LineSpacingDecrease;
        private System.Windows.Forms.Button LineSpacingIncrease;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button TextSizeDecrease;
        private System.Windows.Forms.Button TextSizeIncrease;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button TextPaste;
        private System.Windows.Forms.TabControl tcEditorControls;
        private System.Windows.Forms.TabPage tpSimple;
        private System.Windows.Forms.TabPage tpAdvanced;
        private System.Windows.Forms.Button ApplyParagraphSettings;
        private System.Windows.Forms.Button InspectParagraph;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox TextDecorationOptions;
        private System.Windows.Forms.Button TextDecorationApply;
        private System.Windows.Forms.TreeView FormatPropertyList;
        private System.Windows.Forms.GroupBox gbAlignment;
        private System.Windows.Forms.ComboBox TextAlignmentOptions;
        private System.Windows.Forms.Button TextAlignApply;

    }
}
