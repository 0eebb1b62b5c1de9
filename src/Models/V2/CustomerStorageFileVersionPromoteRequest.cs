namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Promoting restores an older version as a new one in the given folder, under the given name
    /// and security group. The response returns the same identifiers as a save: file, version id,
    /// version number and tracking identifier.
    /// </summary>
    public class CustomerStorageFileVersionPromoteRequest
    {
        /// <summary>
        /// Version that needs to be promoted
        /// </summary>
        public long VersionId { get; set; }
        /// <summary>
        /// The storage name for the file
        /// </summary>
        public string StorageName { get; set; }
        /// <summary>
        /// The security group identifier for the file
        /// </summary>
        public long ContractSecurityGroupId { get; set; }
        /// <summary>
        /// The folder into which the file needs to be restored
        /// </summary>
        public long StorageFolderId { get; set; }
        /// <summary>
        /// Comment that needs to be added to the new version
        /// </summary>
        public string Comment { get; set; }
    }

    public class CustomerStorageFileVersionPromoteResponse : BaseResponseModel
    {
        /// <summary>
        /// File identifier where the version was restored
        /// </summary>
        public long FileId { get; set; }
        /// <summary>
        /// Version identifier of the created version
        /// </summary>
        public long VersionId { get; set; }
        /// <summary>
        /// Version number of the created version
        /// </summary>
        public int Version { get; set; }
        /// <summary>
        /// Storage tracking identifier, that identifies this version
        /// </summary>
        public string StorageTrackingIdentifier { get; set; }
    }
}
