/*
 * Names a permission target whose numeric TargetType chooses the display label.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFolderPermissionTarget
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int TargetType { get; set; }
        public override string ToString()
        {
            // Codes 10, 20 and 30 prefix Name with the group, profile or user label, so code 20
            // with Name "Legal" gives "Company Profile: Legal"; any other code falls back to the
            // full type name.
            switch (TargetType)
            {
                case 10:
                    return "Contract Security Group: " + Name;
                case 20:
                    return "Company Profile: " + Name;
                case 30:
                    return "Specific user: " + Name;
                default:
                    return base.ToString();
            }
        }
    }
}
