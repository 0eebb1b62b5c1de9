namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Id selects the file; Name and StorageFolderId are the values to apply.
    /// </summary>
    public class CustomerStorageFileUpdateRequest 
    {
        /// <summary>
        /// File identifier
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// New name for the file
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// New folder for the file
        /// </summary>
        public long StorageFolderId { get; set; }

    }
}
