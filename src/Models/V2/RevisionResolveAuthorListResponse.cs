using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Sends the whole document as bytes.
    /// </summary>
    public class RevisionResolveAuthorListRequest
    {
        /// <summary>
        /// Content of the file that needs to have authors modified
        /// </summary>
        public byte[] FileContent { get; set; }
    }

    /// <summary>
    /// RevisionSummary is a public field, not a property, and starts empty. It maps each author
    /// name to that author's revisions.
    /// </summary>
    public class RevisionResolveAuthorListResponse : BaseResponseModel
    {
        /// <summary>
        /// A dictionary of authors who can resolve revisions in the document. The key is the name of the author, and the value is array of strings that summarise the revisions available.
        /// </summary>
        public Dictionary<string,List<AuthorRevision>> RevisionSummary = new Dictionary<string, List<AuthorRevision>>();
    }

    /// <summary>
    /// Describes one revision and the node type that holds it.
    /// </summary>
    public class AuthorRevision
    {
        public string RevisionType { get; set; }
        public string ParentNodeType { get; set; }
    }
}
