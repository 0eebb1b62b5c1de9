/*
 * Shows one print option as a label over a drop-down of its choices, filled by SetOption and read
 * back by GetOption as option and choice codes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls.PrintTypeOptions
{
    public class ChoiceSelection : UserControl
    {
        internal ClientPrintRequestInitializePrintOption _option;
        private IContainer components;
        private Label ChoiceLabel;
        private ComboBox ChoiceSelectionList;

        public ChoiceSelection()
        {
            InitializeComponent();
        }

        public void SetOption(ClientPrintRequestInitializePrintOption option)
        {
            _option = option;
            ChoiceLabel.Text = option.Description;

            // IsDefault != true is false for default choices, and false sorts first, so defaults
            // lead; each group is then ordered by description.
            foreach (var choice in option.ChoiceList.OrderBy(x => x.IsDefault != true).ThenBy(x => x.Description)) ChoiceSelectionList.Items.Add(choice);

            // Selects the default choice, or the first by description if none is default; an empty
            // ChoiceList makes this assignment throw.
            ChoiceSelectionList.SelectedIndex = 0;
        }

        public ClientPrintRequestRuntimeSettingOption GetOption()
        {
            return new ClientPrintRequestRuntimeSettingOption
            {
                OptionCode = _option.Code,
                ChoiceCode = ((ClientPrintRequestInitializePrintOptionChoice) ChoiceSelectionList.SelectedItem).Code
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ChoiceLabel = new Label();
            ChoiceSelectionList = new ComboBox();
            SuspendLayout();

            ChoiceLabel.AutoSize = true;
            ChoiceLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ChoiceLabel.Location = new Point(12, 10);
            ChoiceLabel.Name = "ChoiceLabel";
            ChoiceLabel.Size = new Size(132, 16);
            ChoiceLabel.TabIndex = 0;
            ChoiceLabel.Text = "DefinedAtRuntime";

            ChoiceSelectionList.DropDownStyle = ComboBoxStyle.DropDownList;
            ChoiceSelectionList.FormattingEnabled = true;
            ChoiceSelectionList.Location = new Point(15, 29);
            ChoiceSelectionList.Name = "ChoiceSelectionList";
            ChoiceSelectionList.Size = new Size(354, 21);
            ChoiceSelectionList.TabIndex = 1;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(ChoiceSelectionList);
            Controls.Add(ChoiceLabel);
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "ChoiceSelection";
            Size = new Size(380, 59);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
