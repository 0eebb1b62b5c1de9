using System;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// VersionId picks the version to create. StorageName is needed only when the name changes from
    /// the prior version. IsTrackedSave defaults to false, so saves are untracked unless it is set.
    /// DeviceName records where the upload came from.
    /// </summary>
    public class CustomerStorageFileSaveRequest 
    {
        /// <summary>
        /// Folder that is the target of the save operation
        /// </summary>
        public long CustomerFolderId { get; set; }
        /// <summary>
        /// Storage name, if this needs to be updated from prior version
        /// </summary>
        public string StorageName { get; set; }
        /// <summary>
        /// Version that needs to be created
        /// </summary>
        public long VersionId { get; set; }
        /// <summary>
        /// Actual file contents
        /// </summary>
        public ClientFile File { get; set; }
        /// <summary>
        /// Comment that needs to be added to the new version
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// Devicename from where the file is coming from
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// Is the version considered as a tracked version
        /// </summary>
        public bool IsTrackedSave { get; set; }
    }

    /// <summary>
    /// Identifies the stored result: FileId and VersionId are keys, Version is the version number,
    /// and StorageTrackingIdentifier marks this exact version.
    /// </summary>
    public class CustomerStorageFileSaveResponse : BaseResponseModel
    {
        /// <summary>
        /// File identifier where the version was saved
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
