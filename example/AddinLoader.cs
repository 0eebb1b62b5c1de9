// Loads the add-in into a Word stand-in as the add-in runtime does.
using Microsoft.Office.Tools.Word;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using ZALBEFEN.Addins.WindowsWordAddin;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    public static class AddinLoader
    {
        /// <summary>
        /// Constructs the add-in with the runtime's factory and the host (the Word application) as its service
        /// provider, initializes it, hands its ribbon to Word's window and then finishes initialization, which raises
        /// Startup. The ribbon comes before Startup, as in Word: ThisAddIn_Startup may use the ribbon it created.
        /// </summary>
        public static ThisAddIn Load(Word.Application application)
        {
            var addin = new ThisAddIn(new ApplicationFactory(), application);
            IEntryPoint entryPoint = addin;
            entryPoint.Initialize();
            entryPoint.InitializeDataBindings();
            var ribbon = entryPoint.CreateRibbonExtensibilityObject();
            if (ribbon != null)
                application.Window.LoadRibbon(ribbon);
            entryPoint.FinishInitialization();
            return addin;
        }
    }
}
