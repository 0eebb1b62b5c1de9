/*
 * Turns clicks on the control's buttons into formatting changes on the current Word selection,
 * reached through Globals.ThisAddIn.Application. The Basic tab handlers each act alone: they step
 * indent, line spacing or font size by one unit, set alignment or decoration from a drop-down, or
 * paste clipboard text. The Advanced tab works in two steps. Inspect reads six properties of the
 * selection into checkable tree nodes, and Apply later writes the checked ones onto whatever is
 * selected at that time. The two drop-downs need an item selected before their Apply handlers run,
 * which Load provides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public partial class EditorFunctions : UserControl
    {

        public EditorFunctions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both drop-downs start with no item selected. Picking index 0 (Left and None) makes the
        /// first Apply click match a switch case instead of falling through and doing nothing.
        /// </summary>
        private void EditorFunctions_Load(object sender, EventArgs e)
        {
            TextAlignmentOptions.SelectedIndex = 0;
            TextDecorationOptions.SelectedIndex = 0;
           
        }
        private void TextIndentIncrease_Click(object sender, EventArgs e)
        {
            // IndentCharWidth takes a count of characters, so each click moves the indent by one
            // character width; the decrease handler passes -1.
            Globals.ThisAddIn.Application.Selection.ParagraphFormat.IndentCharWidth(1);
        }

        private void TextIndentDecrease_Click(object sender, EventArgs e)
        {
            Globals.ThisAddIn.Application.Selection.ParagraphFormat.IndentCharWidth(-1);
        }

        private void LineSpacingIncrease_Click(object sender, EventArgs e)
        {
           
            // Line spacing is in points, so each click adds one point. Decrease stops at one
            // point, which Word still accepts.
            Globals.ThisAddIn.Application.Selection.ParagraphFormat.LineSpacing += 1;
        }

        private void LineSpacingDecrease_Click(object sender, EventArgs e)
        {
            if (Globals.ThisAddIn.Application.Selection.ParagraphFormat.LineSpacing > 1)
            {
                Globals.ThisAddIn.Application.Selection.ParagraphFormat.LineSpacing -= 1;
            }
        }

        private void TextSizeIncrease_Click(object sender, EventArgs e)
        {
            Globals.ThisAddIn.Application.Selection.Font.Size += 1;
        }

        private void TextSizeDecrease_Click(object sender, EventArgs e)
        {
            // Size changes by one point per click, and the check stops at 4. From 5, one click
            // gives 4 and further clicks do nothing, while a size of 4.5 would still drop to 3.5.
            if (Globals.ThisAddIn.Application.Selection.Font.Size > 4)
            {
                Globals.ThisAddIn.Application.Selection.Font.Size -= 1;
            }
        }

        private void TextPaste_Click(object sender, EventArgs e)
        {
             // GetText with TextDataFormat.Text reads plain text only; with no text on the
             // clipboard it yields an empty string and nothing is inserted.
             String TextToPaste = System.Windows.Forms.Clipboard.GetText(TextDataFormat.Text);

            //I am unsure what text data format '\n\n' would be. But these two tend to represent line breaks and hard returns :)
            TextToPaste = TextToPaste.Replace("\n\n", "\x0B");
            // This runs after the double-LF pass, so each remaining CR LF pair becomes one
            // vertical tab, which Word treats as a manual line break rather than a new paragraph.
            // For example, a\n\nb\r\nc becomes a, VT, b, VT, c, while a lone \n is left as is.
            TextToPaste = TextToPaste.Replace(Environment.NewLine, "\x0B");
            // InsertAfter puts the text just past the end of the selection's range, so any
            // selected text stays rather than being replaced.
            Globals.ThisAddIn.Application.Selection.Range.InsertAfter(TextToPaste);
            
        }


        private void InspectParagraph_Click(object sender, EventArgs e)
        {
            
            // Clearing first keeps exactly six nodes at indexes 0 to 5, which
            // ApplyParagraphSettings_Click reads by position. Adding or reordering a node here
            // must be matched there.
            FormatPropertyList.Nodes.Clear();
            FormatPropertyList.Nodes.Add(new TreeNode("First line left Indent: " + Globals.ThisAddIn.Application.Selection.ParagraphFormat.FirstLineIndent));
            // Each Tag keeps the raw value as a string for the Apply step, while the node text
            // adds a label for display. Every node starts checked, so all six properties are
            // copied unless the user unticks some.
            FormatPropertyList.Nodes[0].Tag = Globals.ThisAddIn.Application.Selection.ParagraphFormat.FirstLineIndent.ToString();
            FormatPropertyList.Nodes[0].Checked = true;
            FormatPropertyList.Nodes.Add(new TreeNode("Left Indent: " + Globals.ThisAddIn.Application.Selection.ParagraphFormat.LeftIndent));
            FormatPropertyList.Nodes[1].Tag = Globals.ThisAddIn.Application.Selection.ParagraphFormat.LeftIndent.ToString();
            FormatPropertyList.Nodes[1].Checked = true;
            FormatPropertyList.Nodes.Add(new TreeNode("Alignment: " + Globals.ThisAddIn.Application.Selection.ParagraphFormat.Alignment));
            // Alignment is stored as the enum member name, which Enum.Parse in the Apply handler
            // turns back into the value.
            FormatPropertyList.Nodes[2].Tag = Globals.ThisAddIn.Application.Selection.ParagraphFormat.Alignment.ToString();
            FormatPropertyList.Nodes[2].Checked = true;
            FormatPropertyList.Nodes.Add(new TreeNode("Font Name: " + Globals.ThisAddIn.Application.Selection.Font.Name));
            FormatPropertyList.Nodes[3].Tag = Globals.ThisAddIn.Application.Selection.Font.Name;
            FormatPropertyList.Nodes[3].Checked = true;
            FormatPropertyList.Nodes.Add(new TreeNode("Font Size: " + Globals.ThisAddIn.Application.Selection.Font.Size));
            FormatPropertyList.Nodes[4].Tag = Globals.ThisAddIn.Application.Selection.Font.Size.ToString();
            FormatPropertyList.Nodes[4].Checked = true;
            FormatPropertyList.Nodes.Add(new TreeNode("Line spacing: " + Globals.ThisAddIn.Application.Selection.ParagraphFormat.LineSpacing));
            FormatPropertyList.Nodes[5].Tag = Globals.ThisAddIn.Application.Selection.ParagraphFormat.LineSpacing.ToString();
            FormatPropertyList.Nodes[5].Checked = true;

            // The designer leaves Apply disabled, so it only becomes clickable once the six nodes
            // exist to be indexed.
            ApplyParagraphSettings.Enabled = true;
        }

        private void ApplyParagraphSettings_Click(object sender, EventArgs e)
        {
            // Values captured by Inspect are written to the selection current at click time, in
            // node order. If one conversion or assignment throws, the ones before it stay applied,
            // the rest are skipped, and the user sees the message.
            try
            {
                if (FormatPropertyList.Nodes[0].Checked)
                    Globals.ThisAddIn.Application.Selection.ParagraphFormat.FirstLineIndent = Convert.ToSingle(FormatPropertyList.Nodes[0].Tag);
                if (FormatPropertyList.Nodes[1].Checked)
                    Globals.ThisAddIn.Application.Selection.ParagraphFormat.LeftIndent = Convert.ToSingle(FormatPropertyList.Nodes[1].Tag);
                if (FormatPropertyList.Nodes[2].Checked)
                    Globals.ThisAddIn.Application.Selection.ParagraphFormat.Alignment = (Microsoft.Office.Interop.Word.WdParagraphAlignment)Enum.Parse(typeof(Microsoft.Office.Interop.Word.WdParagraphAlignment), FormatPropertyList.Nodes[2].Tag.ToString());
                if (FormatPropertyList.Nodes[3].Checked)
                    Globals.ThisAddIn.Application.Selection.Font.Name= FormatPropertyList.Nodes[3].Tag.ToString();
                // Convert.ToSingle parses with the current culture, the same one ToString used in
                // Inspect, so a value such as 12.5 reads back unchanged.
                if (FormatPropertyList.Nodes[4].Checked)
                    Globals.ThisAddIn.Application.Selection.Font.Size = Convert.ToSingle(FormatPropertyList.Nodes[4].Tag.ToString());
                if (FormatPropertyList.Nodes[5].Checked)
                    Globals.ThisAddIn.Application.Selection.ParagraphFormat.LineSpacing = Convert.ToSingle(FormatPropertyList.Nodes[5].Tag.ToString());
               
            }
            catch (Exception Ex)
            {
                GlobalFunctions.ShowGlobalMessage("Unable to apply formatting", "Unable to apply selected format: " + Ex.Message, false);
            }
        }

        private void TextAlignApply_Click(object sender, EventArgs e)
        {
               // The index follows the combo's item order Left, Center, Right, Justify; any other
               // index matches no case and leaves the alignment unchanged.
               switch (TextAlignmentOptions.SelectedIndex)
            {
                case 0:
                    Globals.ThisAddIn.Application.Selection.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    break;
                case 1:
                    Globals.ThisAddIn.Application.Selection.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    break;
                case 2:
                    Globals.ThisAddIn.Application.Selection.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
                    break;
                case 3:
                    Globals.ThisAddIn.Application.Selection.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphJustify;
                    break;
            }

        }

        private void TextDecorationApply_Click(object sender, EventArgs e)
        {
            //Revisions.Range is false unless the document is in ChangeTracking mode, so
            //we have to manually count the revisions :( Which means we have to iterate through
            //.ThisAddin.Application.ActiveDocument.Revisions (not Selection.Range) to see if this selection includes any revisions.
            GlobalFunctions.SetBusyState(true); //lotsa stuff happening.


            // This becomes true only when some insertion revision wholly contains the selection.
            bool getsHighlight = false;
            Microsoft.Office.Interop.Word.Range selectionRange = Globals.ThisAddIn.Application.Selection.Range;

            // Every revision in the whole document is scanned, stopping at the first insertion
            // that wholly contains the selection. A selection that only partly overlaps a revision, or
            // spans two of them, does not qualify.
            foreach (Microsoft.Office.Interop.Word.Revision rev in Globals.ThisAddIn.Application.ActiveDocument.Revisions)
            {
                // InRange is true when selectionRange lies within rev.Range; deletions and other
                // revision types are passed over even if they cover the selection.
                if (rev.Type == Microsoft.Office.Interop.Word.WdRevisionType.wdRevisionInsert && selectionRange.InRange(rev.Range))
                {
                    getsHighlight = true;
                    break;
                }
            }

            GlobalFunctions.SetBusyState(false);


            // Outside inserted text the handler stops here, before any formatting change.
            if (!getsHighlight)
            {
                System.Windows.Forms.MessageBox.Show("This function is only available on inserted text", "Function unavailable", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
                     

            // The three options exclude each other: each case writes both Italic and
            // StrikeThrough, so choosing one clears the other and None clears both. For example,
            // italic text set to Strike Through ends up non-italic and struck.
            switch (TextDecorationOptions.SelectedIndex)
            {
                case 0:
                    Globals.ThisAddIn.Application.Selection.Range.Italic = 0;
                    Globals.ThisAddIn.Application.Selection.Range.Font.StrikeThrough = 0;
                    break;
                case 1:
                    Globals.ThisAddIn.Application.Selection.Range.Italic = 1;
                    Globals.ThisAddIn.Application.Selection.Range.Font.StrikeThrough = 0;
                    break;
                case 2:
                    Globals.ThisAddIn.Application.Selection.Range.Italic = 0;
                    Globals.ThisAddIn.Application.Selection.Range.Font.StrikeThrough = 1;
                    break;

            }
        }
    }
}
