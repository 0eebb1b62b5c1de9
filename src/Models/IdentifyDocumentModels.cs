/*
 * Carries a document's bytes and file name for identification, and a reply with three flags and a
 * security group name describing the document.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class IdentifyDocumentModel
    {
        public byte[] FileContent { get; set; }
        public string FileName { get; set; }
    }

    public class IdentifyModelResponseModel
    {
        public bool IsSmartContract { get; set; }
        public bool OwnedByUsersCompany { get; set; }
        public bool AssignedToUser { get; set; }
        public string ContractSecurityGroupName { get; set; }
    }
}
