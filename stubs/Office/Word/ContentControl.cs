// Stand-in for Word's content controls (Microsoft.Office.Interop.Word): each one is a w:sdt element of the .docx,
// found by its w:id; tag, title (alias), type, placeholder, lock, list entries and text are read from and written to
// that element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;
using W14 = DocumentFormat.OpenXml.Office2010.Word;

namespace Microsoft.Office.Interop.Word
{
    public class ContentControls : IEnumerable
    {
        private readonly List<ContentControl> items;

        internal ContentControls(List<ContentControl> items)
        {
            this.items = items;
        }

        public int Count => items.Count;

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class ContentControl
    {
        private readonly Document document;

        internal readonly List<Microsoft.Office.Tools.Word.ContentControl> Extended = new List<Microsoft.Office.Tools.Word.ContentControl>();

        internal ContentControl(Document document, string id)
        {
            this.document = document;
            ID = id;
        }

        public string ID { get; }

        public Document Parent => document;

        public string Tag
        {
            get => Properties.GetFirstChild<W.Tag>()?.Val?.Value ?? "";
            set => SetProperty(string.IsNullOrEmpty(value) ? null : new W.Tag { Val = value });
        }

        /// <summary>
        /// Title is read-only in this stub, while Word's ContentControl.Title can also be set.
        /// </summary>
        public string Title
        {
            get => Properties.GetFirstChild<W.SdtAlias>()?.Val?.Value ?? "";
        }

        public WdContentControlType Type
        {
            get
            {
                foreach (var child in Properties.ChildElements)
                {
                    switch (child)
                    {
                        case W.SdtContentText _:
                            return WdContentControlType.wdContentControlText;
                        case W.SdtContentComboBox _:
                            return WdContentControlType.wdContentControlComboBox;
                        case W.SdtContentDropDownList _:
                            return WdContentControlType.wdContentControlDropdownList;
                        case W.SdtContentDate _:
                            return WdContentControlType.wdContentControlDate;
                        case W.SdtContentPicture _:
                            return WdContentControlType.wdContentControlPicture;
                        case W.SdtContentGroup _:
                            return WdContentControlType.wdContentControlGroup;
                        case W.SdtContentDocPartList _:
                            return WdContentControlType.wdContentControlBuildingBlockGallery;
                        case W14.SdtContentCheckBox _:
                            return WdContentControlType.wdContentControlCheckBox;
                    }
                }
                return WdContentControlType.wdContentControlRichText;
            }
            set
            {
                if (value == Type)
                    return;
                var properties = Properties;
                var items = ListElement?.Elements<W.ListItem>().Select(i => i.CloneNode(true)).ToList() ?? new List<OpenXmlElement>();
                foreach (var child in properties.ChildElements.Where(IsTypeElement).ToList())
                    child.Remove();
                OpenXmlElement element = null;
                // Only the combo box and drop-down list types get a new type element here; any
                // other value just removes the existing one, so the control reads back as rich
                // text. Word gives the control the type that was asked for.
                switch (value)
                {
                    case WdContentControlType.wdContentControlComboBox:
                        element = new W.SdtContentComboBox(items);
                        break;
                    case WdContentControlType.wdContentControlDropdownList:
                        element = new W.SdtContentDropDownList(items);
                        break;
                }
                if (element != null)
                    properties.Append(element);
                document.Saved = false;
            }
        }

        public Range Range
        {
            get
            {
                var element = Element;
                var span = document.Map().Spans[element];
                return new Range(document, span.Start, span.End, this);
            }
        }

        public BuildingBlock PlaceholderText
        {
            get
            {
                var name = Properties.GetFirstChild<W.SdtPlaceholder>()?.GetFirstChild<W.DocPartReference>()?.Val?.Value ?? "";
                return new BuildingBlock(name, document.PlaceholderTextOf(name));
            }
        }

        public bool ShowingPlaceholderText => Properties.GetFirstChild<W.ShowingPlaceholder>() != null;

        public ContentControlListEntries DropdownListEntries => new ContentControlListEntries(this);

        public bool LockContents
        {
            get
            {
                var value = Properties.GetFirstChild<W.Lock>()?.Val?.Value;
                return value == W.LockingValues.ContentLocked || value == W.LockingValues.SdtContentLocked;
            }
            set => SetLock(LockContentControl, value);
        }

        internal bool LockContentControl
        {
            get
            {
                var value = Properties.GetFirstChild<W.Lock>()?.Val?.Value;
                return value == W.LockingValues.SdtLocked || value == W.LockingValues.SdtContentLocked;
            }
        }

        /// <summary>
        /// Setting this only writes or removes the w:temporary flag. SetText never removes the
        /// control when its text is written, unlike Word, which removes a temporary control once
        /// its contents are edited.
        /// </summary>
        public bool Temporary
        {
            get => Properties.GetFirstChild<W.TemporarySdt>() != null;
            set => SetProperty(value ? new W.TemporarySdt() : null, typeof(W.TemporarySdt));
        }

        internal W.SdtElement Element => document.FindSdt(ID) ?? throw new InvalidOperationException("The content control " + ID + " has been deleted.");

        internal W.SdtProperties Properties => Element.SdtProperties;

        internal OpenXmlCompositeElement ListElement => (OpenXmlCompositeElement)Properties.GetFirstChild<W.SdtContentDropDownList>() ?? Properties.GetFirstChild<W.SdtContentComboBox>();

        /// <summary>Writes the control's text; an empty text shows the placeholder again.</summary>
        internal void SetText(string value)
        {
            var element = Element;
            document.BeginChange();
            var content = element.ChildElements.First(c => c.LocalName == "sdtContent");
            bool empty = string.IsNullOrEmpty(value);
            var runProperties = (W.RunProperties)content.Descendants<W.RunProperties>().FirstOrDefault()?.CloneNode(true) ?? new W.RunProperties();
            runProperties.RemoveAllChildren<W.RunStyle>();
            if (empty)
                runProperties.PrependChild(new W.RunStyle { Val = "PlaceholderText" });
            var starts = content.Descendants<W.BookmarkStart>().ToList();
            var ends = content.Descendants<W.BookmarkEnd>().ToList();
            var text = new W.Text();
            Document.SetText(text, "");
            var run = new W.Run();
            if (runProperties.HasChildren)
                run.Append(runProperties);
            run.Append(text);
            Document.InsertInto(text, 0, empty ? PlaceholderText.Value : value);

            OpenXmlElement container = content;
            if (content is W.SdtContentBlock)
            {
                var paragraphProperties = content.Descendants<W.ParagraphProperties>().FirstOrDefault()?.CloneNode(true);
                container = new W.Paragraph();
                if (paragraphProperties != null)
                    container.Append(paragraphProperties);
            }
            content.RemoveAllChildren();
            if (container != content)
                content.Append(container);
            foreach (var start in starts)
                container.Append(start);
            container.Append(run);
            foreach (var end in ends)
                container.Append(end);

            SetProperty(empty ? new W.ShowingPlaceholder() : null, typeof(W.ShowingPlaceholder));
            document.EndChange();
        }

        private void SetLock(bool control, bool contents)
        {
            var value = control && contents ? W.LockingValues.SdtContentLocked : control ? W.LockingValues.SdtLocked : contents ? W.LockingValues.ContentLocked : (W.LockingValues?)null;
            SetProperty(value == null ? null : new W.Lock { Val = value.Value }, typeof(W.Lock));
        }

        /// <summary>Replaces the sdtPr child of the element's type (or of the given type when element is null).</summary>
        private void SetProperty(OpenXmlElement element, Type type = null)
        {
            type = type ?? element.GetType();
            var properties = Properties;
            foreach (var existing in properties.ChildElements.Where(c => c.GetType() == type).ToList())
                existing.Remove();
            if (element != null)
                InsertProperty(properties, element);
            document.Saved = false;
        }

        private static readonly string[] PropertyOrder = { "rPr", "alias", "tag", "id", "lock", "placeholder", "temporary", "showingPlcHdr", "dataBinding", "label", "tabIndex" };

        /// <summary>Puts an sdtPr child where the schema orders it.</summary>
        internal static void InsertProperty(W.SdtProperties properties, OpenXmlElement element)
        {
            int Rank(OpenXmlElement e)
            {
                int index = Array.IndexOf(PropertyOrder, e.LocalName);
                return index < 0 ? PropertyOrder.Length : index;
            }

            var next = properties.ChildElements.FirstOrDefault(c => Rank(c) > Rank(element));
            if (next != null)
                next.InsertBeforeSelf(element);
            else
                properties.Append(element);
        }

        private static bool IsTypeElement(OpenXmlElement element)
        {
            return element is W.SdtContentText || element is W.SdtContentComboBox || element is W.SdtContentDropDownList || element is W.SdtContentDate
                || element is W.SdtContentPicture || element is W.SdtContentGroup || element is W.SdtContentDocPartList || element is W14.SdtContentCheckBox
                || element is W.SdtContentRichText || element is W.SdtContentEquation || element is W.SdtContentCitation || element is W.SdtContentBibliography;
        }
    }

