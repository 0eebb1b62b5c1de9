namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// A file object which is passed from path to another
    /// </summary>
    public class ClientFile
    {
        /// <summary>
        /// File name of the file
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// File content for the file
        /// </summary>
        public byte[] FileContent { get; set; }
    }
}
