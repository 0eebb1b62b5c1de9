/*
 * Plain result holder: a success flag, a message and an entity id.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class BaseResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public long EntityId { get; set; }
    }
}
