// Stand-in for Word's object model (Microsoft.Office.Interop.Word): the enumerations, event delegates and event
// interfaces the add-in uses, with Word's names and values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdContentControlType
    {
        wdContentControlRichText = 0,
        wdContentControlText = 1,
        wdContentControlPicture = 2,
        wdContentControlComboBox = 3,
        wdContentControlDropdownList = 4,
        wdContentControlBuildingBlockGallery = 5,
        wdContentControlDate = 6,
        wdContentControlGroup = 7,
        wdContentControlCheckBox = 8
    }

    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0,
        wdAlignParagraphCenter = 1,
        wdAlignParagraphRight = 2,
        wdAlignParagraphJustify = 3
    }

    /// <summary>
    /// Only wdRevisionInsert is declared here, whereas Word's enumeration also has wdNoRevision
    /// (0), wdRevisionDelete (2) and more.
    /// </summary>
    public enum WdRevisionType
    {
        wdRevisionInsert = 1
    }

    public delegate void ApplicationEvents4_DocumentChangeEventHandler();

    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);

    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);

    public delegate void DocumentEvents2_ContentControlOnEnterEventHandler(ContentControl ContentControl);

    public delegate void DocumentEvents2_ContentControlOnExitEventHandler(ContentControl ContentControl, ref bool Cancel);

    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;

        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
    }

    public interface _Document
    {
        /// <summary>
        /// Close takes no arguments here, whereas Word's Close has optional SaveChanges,
        /// OriginalFormat and RouteDocument.
        /// </summary>
        void Close();
    }
}