    public class BuildingBlock
    {
        internal BuildingBlock(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }

    public class ContentControlListEntries : IEnumerable
    {
        private readonly ContentControl control;

        internal ContentControlListEntries(ContentControl control)
        {
            this.control = control;
        }

        public ContentControlListEntry this[int Index] => new ContentControlListEntry(control, Items()[Index - 1]);

        /// <summary>Adds an entry at Index (1-based; 0 adds it last). Without a value the value is the text.</summary>
        public ContentControlListEntry Add(string Text, string Value = "", int Index = 0)
        {
            var list = control.ListElement ?? throw new InvalidOperationException("This command is available only for drop-down list and combo box content controls.");
            var item = new W.ListItem { DisplayText = Text, Value = string.IsNullOrEmpty(Value) ? Text : Value };
            var items = Items();
            if (Index >= 1 && Index <= items.Count)
                items[Index - 1].InsertBeforeSelf(item);
            else
                list.Append(item);
            control.Parent.Saved = false;
            return new ContentControlListEntry(control, item);
        }

        public void Clear()
        {
            foreach (var item in Items())
                item.Remove();
            control.Parent.Saved = false;
        }

        public IEnumerator GetEnumerator() => Items().Select(i => new ContentControlListEntry(control, i)).ToList().GetEnumerator();

        private List<W.ListItem> Items() => control.ListElement?.Elements<W.ListItem>().ToList() ?? new List<W.ListItem>();
    }

    public class ContentControlListEntry
    {
        private readonly ContentControl control;
        private readonly W.ListItem item;

        internal ContentControlListEntry(ContentControl control, W.ListItem item)
        {
            this.control = control;
            this.item = item;
        }

        /// <summary>
        /// Text and Value are read-only in this stub. In Word, both can be set on a list entry.
        /// </summary>
        public string Text
        {
            get => item.DisplayText?.Value ?? item.Value?.Value ?? "";
        }

        public string Value
        {
            get => item.Value?.Value ?? "";
        }

        /// <summary>Makes this entry the control's text, as choosing it in the drop-down does.</summary>
        public void Select()
        {
            control.SetText(Text);
        }
    }
}
