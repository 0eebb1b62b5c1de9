namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Rider clause responses share BaseResponseModel. FileData holds the whole changed document
    /// and may be null when the operation fails.
    /// </summary>
    public class RiderClausesAcceptRevisionsResponse : BaseResponseModel
    {
        /// <summary>
        /// File data where the revisions have been accepted
        /// </summary>
        public byte[] FileData { get; set; }
    }

    public class RiderClausesRemoveResponse : BaseResponseModel
    {
        /// <summary>
        /// File data where the rider clauses have been removed
        /// </summary>
        public byte[] FileData { get; set; }
    }

    /// <summary>
    /// Only reports whether rider clauses exist; it carries no file data.
    /// </summary>
    public class RiderClausesConfirmPresenseResponse : BaseResponseModel
    {
        /// <summary>
        /// Are any rider clauses present in the file
        /// </summary>
        public bool RiderClausesArePresent { get; set; }
    }

}
