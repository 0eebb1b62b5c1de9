/*
 * Pairs a title with an item type; the title is its display text.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Panes
{
    public class ActionListItem
    {
        public string Title { get; set; }
        public ActionListItemType ItemType { get; set; }
        public override string ToString()
        {
            return Title;
        }
    }
}
