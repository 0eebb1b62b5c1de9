namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// ErrorIsSecurityError lets the caller tell an access failure apart from other errors. The
    /// file comes back as FileData, a DownloadUrl, or both.
    /// </summary>
    public class DocumentCreateResponse : BaseResponseModel
    {
        public bool ErrorIsSecurityError { get; set; }

        /// <summary>
        /// Request Id of the user
        /// </summary>
        public long TemplateRequestId { get; set; }
        /// <summary>
        /// File name of the document
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// File contents
        /// </summary>
        public byte[] FileData { get; set; }
        /// <summary>
        /// A download URL where the new file can be downloaded
        /// </summary>
        public string DownloadUrl { get; set; }
    }
}
