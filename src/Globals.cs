namespace ZALBEFEN.Addins.WindowsWordAddin
{
    /// <summary>
    /// Set by the add-in's constructor (Factory) and by ThisAddIn.Initialize (ThisAddIn).
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static Microsoft.Office.Tools.Word.ApplicationFactory Factory { get; set; }
    }
}
