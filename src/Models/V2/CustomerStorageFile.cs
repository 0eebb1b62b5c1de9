/*
 * Describes a stored file: its template and storage names, current version number, folder,
 * security group and version records.
 */
using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFile
    {
        /// <summary>
        /// Starts as an empty list, so callers can enumerate it without a null check unless it is
        /// set to null.
        /// </summary>
        public List<CustomerStorageFileVersion> Versions { get; set; } = new List<CustomerStorageFileVersion>();
        public long Id { get; set; }
        public string TemplateName { get; set; }
        public string StorageName { get; set; }
        public int CurrentVersion { get; set; }
        public long FolderId { get; set; }
        public string FolderName { get; set; }
        public long ContractSecurityGroupId { get; set; }
        public string ContractSecurityGroupName { get; set; }


    }
}
