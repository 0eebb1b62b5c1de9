using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Per-document permissions. Every flag defaults to false, so a missing field in the payload
    /// denies that action, including AccessAllowed. Both lists start empty rather than null, so a
    /// document with no save triggers or content control groups can be iterated directly.
    /// </summary>
    public class DocumentState 
    {
        /// <summary>
        /// Is the user allowed to print the final copy of the document?
        /// </summary>
        public bool AllowPrintFinal { get; set; }

        /// <summary>
        /// Is the user allowed to print the document while working with it (no revisions, formatted)
        /// </summary>
        public bool AllowPrintWorkingCopy { get; set; }
        /// <summary>
        /// Is the user allowed to reverse changes that are done to the contract
        /// </summary>
        public bool AllowReverseChanges { get; set; }
        /// <summary>
        /// Is the user allowed to change the author of the revisions in the document
        /// </summary>
        public bool AllowAuthorChange { get; set; }
        /// <summary>
        /// Is the user allowed to compare this document to another version that's is in the customer storage
        /// </summary>
        public bool AllowCompare { get; set; }
        /// <summary>
        /// Is the user allowed to insert rider clauses to this document?
        /// </summary>
        public bool AllowRiderClauseInsertion { get; set; }
        /// <summary>
        /// Is the user allowed to access the document. If not, then show error
        /// </summary>
        public bool AccessAllowed { get; set; }
        /// <summary>
        /// List of bookmarks that are configured to trigger each time the document is saved.
        /// This list can be empty if no bookmarks are configured for any save events.
        /// </summary>
        public List<string> DocumentChangeTriggerList { get; set; } = new List<string>();
        /// <summary>
        /// List of all the xml chunk creators that are configured for the contract. This list can be
        /// empty if there aren't any chunk controllers associated with the templates
        /// </summary>
        public List<TemplateVersionContentControlGroup> ContentControlGroups { get; set; } = new List<TemplateVersionContentControlGroup>();
    }
}
