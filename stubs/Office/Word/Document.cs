// Stand-in for Word's document (Microsoft.Office.Interop.Word): a real .docx held open in memory with
// DocumentFormat.OpenXml. The main story's text is read from the XML as Word would show it (paragraph marks as '\r',
// line breaks as '\x0B'); ranges are start/end offsets into that text. Text the add-in writes goes into the XML and
// is written back to the file on Save; IPersistFile.Save writes a copy. Formatting set through ranges stays in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    public class Document : _Document, IPersistFile
    {
        private readonly Application application;
        private readonly MemoryStream stream;
        private readonly WordprocessingDocument package;
        private readonly Dictionary<string, ContentControl> controls = new Dictionary<string, ContentControl>();
        private readonly Stack<string> undoStack = new Stack<string>();
        private readonly Dictionary<(int, int), Font> fonts = new Dictionary<(int, int), Font>();
        private readonly Dictionary<(int, int), ParagraphFormat> paragraphFormats = new Dictionary<(int, int), ParagraphFormat>();
        private readonly Dictionary<string, Style> styles = new Dictionary<string, Style>();
        private int undoGeneration = -1;
        private bool closed;

        internal Microsoft.Office.Tools.Word.Document Extended;

        internal Document(Application application, string fullName, byte[] content)
        {
            this.application = application;
            FullName = fullName;
            stream = new MemoryStream();
            stream.Write(content, 0, content.Length);
            stream.Position = 0;
            package = WordprocessingDocument.Open(stream, true);
            ActiveWindow = new Window(this);
        }

        public event DocumentEvents2_ContentControlOnEnterEventHandler ContentControlOnEnter;

        public event DocumentEvents2_ContentControlOnExitEventHandler ContentControlOnExit;

        public string FullName { get; private set; }

        public string Name => System.IO.Path.GetFileName(FullName);

        /// <summary>The folder of the file; empty for a document never saved.</summary>
        public string Path => System.IO.Path.IsPathRooted(FullName) ? System.IO.Path.GetDirectoryName(FullName) : "";

        public bool Saved { get; set; } = true;

        public Window ActiveWindow { get; }

        public Bookmarks Bookmarks => new Bookmarks(Body.Descendants<W.BookmarkStart>().Where(b => b.Name != null && !b.Name.Value.StartsWith("_")).Select(b => new Bookmark(this, b.Name.Value)).ToList());

        public ContentControls ContentControls => new ContentControls(ScanControls());

        public dynamic CustomDocumentProperties => new DocumentProperties(package);

        public Revisions Revisions
        {
            get
            {
                var map = Map();
                // Only tracked insertions (w:ins) are listed. Deletions and formatting changes,
                // which Word's Revisions also holds, never appear here.
                return new Revisions(Body.Descendants<W.InsertedRun>().Select(i => new Revision(this, i.Author?.Value, map.Spans[i].Start, map.Spans[i].End)).ToList());
            }
        }

        public Styles Styles
        {
            get
            {
                var elements = package.MainDocumentPart.StyleDefinitionsPart?.Styles?.Elements<W.Style>() ?? Enumerable.Empty<W.Style>();
                var list = new List<Style>();
                foreach (var element in elements)
                {
                    var name = element.StyleName?.Val?.Value ?? element.StyleId?.Value;
                    if (!styles.TryGetValue(name, out var style))
                        styles[name] = style = new Style(name);
                    list.Add(style);
                }
                return new Styles(list);
            }
        }

        public Range Content => new Range(this, 0, TextLength);

        public WdProtectionType ProtectionType
        {
            get
            {
                var protection = package.MainDocumentPart.DocumentSettingsPart?.Settings?.GetFirstChild<W.DocumentProtection>();
                if (protection?.Edit == null || protection.Enforcement == null || !protection.Enforcement.Value)
                    return WdProtectionType.wdNoProtection;
                var edit = protection.Edit.Value;
                if (edit == W.DocumentProtectionValues.ReadOnly)
                    return WdProtectionType.wdAllowOnlyReading;
                if (edit == W.DocumentProtectionValues.Comments)
                    return WdProtectionType.wdAllowOnlyComments;
                if (edit == W.DocumentProtectionValues.TrackedChanges)
                    return WdProtectionType.wdAllowOnlyRevisions;
                if (edit == W.DocumentProtectionValues.Forms)
                    return WdProtectionType.wdAllowOnlyFormFields;
                return WdProtectionType.wdNoProtection;
            }
        }

        internal W.Body Body => package.MainDocumentPart.Document.Body;

        internal int TextLength => Map().Text.Length;

        public Range Range(object Start = null, object End = null)
        {
            int length = TextLength;
            return new Range(this, Start is int s ? s : 0, End is int e ? e : length);
        }

        public void Protect(WdProtectionType Type, object NoReset)
        {
            var settingsPart = package.MainDocumentPart.DocumentSettingsPart ?? package.MainDocumentPart.AddNewPart<DocumentSettingsPart>();
            if (settingsPart.Settings == null)
                settingsPart.Settings = new W.Settings();
            // Any protection already there is replaced without a check; Word raises an error when
            // Protect is called on a document that is already protected. NoReset is ignored.
            settingsPart.Settings.RemoveAllChildren<W.DocumentProtection>();
            if (Type == WdProtectionType.wdNoProtection)
                return;
            var edit = Type == WdProtectionType.wdAllowOnlyReading ? W.DocumentProtectionValues.ReadOnly
                : Type == WdProtectionType.wdAllowOnlyComments ? W.DocumentProtectionValues.Comments
                : Type == WdProtectionType.wdAllowOnlyRevisions ? W.DocumentProtectionValues.TrackedChanges
                : W.DocumentProtectionValues.Forms;
            settingsPart.Settings.AddChild(new W.DocumentProtection { Edit = edit, Enforcement = true }, false);
            Saved = false;
        }

        /// <summary>Undoes the last change to the text or content controls (a custom undo record counts as one).</summary>
        public bool Undo()
        {
            // Each call undoes exactly one step. There is no Times argument as in Word's Undo.
            if (undoStack.Count == 0)
                return false;
            var body = Body;
            body.Parent.ReplaceChild(new W.Body(undoStack.Pop()), body);
            EndChange();
            return true;
        }

        public void Save()
        {
            if (!application.BeforeSave(this))
                return;
            // A document that was never saved is left unwritten, and no error is raised. In Word,
            // Save on such a document asks for a file name first.
            if (Path.Length == 0)
                return;
            WriteTo(FullName);
            Saved = true;
        }

        public void Close()
        {
            // Close takes no SaveChanges argument and never writes the file, so unsaved changes
            // are dropped. Word prompts for them or follows SaveChanges.
            if (closed)
                return;
            closed = true;
            package.Dispose();
            application.Closed(this);
        }

        internal void RaiseEnter(ContentControl control)
        {
            Application.Raise(() => ContentControlOnEnter?.Invoke(control));
            foreach (var extended in control.Extended.ToList())
                Application.Raise(extended.OnEntering);
        }

        internal bool RaiseExit(ContentControl control)
        {
            bool cancel = false;
            Application.Raise(() => ContentControlOnExit?.Invoke(control, ref cancel));
            foreach (var extended in control.Extended.ToList())
                Application.Raise(extended.OnExiting);
            return !cancel;
        }

        internal void WriteTo(string path)
        {
            package.Save();
            using (var file = File.Create(path))
            using (package.Clone(file))
            {
            }
        }

        internal static byte[] Blank()
        {
            using (var memory = new MemoryStream())
            {
                using (var blank = WordprocessingDocument.Create(memory, WordprocessingDocumentType.Document))
                {
                    blank.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph()));
                }
                return memory.ToArray();
            }
        }

        internal Font FontOf(int start, int end)
        {
            // Font objects are cached per exact (start, end) pair and never written to the XML.
            // Another range over the same text gets a separate, blank Font. In Word, a range's
            // Font reflects the formatting the text actually has.
            if (!fonts.TryGetValue((start, end), out var font))
                fonts[(start, end)] = font = new Font();
            return font;
        }

        internal ParagraphFormat ParagraphFormatOf(int start, int end)
        {
            if (!paragraphFormats.TryGetValue((start, end), out var format))
                paragraphFormats[(start, end)] = format = new ParagraphFormat();
            return format;
        }

        internal void ScrollIntoView(Range range)
        {
            application.OnScrollRequested(this, range);
        }

        internal void SelectionChanged()
        {
            application.OnContentChanged();
        }

        #region Content controls

        internal List<ContentControl> ScanControls()
        {
            var list = new List<ContentControl>();
            var seen = new HashSet<string>();
            foreach (var sdt in Body.Descendants<W.SdtElement>().ToList())
            {
                var properties = sdt.SdtProperties ?? sdt.PrependChild(new W.SdtProperties());
                var idElement = properties.GetFirstChild<W.SdtId>();
                if (idElement?.Val == null || seen.Contains(IdOf(sdt)))
                {
                    properties.RemoveAllChildren<W.SdtId>();
                    ContentControl.InsertProperty(properties, new W.SdtId { Val = NewId(seen) });
                }
                var id = IdOf(sdt);
                seen.Add(id);
                if (!controls.TryGetValue(id, out var control))
                    controls[id] = control = new ContentControl(this, id);
                list.Add(control);
            }
            return list;
        }

        internal W.SdtElement FindSdt(string id)
        {
            return closed ? null : Body.Descendants<W.SdtElement>().FirstOrDefault(s => IdOf(s) == id);
        }

        private static string IdOf(W.SdtElement sdt)
        {
            var val = sdt.SdtProperties?.GetFirstChild<W.SdtId>()?.Val;
            return val == null ? null : unchecked((uint)val.Value).ToString();
        }

        private static int NewId(HashSet<string> seen)
        {
            var random = new Random();
            int id;
            do
                id = random.Next(1, int.MaxValue);
            while (seen.Contains(id.ToString()));
            return id;
        }

        /// <summary>The text a content control shows while it is empty: its placeholder building block's text.</summary>
        internal string PlaceholderTextOf(string docPartName)
        {
            var glossary = package.MainDocumentPart.GlossaryDocumentPart?.GlossaryDocument;
            var docPart = glossary?.Descendants<W.DocPart>().FirstOrDefault(d => d.DocPartProperties?.GetFirstChild<W.DocPartName>()?.Val?.Value == docPartName);
            var text = docPart?.DocPartBody?.InnerText;
            return string.IsNullOrEmpty(text) ? "Click or tap here to enter text." : text;
        }

        #endregion

        #region Text

        /// <summary>The main story's text and where each piece of it sits in the XML.</summary>
        internal sealed class TextMap
        {
            internal readonly StringBuilder Text = new StringBuilder();
            internal readonly List<KeyValuePair<W.Text, int>> Texts = new List<KeyValuePair<W.Text, int>>();
            internal readonly List<KeyValuePair<OpenXmlElement, int>> Marks = new List<KeyValuePair<OpenXmlElement, int>>();
            internal readonly List<KeyValuePair<W.Paragraph, int>> Paragraphs = new List<KeyValuePair<W.Paragraph, int>>();
            internal readonly Dictionary<OpenXmlElement, (int Start, int End)> Spans = new Dictionary<OpenXmlElement, (int Start, int End)>();
            internal readonly Dictionary<string, int> BookmarkStarts = new Dictionary<string, int>();
            internal readonly Dictionary<string, int> BookmarkEnds = new Dictionary<string, int>();
        }

        internal TextMap Map()
        {
            var map = new TextMap();
            Walk(Body, map);
            return map;
        }

        private static void Walk(OpenXmlElement parent, TextMap map)
        {
            foreach (var child in parent.ChildElements)
            {
                switch (child)
                {
                    case W.Text text:
                        map.Texts.Add(new KeyValuePair<W.Text, int>(text, map.Text.Length));
                        map.Text.Append(text.Text);
                        break;
                    case W.TabChar _:
                        map.Marks.Add(new KeyValuePair<OpenXmlElement, int>(child, map.Text.Length));
                        map.Text.Append('\t');
                        break;
                    case W.Break _:
                    case W.CarriageReturn _:
                        map.Marks.Add(new KeyValuePair<OpenXmlElement, int>(child, map.Text.Length));
                        map.Text.Append('\x0B');
                        break;
                    case W.Paragraph paragraph:
                        Walk(paragraph, map);
                        map.Paragraphs.Add(new KeyValuePair<W.Paragraph, int>(paragraph, map.Text.Length));
                        map.Text.Append('\r');
                        break;
                    case W.BookmarkStart start:
                        map.BookmarkStarts[start.Id] = map.Text.Length;
                        break;
                    case W.BookmarkEnd end:
                        map.BookmarkEnds[end.Id] = map.Text.Length;
                        break;
                    case W.SdtElement _:
                    case W.InsertedRun _:
                        int begin = map.Text.Length;
                        Walk(child, map);
                        int finish = map.Text.Length;
                        if (finish > begin && map.Text[finish - 1] == '\r')
                            finish--;
                        map.Spans[child] = (begin, finish);
                        break;
                    case AlternateContent _:
                    case W.Drawing _:
                    case W.Picture _:
                        break;
                    default:
                        if (!child.LocalName.EndsWith("Pr"))
                            Walk(child, map);
                        break;
                }
            }
        }

        internal string GetText(int start, int end)
        {
            var text = Map().Text;
            start = Math.Max(0, Math.Min(start, text.Length));
            end = Math.Max(start, Math.Min(end, text.Length));
            return text.ToString(start, end - start);
        }

        /// <summary>Replaces the text between start and end; returns where the new text ends.</summary>
        internal int ReplaceText(int start, int end, string value)
        {
            value = value ?? "";
            BeginChange();
            var map = Map();
            // Nothing can follow the document's last paragraph mark.
            int last = Math.Max(0, map.Text.Length - 1);
            end = Math.Min(end, last);
            start = Math.Min(start, end);
            W.Text target = null;
            int offset = 0;
            bool inserting = start == end;
            foreach (var pair in map.Texts)
            {
                var node = pair.Key;
                int nodeStart = pair.Value;
                int nodeEnd = nodeStart + node.Text.Length;
                if (target == null && (inserting ? nodeStart < start && start <= nodeEnd : nodeStart <= start && start < nodeEnd))
                {
                    target = node;
                    offset = start - nodeStart;
                }
                int from = Math.Max(start, nodeStart);
                int to = Math.Min(end, nodeEnd);
                if (from < to)
                    SetText(node, node.Text.Remove(from - nodeStart, to - from));
            }
            foreach (var mark in map.Marks.Where(m => m.Value >= start && m.Value < end))
                mark.Key.Remove();
            foreach (var paragraph in map.Paragraphs.Where(p => p.Value >= start && p.Value < end).Reverse())
            {
                var next = paragraph.Key.NextSibling() as W.Paragraph;
                if (next == null)
                    continue;
                foreach (var child in next.ChildElements.Where(c => !(c is W.ParagraphProperties)).ToList())
                {
                    child.Remove();
                    paragraph.Key.Append(child);
                }
                next.Remove();
            }
            if (target == null)
            {
                var found = map.Texts.FirstOrDefault(p => p.Value <= start && start <= p.Value + p.Key.Text.Length);
                target = found.Key;
                offset = start - found.Value;
            }
            if (value.Length > 0)
            {
                if (target == null)
                {
                    var paragraph = map.Paragraphs.FirstOrDefault(p => p.Value >= start).Key ?? Body.AppendChild(new W.Paragraph());
                    target = new W.Text();
                    paragraph.AppendChild(new W.Run(target));
                    offset = 0;
                }
                InsertInto(target, offset, value);
            }
            EndChange();
            return start + value.Length;
        }

        /// <summary>Puts text into a text node at offset; line breaks in it become w:br elements of the same run.</summary>
        internal static void InsertInto(W.Text node, int offset, string value)
        {
            var parts = value.Replace("\r\n", "\n").Split('\x0B', '\r', '\n');
            var before = node.Text.Substring(0, offset);
            var after = node.Text.Substring(offset);
            SetText(node, before + parts[0] + (parts.Length == 1 ? after : ""));
            OpenXmlElement last = node;
            for (int i = 1; i < parts.Length; i++)
            {
                last = last.InsertAfterSelf(new W.Break());
                var text = new W.Text();
                SetText(text, parts[i] + (i == parts.Length - 1 ? after : ""));
                last = last.InsertAfterSelf(text);
            }
        }

        internal static void SetText(W.Text node, string value)
        {
            node.Text = value;
            node.Space = SpaceProcessingModeValues.Preserve;
        }

        /// <summary>Keeps what the body was before a change, so Undo can restore it. Changes made while one custom
        /// undo record is open are kept as one.</summary>
        internal void BeginChange()
        {
            var record = application.UndoRecord;
            if (record.IsRecordingCustomRecord && undoGeneration == record.Generation)
                return;
            undoGeneration = record.IsRecordingCustomRecord ? record.Generation : -1;
            undoStack.Push(Body.OuterXml);
        }

        internal void EndChange()
        {
            Saved = false;
            application.OnContentChanged();
        }

        #endregion

        #region IPersistFile

        void IPersistFile.GetClassID(out Guid pClassID)
        {
            // This stub reports an empty class ID. In Word, a document gives its own CLSID.
            pClassID = Guid.Empty;
        }

        int IPersistFile.IsDirty() => Saved ? 1 : 0;

        void IPersistFile.Load(string pszFileName, int dwMode)
        {
            // Loading a file through IPersistFile always throws here, where Word's document loads
            // it.
            throw new NotSupportedException();
        }

        /// <summary>Writes a copy of the document to the file; with fRemember the document then is that file.</summary>
        void IPersistFile.Save(string pszFileName, bool fRemember)
        {
            WriteTo(pszFileName);
            if (fRemember)
            {
                FullName = System.IO.Path.GetFullPath(pszFileName);
                Saved = true;
                application.OnContentChanged();
            }
        }

        void IPersistFile.SaveCompleted(string pszFileName)
        {
        }

        void IPersistFile.GetCurFile(out string ppszFileName)
        {
            ppszFileName = FullName;
        }

        #endregion
    }

    public class Window
    {
        private readonly Document document;

        internal Window(Document document)
        {
            this.document = document;
            Selection = new Selection(document);
        }

        public Selection Selection { get; }

        public void ScrollIntoView(object obj)
        {
            if (obj is Range range)
                document.ScrollIntoView(range);
        }
    }

    public class Bookmarks : IEnumerable
    {
        private readonly List<Bookmark> items;

        internal Bookmarks(List<Bookmark> items)
        {
            this.items = items;
        }

        public Bookmark this[object Index] => Index is int i ? items[i - 1] : items.FirstOrDefault(b => string.Equals(b.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("The requested member of the collection does not exist.");

        public bool Exists(string Name) => items.Any(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Bookmark
    {
        private readonly Document document;

        internal Bookmark(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; }

        public Range Range
        {
            get
            {
                var start = Start();
                var map = document.Map();
                int begin = map.BookmarkStarts.TryGetValue(start.Id, out var b) ? b : 0;
                int end = map.BookmarkEnds.TryGetValue(start.Id, out var e) ? e : begin;
                return new Range(document, begin, end);
            }
        }

        public void Delete()
        {
            var start = Start();
            foreach (var end in document.Body.Descendants<W.BookmarkEnd>().Where(e => e.Id?.Value == start.Id?.Value).ToList())
                end.Remove();
            start.Remove();
            document.EndChange();
        }

        private W.BookmarkStart Start()
        {
            return document.Body.Descendants<W.BookmarkStart>().FirstOrDefault(b => b.Name?.Value == Name) ?? throw new InvalidOperationException("The bookmark " + Name + " no longer exists.");
        }
    }

    public class Revisions : IEnumerable
    {
        private readonly List<Revision> items;

        internal Revisions(List<Revision> items)
        {
            this.items = items;
        }

        public Revision this[int Index] => items[Index - 1];

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A tracked insertion (w:ins).</summary>
    public class Revision
    {
        internal Revision(Document document, string author, int start, int end)
        {
            Author = author ?? "";
            Range = new Range(document, start, end);
        }

        public string Author { get; }

        public Range Range { get; }

        public WdRevisionType Type => WdRevisionType.wdRevisionInsert;
    }

    public class Styles : IEnumerable
    {
        private readonly List<Style> items;

        internal Styles(List<Style> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Style
    {
        internal Style(string name)
        {
            NameLocal = name;
        }

        public string NameLocal { get; }

        public Font Font { get; } = new Font();
    }
}
