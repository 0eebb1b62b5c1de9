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
        void ActivateTabMso(string ControlID);
    }

    public interface IRibbonControl
    {
    }
}
