/*
 * Plain settable identity properties with no logic, so any string may be null and any number zero
 * until assigned.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class AddinIdentity
    {
        public string PrincipalName { get; set; }
        public long CustomerStorageMBLimit { get; set; }
        public string RegistrationNumber { get; set; }
        public string DefaultPrintRecipientMail { get; set; }
        public string BusinessEmail { get; set; }
        public bool IsCompanyAdministrator { get; set; }
    }
}
