/*
 * Records one version of a stored file: who created, updated and locked it, when, from which
 * device, and its comment and tracking identifier.
 */
using System;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    public class CustomerStorageFileVersion
    {
        public long Id { get; set; }
        public long FileId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedWhen { get; set; }
        public int Version { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedWhen { get; set; }
        public string UpdatedFromDevice { get; set; }
        public DateTime? LockedWhen { get; set; }
        public string LockedBy { get; set; }
        public string Comment { get; set; }
        public string StorageTrackingIdentifier { get; set; }

        /// <summary>
        /// The text depends on Version: a positive number gives an update line, so Version 3 yields
        /// "Updated: ", the short date in the current culture, " by " and UpdatedBy; zero gives the
        /// new-version prompt; a negative number gives the upload prompt.
        /// </summary>
        public override string ToString()
        {
            // File Based
            if (Version > 0)
                return "Updated: " + UpdatedWhen.ToShortDateString() + " by " + UpdatedBy;
            // Version is zero so this is version management
            if (Version == 0)
                return "Create a new storage version";

            return "Upload to SmartCon storage";
        }

    }
}
