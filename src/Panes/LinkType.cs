/*
 * Kinds of links a pane can show, with fixed codes 10 and 20.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Panes
{
    public enum LinkType
    {
        DocumentLinks = 10,
        RelevantTraining = 20
    }
}
