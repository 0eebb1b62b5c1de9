using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class DownloadTemplateTypeViewModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public List<DownloadTemplateViewModel> Templates { get; set; } = new List<DownloadTemplateViewModel>();

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Id is a customer storage version id when IsCustomerStorageVersion is set, else a template image id.
    /// </summary>
    public class DownloadTemplateViewModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsCustomerStorageVersion { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
