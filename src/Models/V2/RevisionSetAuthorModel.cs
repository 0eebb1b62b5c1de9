namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{

    /// <summary>
    /// AuthorName is the author whose revisions are renamed. The whole document travels as bytes.
    /// </summary>
    public class RevisionSetAuthorRequest
    {
        /// <summary>
        /// Content of the file that needs to have authors modified
        /// </summary>
        public byte[] FileContent { get; set; }
        /// <summary>
        /// Name of the authors whose name needs to be changed
        /// </summary>
        public string AuthorName { get; set; }
    }

    public class RevisionSetAuthorResponse : BaseResponseModel
    {
        /// <summary>
        /// The changes revisions data
        /// </summary>
        public byte[] FileData { get; set; }
    }
}
