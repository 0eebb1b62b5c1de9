namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Moves one file by id to the folder given by NewFolderId.
    /// </summary>
    public class CustomerStorageFileChangeFolderRequest
    {
        /// <summary>
        /// The storage file that needs to changed folders
        /// </summary>
        public long FileId { get; set; }
        /// <summary>
        /// The folder the file needs to change to
        /// </summary>
        public long NewFolderId { get; set; }
    }
}
