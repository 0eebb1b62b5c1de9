// Stand-in for Office's ribbon interfaces (Microsoft.Office.Core): the add-in returns its ribbon XML through
// IRibbonExtensibility; the Word stand-in's window calls its callbacks with an IRibbonControl and an IRibbonUI.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
        void Invalidate();

        void InvalidateControl(string ControlID);

        void ActivateTab(string ControlID);

        void ActivateTabMso(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }

        object Context { get; }

        string Tag { get; }
    }
}
