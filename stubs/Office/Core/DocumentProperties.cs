// Stand-in for Office's document properties (Microsoft.Office.Core): a Word stand-in document's custom properties,
// read from and written to the .docx file's custom properties part (docProps/custom.xml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using VT = DocumentFormat.OpenXml.VariantTypes;

namespace Microsoft.Office.Core
{
    public enum MsoDocProperties
    {
        msoPropertyTypeString = 4
    }

    public class DocumentProperties : IEnumerable
    {
        private const string FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";

        private readonly WordprocessingDocument package;

        internal DocumentProperties(WordprocessingDocument package)
        {
            this.package = package;
        }

        /// <summary>
        /// LinkToContent and Type are ignored here, and every value is stored as text. Office
        /// stores the value in the type passed in.
        /// </summary>
        public DocumentProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null)
        {
            var part = package.CustomFilePropertiesPart ?? package.AddCustomFilePropertiesPart();
            if (part.Properties == null)
                part.Properties = new Properties();
            var element = new CustomDocumentProperty { FormatId = FormatId, Name = Name };
            part.Properties.Append(element);
            Renumber(part.Properties);
            var property = new DocumentProperty(element);
            property.Value = Value;
            return property;
        }

        public IEnumerator GetEnumerator() => Items().GetEnumerator();

        private List<DocumentProperty> Items()
        {
            var properties = package.CustomFilePropertiesPart?.Properties;
            if (properties == null)
                return new List<DocumentProperty>();
            return properties.Elements<CustomDocumentProperty>().Select(p => new DocumentProperty(p)).ToList();
        }

        internal static void Renumber(Properties properties)
        {
            int id = 2;
            foreach (var p in properties.Elements<CustomDocumentProperty>())
                p.PropertyId = id++;
        }
    }

    public class DocumentProperty
    {
        private readonly CustomDocumentProperty element;

        internal DocumentProperty(CustomDocumentProperty element)
        {
            this.element = element;
        }

        public string Name => element.Name?.Value;

        public dynamic Value
        {
            // Gives back the stored text. Office gives the value in the property's own type.
            get => element.FirstChild?.InnerText;
            set
            {
                element.RemoveAllChildren();
                object v = value;
                element.Append(new VT.VTLPWSTR(v == null ? "" : v.ToString()));
            }
        }
    }
}
