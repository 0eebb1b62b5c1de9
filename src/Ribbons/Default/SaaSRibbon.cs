using System.Runtime.InteropServices;

namespace ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default
{
    /// <summary>
    /// The ribbon of the hosted (SaaS) environment. Sign-in is done by the environment, so its
    /// XML only shows the pane and starts a new contract, on Word's Add-ins tab.
    /// </summary>
    [ComVisible(true)]
    public class SaaSRibbon : ZALBEFENRibbon
    {
        public void ActivateAddinsTab()
        {
            this.ribbon.ActivateTabMso("TabAddIns");
        }

        public override string GetCustomUI(string ribbonID)
        {
            return GetResourceText("ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default.SaaSRibbon.xml");
        }
    }
}
