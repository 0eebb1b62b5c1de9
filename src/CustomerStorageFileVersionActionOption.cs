/*
 * The actions offered for a stored file version: download, delete, track, untrack, lock, unlock,
 * promote, overwrite, plus Selector.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin
{
    public enum CustomerStorageFileVersionActionOption
    {
        Selector,
        DownloadVersion,
        DeleteVersion,
        TrackVersion,
        UntrackVersion,
        LockVersion,
        UnlockVersion,
        PromoteVersionToNewFile,
        OverwriteVersion
    }
}
