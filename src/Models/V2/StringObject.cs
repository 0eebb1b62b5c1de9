/*
 * Wraps a single string identifier in an object of its own.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class StringObject
    {
        public string Identifier { get; set; }
    }
}
