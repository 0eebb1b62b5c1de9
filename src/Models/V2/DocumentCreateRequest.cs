namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// The three identifiers are longs with no default, so an unset one serializes as zero.
    /// ApplyDefinitionBookmarks defaults to true, so a request built without setting it asks for
    /// definition bookmarks.
    /// </summary>
    public class DocumentCreateRequest 
    {
        /// <summary>
        /// TemplateImage identifier for the template the user wants to create
        /// </summary>
        public long TemplateImageId { get; set; }
        /// <summary>
        /// CustomerStorageVersion Identifier the user wants to use as a base for creating the new document
        /// </summary>
        public long CustomerStorageVersionId { get; set; }
        /// <summary>
        /// ContractSecurityGroup identifier the users wants to use for the new contract
        /// </summary>
        public long ContractSecurityGroupId { get; set; }
        /// <summary>
        /// The server should apply definition bookmarks?
        /// </summary>
        public bool ApplyDefinitionBookmarks { get; set; } = true;
    }
}
