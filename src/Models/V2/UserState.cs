using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// Both lists start empty, so a user with no consents or folders yields empty collections.
    /// Identity has no default and may be null.
    /// </summary>
    public class UserState
    {
        /// <summary>
        /// Settings and information of the current user
        /// </summary>
        public AddinIdentity Identity { get; set; }
        /// <summary>
        /// Consent items for the current user
        /// </summary>
        public List<ConsentItem> ConsentItems { get; set; } = new List<ConsentItem>();
        /// <summary>
        /// Storage folders for the current user. These are all the folders that the user can access
        /// </summary>
        public List<CustomerStorageFolder> StorageFolders { get; set; } = new List<CustomerStorageFolder>();
    }
}
