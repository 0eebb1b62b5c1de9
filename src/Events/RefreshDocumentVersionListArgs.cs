using System;

namespace ZALBEFEN.Addins.WindowsWordAddin.Events
{
    /// <summary>
    /// SelectedVersionId 0 selects no version.
    /// </summary>
    public class RefreshDocumentVersionListArgs : EventArgs
    {
        public long SelectedVersionId { get; set; }
    }
}
