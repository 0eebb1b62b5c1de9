/*
 * Pairs an action option with a display name, which ToString returns unchanged.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFileVersionActionItem 
    {
        public CustomerStorageFileVersionActionOption Action { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
