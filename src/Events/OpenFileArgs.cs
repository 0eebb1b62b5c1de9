using System;

namespace ZALBEFEN.Addins.WindowsWordAddin.Events
{
    /// <summary>
    /// A local file to open in Word, with the caption to show for it.
    /// </summary>
    public class OpenFileArgs : EventArgs
    {
        public string FileName { get; set; }
        public string FileCaption { get; set; }
    }
}
