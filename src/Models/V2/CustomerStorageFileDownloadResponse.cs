/*
 * Response wrapping a downloaded file's name and content bytes.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFileDownloadResponse : BaseResponseModel
    {
        public ClientFile File { get; set; }
    }
}
