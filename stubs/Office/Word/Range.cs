// Stand-in for Word's ranges and selection (Microsoft.Office.Interop.Word): a range is a start/end offset into the
// document's text; its text is read from and written to the .docx XML. Font and paragraph formatting set through a
// range stay in memory with the document, one set per start/end.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        private readonly Document document;
        private readonly ContentControl owner;

        internal Range(Document document, int start, int end, ContentControl owner = null)
        {
            this.document = document;
            this.owner = owner;
            Start = start;
            End = end;
        }

        public int Start { get; set; }

        public int End { get; set; }

        public string Text
        {
            get => document.GetText(Start, End);
            set
            {
                if (owner != null)
                {
                    owner.SetText(value);
                    var range = owner.Range;
                    Start = range.Start;
                    End = range.End;
                }
                else
                {
                    End = document.ReplaceText(Start, End, value);
                }
            }
        }

        public Font Font => document.FontOf(Start, End);

        public int Italic
        {
            get => Font.Italic;
            set => Font.Italic = value;
        }

        public ParagraphFormat ParagraphFormat => document.ParagraphFormatOf(Start, End);

        public bool InRange(Range Range)
        {
            return Range != null && Range.document == document && Start >= Range.Start && End <= Range.End;
        }

        public void Select()
        {
            document.ActiveWindow.Selection.SetRange(Start, End);
        }

        public void InsertAfter(string Text)
        {
            End = document.ReplaceText(End, End, Text);
        }

        public void InsertBefore(string Text)
        {
            int length = (Text ?? "").Length;
            document.ReplaceText(Start, Start, Text);
            End += length;
        }
    }

    public class Selection
    {
        private readonly Document document;

        internal Selection(Document document)
        {
            this.document = document;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public Range Range => new Range(document, Start, End);

        public Font Font => Range.Font;

        public ParagraphFormat ParagraphFormat => Range.ParagraphFormat;

        public void SetRange(int Start, int End)
        {
            int length = document.TextLength;
            this.Start = Math.Max(0, Math.Min(Start, length));
            this.End = Math.Max(this.Start, Math.Min(End, length));
            document.SelectionChanged();
        }
    }

    public class Font
    {
        /// <summary>
        /// A new Font here reports Calibri at 11 points until something sets it, whatever the text
        /// holds, whereas Word's Font reports the formatting that the range's text actually has.
        /// </summary>
        public string Name { get; set; } = "Calibri";

        public float Size { get; set; } = 11;

        public int Italic { get; set; }

        public int StrikeThrough { get; set; }

        public int Hidden { get; set; }
    }

    public class ParagraphFormat
    {
        private const float CharacterWidth = 5.5f;

        public WdParagraphAlignment Alignment { get; set; } = WdParagraphAlignment.wdAlignParagraphLeft;

        public float LeftIndent { get; set; }

        public float FirstLineIndent { get; set; }

        private float lineSpacing = 12;

        // Word refuses a spacing outside 0.7 to 1584 points
        public float LineSpacing
        {
            get => lineSpacing;
            set => lineSpacing = value >= 0.7f && value <= 1584 ? value : throw new System.Runtime.InteropServices.COMException("Value out of range");
        }

        /// <summary>
        /// This stub counts a fixed 5.5 points per character, whereas Word's indent follows the
        /// width of a character in the paragraph's font.
        /// </summary>
        public void IndentCharWidth(short Count)
        {
            LeftIndent = Math.Max(0, LeftIndent + Count * CharacterWidth);
        }
    }
}
