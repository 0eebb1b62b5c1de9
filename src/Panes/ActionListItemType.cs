/*
 * Identifies each entry of the pane's action list by a fixed numeric code, mostly in steps of ten
 * with 45 between 40 and 50. The codes are explicit, so reordering the members does not change
 * them.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Panes
{
    public enum ActionListItemType
    {
        Select = 10,
        CreateContract = 20,
        FinalizeContract = 30,
        ShowDocumentLinks = 40,
        ShowRelevantTrainingLinks = 45,
        Support = 50,
        InsertClause = 60,
        DocumentIdentification = 70,
        AddUserClausesToDocument = 80,
        MinidatabaseConnection = 90,
        ReverseDocumentSelectionChanges = 100,
        FAQ = 110,
        Diagnostics = 120,
        FunctionTest = 130,
        DocumentHistory = 140,
        CompareDocuments = 150,
        DocumentStorage = 160,
        SetRevisionsAuthor = 170,
        EditorFunctions = 180
    }
}
