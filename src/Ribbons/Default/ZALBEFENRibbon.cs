/*
 * Hands Office the ribbon XML, read from a resource embedded in this assembly, and answers the
 * ribbon's callbacks. Ribbon_Load keeps the IRibbonUI that Office passes in, and SaaSRibbon's
 * ActivateAddinsTab uses it later. The click handlers show the task pane, start a new contract, or
 * sign the user in or out through GatewayFunctions and Globals.ThisAddIn. Sign-in and sign-out
 * block the callback with .Result and .Wait() until the gateway call finishes. SaaSRibbon
 * overrides GetCustomUI to return its own resource.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;

namespace ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default
{
    /// <summary>
    /// The SmartCon ribbon tab: show the pane, start a new contract, sign in and sign out.
    /// </summary>
    [ComVisible(true)]
    public class ZALBEFENRibbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Null until Office calls Ribbon_Load when the ribbon loads.
        /// </summary>
        protected Office.IRibbonUI ribbon;

        public ZALBEFENRibbon()
        {
        }

        #region IRibbonExtensibility Members

        public virtual string GetCustomUI(string ribbonID)
        {
            return GetResourceText("ZALBEFEN.Addins.WindowsWordAddin.Ribbons.Default.ZALBEFENRibbon.xml");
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

        public void SignIn_Click(Office.IRibbonControl control)
        {
            // Blocks until the gateway login finishes. On an unsuccessful response the handler
            // returns before any startup work runs or the pane is shown.
            var response = GatewayFunctions.LoginUser().Result;

            if (!response.Success)
                return;

            Globals.ThisAddIn.StartupAfterSignIn();
            GlobalFunctions.EnforceSmartconTaskPane();
        }

        public void SignOut_Click(Office.IRibbonControl control)
        {
            GatewayFunctions.SignoutUser().Wait();

            // The user state is cleared before the pane call, so EnforceSmartconTaskPane(true)
            // runs with CurrentUserState null.
            Globals.ThisAddIn.CurrentUserState = null;
            Globals.ThisAddIn.EnforceSmartconTaskPane(true);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Compares the requested name case-insensitively with each manifest resource name and
        /// returns the whole text of the first match. For example, a request for
        /// "...Default.SaaSRibbon.xml" also matches a resource listed as
        /// "...default.saasribbon.xml". Gives null when no name matches.
        /// </summary>
        protected static string GetResourceText(string resourceName)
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
