/*
 * A request keyed by a document key, and one link's bookmark, title, description and target, used
 * to build link rows.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class DocumentLinkRequest
    {
        public string DocumentKey { get; set; }
    }

    public class DocumentLinkViewModel
    {
        public string Bookmark { get; set; }
        public string LinkTitle { get; set; }
        public string LinkDescription { get; set; }
        public string LinkTarget { get; set; }
    }
}
