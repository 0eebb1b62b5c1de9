/*
 * A value offered to a content control, with its data-set ID and sort position.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    public class ContentControlValue
    {
        public int DataSetID { get; set; }

        public string Value { get; set; }

        public bool ConditionalMandatory { get; set; }

        public int SortIndex { get; set; }
    }
}
