/*
 * Declares an empty class with no members, so instances carry no data.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class AddOwnClausesResponseViewModel
    {
    }
}
