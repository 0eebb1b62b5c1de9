/*
 * Describes a storage folder with its parent by nullable id and name, visibility and content
 * flags, and permission entries.
 */
using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFolder
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long? ParentFolderId { get; set; }
        public string ParentFolderName { get; set; } = "";
        public bool IsPublic { get; set; }
        public bool IsSystem { get; set; }
        public bool HasFiles { get; set; }
        public List<CustomerStorageFolderPermission> Permissions { get; set; } = new List<CustomerStorageFolderPermission>();

        /// <summary>
        /// Any Id of zero or less, such as a placeholder entry, displays as "None" instead of its
        /// name.
        /// </summary>
        public override string ToString()
        {
            if (Id > 0)
                return Name;
            return "None";
        }
    }
}
