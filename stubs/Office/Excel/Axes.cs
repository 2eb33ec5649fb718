using System.Collections;
using System.Collections.Generic;

// Part of the chart stand-in (see Chart): Excel's Axes, the axes a chart draws.
namespace Microsoft.Office.Interop.Excel
{
    public class Axes : IEnumerable
    {
        private readonly IList<Axis> _axes;

        public Axes(IList<Axis> axes)
        {
            _axes = axes;
        }

        public IEnumerator GetEnumerator() { return _axes.GetEnumerator(); }
    }
}
