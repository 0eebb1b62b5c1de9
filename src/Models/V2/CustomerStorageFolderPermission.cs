/*
 * Links a folder to nullable security group, company profile and user ids, each with a display
 * name, plus when and by whom the entry was created.
 */
using System;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFolderPermission
    {
        public long Id { get; set; }
        public long CustomerStorageFolderId { get; set; }
        public long? ContractSecurityGroupId { get; set; }
        public string ContractSecurityGroupName { get; set; }
        public long? CompanyProfileId { get; set; }
        public string CompanyProfileName { get; set; }
        public long? UserId { get; set; }
        public string UserPrincipalName { get; set; }
        public DateTime Created { get; set; }
        public string Creator { get; set; }
    }
}
