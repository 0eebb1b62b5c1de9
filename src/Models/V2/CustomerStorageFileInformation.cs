/*
 * Response wrapping file metadata; File starts as an empty instance, not null.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFileInformation :BaseResponseModel
    {
        public CustomerStorageFile File { get; set; } = new CustomerStorageFile();
    }
}
