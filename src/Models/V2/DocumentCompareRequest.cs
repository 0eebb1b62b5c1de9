namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// File1 is the base and File2 is compared against it. The result comes back as one document
    /// holding the revisions.
    /// </summary>
    public class DocumentCompareRequest
    {
        /// <summary>
        /// File to which changes need to be compared to
        /// </summary>
        public ClientFile File1 { get; set; }
        /// <summary>
        /// File that needs to be compared
        /// </summary>
        public ClientFile File2 { get; set; }
    }

    public class DocumentCompareResponse : BaseResponseModel
    {
        /// <summary>
        /// The document that has the compared revisions
        /// </summary>
        public ClientFile ResultDocument { get; set; }
    }
}
