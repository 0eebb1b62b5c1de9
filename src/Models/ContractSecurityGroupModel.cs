/*
 * Id, name and guest flag of a group; ToString returns Name for display in lists.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class ContractSecurityGroupModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool Guest { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
