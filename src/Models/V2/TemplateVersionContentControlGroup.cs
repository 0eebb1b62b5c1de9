/*
 * Links two content control identifiers under a template version; both identifiers default to
 * empty strings, not null.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class TemplateVersionContentControlGroup
    {
        public long Id { get; set; }
        public long TemplateVersionId { get; set; }
        public string FirstContentControlIdentifier { get; set; } = "";
        public string SecondContentControlIdenfitier { get; set; }= "";
    }
}
