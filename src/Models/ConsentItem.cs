namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    /// <summary>
    /// Priority 0 marks a consent that must be given before the others can be accepted.
    /// </summary>
    public class ConsentItem
    {
        public string ConsentName { get; set; }
        public string ConsentLink { get; set; }
        public int Priority { get; set; }
    }
}
