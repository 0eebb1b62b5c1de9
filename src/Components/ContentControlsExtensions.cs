/*
 * Adds an ID-based membership test to a ContentControls collection, so a different COM object with
 * the same ID counts as present.
 */
using Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    /// <summary>
    /// Word ContentControls entension methods
    /// </summary>
    static class ContentControlsExtensions
    {
        internal static bool Contains(this ContentControls col, ContentControl ctrl)
        {
            foreach(ContentControl cc in col)
                if(cc.IsSameAs(ctrl))
                    return true;
            return false;
        }
    }
}
