namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// BookmarkName may be null when the replacement was not tied to a bookmark.
    /// </summary>
    public class DocumentReplaceContentResponse : BaseResponseModel
    {
        /// <summary>
        /// Result document file where the content was replaced
        /// </summary>
        public ClientFile ResultFile { get; set; }

        /// <summary>
        /// (Optional) Bookmark name of bookmark where the content was replaced
        /// </summary>
        public string BookmarkName { get; set; }
    }
}
