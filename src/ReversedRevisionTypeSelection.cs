/*
 * Selects which revisions are covered: inserts, deletes or all, coded 10, 20 and 30.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin
{
    public enum ReversedRevisionTypeSelection
    {
        InsertsOnly = 10,
        DeletesOnly = 20,
        AllRevisions = 30
    }
}
