// Stands in for the contract service's document engine: builds contracts from templates as .docx files, reads and
// edits the .docx files the add-in posts (identifier property, bookmarks, tracked changes) and writes comparison PDFs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.VariantTypes;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ContractService
{
    internal static class Documents
    {
        internal const string IdentifierKey = "SmartContractIdentifier";

        private const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        private static readonly string[] TrackedChangeNames = { "ins", "del", "moveFrom", "moveTo", "rPrChange", "pPrChange", "sectPrChange", "tblPrChange", "trPrChange", "tcPrChange", "cellIns", "cellDel" };

        // The template's title, one paragraph per field ("Title: " and its content control), then each clause as a
        // heading and a body paragraph wrapped in the clause's bookmark; the identifier goes into the custom property.
        public static byte[] BuildContract(Template template, string identifier, Dictionary<string, string> values, IEnumerable<MiniRow> minidatabase)
        {
            using (var stream = new MemoryStream())
            {
                using (var document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
                {
                    var main = document.AddMainDocumentPart();
                    var body = new Body(new Paragraph(new Run(new RunProperties(new Bold(), new FontSize { Val = "32" }), new Text(template.Title))));

                    int controlId = 1000;
                    foreach (var field in template.Fields)
                    {
                        string value = null;
                        if (values == null || !values.TryGetValue(field.Name, out value))
                        {
                            value = field.Default;
                        }

                        body.Append(new Paragraph(new Run(new Text(field.Title + ": ") { Space = SpaceProcessingModeValues.Preserve }), ContentControl(field, value, controlId++, minidatabase)));
                    }

                    int bookmarkId = 0;
                    foreach (var clause in template.Clauses)
                    {
                        body.Append(new Paragraph(new Run(new RunProperties(new Bold()), new Text(clause.Heading))));
                        body.Append(new Paragraph(new BookmarkStart { Name = clause.Bookmark, Id = bookmarkId.ToString() }, new Run(new Text(clause.Text)), new BookmarkEnd { Id = bookmarkId.ToString() }));
                        bookmarkId++;
                    }

                    main.Document = new Document(body);

                    // Word keeps a content control's placeholder text as a building block of the glossary document.
                    var glossary = main.AddNewPart<GlossaryDocumentPart>();
                    glossary.GlossaryDocument = new GlossaryDocument(new DocParts(template.Fields.Select(f => new DocPart(
                        new DocPartProperties(
                            new DocPartName { Val = f.Name },
                            new Category(new Name { Val = "General" }, new Gallery { Val = DocPartGalleryValues.Placeholder }),
                            new DocPartTypes(new DocPartType { Val = DocPartValues.SdtPlaceholder }),
                            new Behaviors(new Behavior { Val = DocPartBehaviorValues.Content }),
                            new DocPartId { Val = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}" }),
                        new DocPartBody(new Paragraph(new Run(new Text(f.Placeholder))))))));

                    SetCustomProperty(document, IdentifierKey, identifier);
                }

                return stream.ToArray();
            }
        }

        private static SdtRun ContentControl(Field field, string value, int id, IEnumerable<MiniRow> minidatabase)
        {
            bool empty = string.IsNullOrEmpty(value);
            var properties = new SdtProperties(new SdtAlias { Val = field.Title });
            if (!string.IsNullOrEmpty(field.Tag))
            {
                properties.Append(new Tag { Val = field.Tag });
            }

            properties.Append(new SdtId { Val = id }, new SdtPlaceholder(new DocPartReference { Val = field.Name }));
            if (empty)
            {
                properties.Append(new ShowingPlaceholder());
            }

            if (field.DropDown)
            {
                var list = new SdtContentDropDownList();
                foreach (string item in field.Items)
                {
                    list.Append(new ListItem { DisplayText = item, Value = item });
                }

                // A list filled from the minidatabase holds the chosen data set, its value being the data set's ID.
                var lookup = ParseTag(field.Tag);
                var row = empty || lookup == null ? null : minidatabase.FirstOrDefault(r => r.Table == lookup.Item1 && r.Values.ContainsKey(lookup.Item2) && r.Values[lookup.Item2] == value);
                if (row != null)
                {
                    list.Append(new ListItem { DisplayText = value, Value = row.Id.ToString() });
                }

                properties.Append(list);
            }
            else
            {
                properties.Append(new SdtContentText());
            }

            return new SdtRun(properties, new SdtContentRun(new Run(new Text(empty ? field.Placeholder : value) { Space = SpaceProcessingModeValues.Preserve })));
        }

        // "YES#Vessels(Name)#SYSTEM" -> (Vessels, Name)
        internal static Tuple<string, string> ParseTag(string tag)
        {
            var match = Regex.Match(tag ?? "", @"^\w+#(\w+)\((\w+)\)#");
            return match.Success ? Tuple.Create(match.Groups[1].Value, match.Groups[2].Value) : null;
        }

        public static void SetCustomProperty(WordprocessingDocument document, string name, string value)
        {
            var part = document.CustomFilePropertiesPart ?? document.AddCustomFilePropertiesPart();
            if (part.Properties == null)
            {
                part.Properties = new Properties();
            }

            part.Properties.Elements<CustomDocumentProperty>().FirstOrDefault(p => p.Name == name)?.Remove();
            int propertyId = part.Properties.Elements<CustomDocumentProperty>().Select(p => p.PropertyId.Value).DefaultIfEmpty(1).Max() + 1;
            part.Properties.Append(new CustomDocumentProperty(new VTLPWSTR(value)) { FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}", PropertyId = propertyId, Name = name });
        }

        public static bool IsDocx(byte[] content)
        {
            try
            {
                using (var document = WordprocessingDocument.Open(new MemoryStream(content), false))
                {
                    return document.MainDocumentPart?.Document?.Body != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        // The document identifier held by a .docx; null for anything else.
        public static string ReadIdentifier(byte[] content)
        {
            try
            {
                using (var document = WordprocessingDocument.Open(new MemoryStream(content), false))
                {
                    return document.CustomFilePropertiesPart?.Properties?.Elements<CustomDocumentProperty>().FirstOrDefault(p => p.Name == IdentifierKey)?.InnerText;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static List<string> Paragraphs(byte[] content)
        {
            using (var document = WordprocessingDocument.Open(new MemoryStream(content), false))
            {
                return document.MainDocumentPart.Document.Body.Descendants<Paragraph>()
                    .Select(p => string.Concat(p.Descendants<Text>().Select(t => t.Text)).Trim())
                    .Where(t => t.Length > 0).ToList();
            }
        }

        public static List<string> Bookmarks(byte[] content)
        {
            using (var document = WordprocessingDocument.Open(new MemoryStream(content), false))
            {
                return document.MainDocumentPart.Document.Body.Descendants<BookmarkStart>().Select(b => b.Name.Value)
                    .Where(n => !n.StartsWith("_") && !n.StartsWith("bscrev_")).Distinct().ToList();
            }
        }

        public static byte[] Edit(byte[] content, Action<WordprocessingDocument> edit)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(content, 0, content.Length);
                using (var document = WordprocessingDocument.Open(stream, true))
                {
                    edit(document);
                }

                return stream.ToArray();
            }
        }

        // Replaces what lies between a bookmark's start and end (within its paragraph) with text; false when absent.
        public static bool ReplaceBookmarkText(WordprocessingDocument document, string bookmark, string text)
        {
            var body = document.MainDocumentPart.Document.Body;
            var start = body.Descendants<BookmarkStart>().FirstOrDefault(b => b.Name == bookmark);
            if (start == null)
            {
                return false;
            }

            var end = body.Descendants<BookmarkEnd>().FirstOrDefault(b => b.Id == start.Id.Value);
            foreach (var element in start.ElementsAfter().TakeWhile(e => e != end).ToList())
            {
                element.Remove();
            }

            start.InsertAfterSelf(new Run(new Text(text) { Space = SpaceProcessingModeValues.Preserve }));
            return true;
        }

        // Sets the author of every tracked change in the main document; returns how many there are.
        public static int SetRevisionsAuthor(WordprocessingDocument document, string author)
        {
            var changes = document.MainDocumentPart.Document.Descendants()
                .Where(e => e.NamespaceUri == WordNamespace && TrackedChangeNames.Contains(e.LocalName) && e.GetAttributes().Any(a => a.LocalName == "id")).ToList();
            foreach (var change in changes)
            {
                change.SetAttribute(new OpenXmlAttribute("w", "author", WordNamespace, author));
            }

            return changes.Count;
        }

        // A one-font PDF (A4, Helvetica) with the lines, wrapped at 95 characters, 50 lines a page.
        public static byte[] Pdf(IEnumerable<string> lines)
        {
            var wrapped = new List<string>();
            foreach (string line in lines)
            {
                string rest = new string(line.Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
                do
                {
                    int cut = rest.Length <= 95 ? rest.Length : Math.Max(rest.LastIndexOf(' ', 95), 60);
                    wrapped.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart();
                }
                while (rest.Length > 0);
            }

            var pages = Enumerable.Range(0, Math.Max(1, (wrapped.Count + 49) / 50)).Select(p => wrapped.Skip(p * 50).Take(50).ToList()).ToList();
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            for (int i = 0; i < pages.Count; i++)
            {
                string stream = "BT /F1 10 Tf 14 TL 50 792 Td\n" + string.Concat(pages[i].Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n")) + "ET";
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + stream.Length + " >>\nstream\n" + stream + "\nendstream");
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }

            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }

            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
