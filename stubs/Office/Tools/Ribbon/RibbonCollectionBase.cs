// Stand-in for VSTO's collection of an add-in's designer ribbons (Globals.Ribbons).
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonCollectionBase
    {
        private readonly IEnumerable<IRibbonExtension> _ribbons;

        public RibbonCollectionBase(IEnumerable<IRibbonExtension> ribbons) { _ribbons = ribbons; }

        protected T GetRibbon<T>() where T : IRibbonExtension => _ribbons.OfType<T>().FirstOrDefault();
    }
}
