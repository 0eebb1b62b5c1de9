namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// SourceIdentifier and SourceValue are read together to find the new content.
    /// </summary>
    public class DocumentReplaceContentRequest 
    {
        /// <summary>
        /// Document where content replacement should happen
        /// </summary>
        public ClientFile File { get; set; }

        /// <summary>
        /// Source identifier for getting the new content
        /// </summary>
        public string SourceIdentifier { get; set; }

        /// <summary>
        /// Source value for getting the new content
        /// </summary>
        public string SourceValue { get; set; }
    }
}
