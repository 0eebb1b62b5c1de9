// Stand-in for the add-in runtime's ribbon designer support (Microsoft.Office.Tools.Ribbon): the base of the
// generated ribbon collection and the factory it is made with. The add-in's ribbons are XML (see IRibbonExtensibility).
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }

    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }
    }
}
