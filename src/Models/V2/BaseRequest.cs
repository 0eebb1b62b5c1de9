/*
 * Minimal request model holding a single long identifier, zero by default.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class BaseRequest
    {
        public long Id { get; set; }
    }
}
