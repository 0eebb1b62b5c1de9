using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;

namespace ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default
{
    /// <summary>
    /// The ribbon of the hosted (SaaS) environment. Sign-in is done by the environment, so it
    /// only shows the pane and starts a new contract, on Word's Add-ins tab.
    /// </summary>
    [ComVisible(true)]
    public class SaaSRibbon : Office.IRibbonExtensibility
    {
        private Office.IRibbonUI ribbon;

        public SaaSRibbon()
        {
        }

        public void ActivateAddinsTab()
        {
            this.ribbon.ActivateTabMso("TabAddIns");
        }

        #region IRibbonExtensibility Members

        public string GetCustomUI(string ribbonID)
        {
            return GetResourceText("ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default.SaaSRibbon.xml");
        }

        #endregion

        #region Ribbon Callbacks

        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            this.ribbon = ribbonUI;
        }

        public void ShowPane_Click(Office.IRibbonControl control)
        {
            GlobalFunctions.EnforceSmartconTaskPane();
        }

        public void NewContract_Click(Office.IRibbonControl control)
        {
            GlobalFunctions.EnforceSmartconTaskPane();
            Globals.ThisAddIn.EnforceSmartconTaskPaneNewContract();
        }

        #endregion

        #region Helpers

        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
