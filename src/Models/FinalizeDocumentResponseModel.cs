/*
 * Result of a finalize call: a success flag and a message.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class FinalizeDocumentResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
