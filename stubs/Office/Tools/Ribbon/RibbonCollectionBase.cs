// Stand-in for VSTO's collection of an add-in's designer ribbons (Globals.Ribbons): the ribbons made with the factory.
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;

        public RibbonCollectionBase(RibbonFactory factory) { _factory = factory; }

        protected T GetRibbon<T>() where T : IRibbonExtension => _factory.Ribbons.OfType<T>().FirstOrDefault();
    }
}
