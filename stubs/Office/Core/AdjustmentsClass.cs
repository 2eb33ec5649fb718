// Stand-in for a shape's adjustment values (one-based), e.g. the corner radius of a rounded rectangle.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class AdjustmentsClass : Adjustments
    {
        private readonly List<float> _values;

        internal AdjustmentsClass(MsoAutoShapeType type)
        {
            _values = type == MsoAutoShapeType.msoShapeRoundedRectangle ? new List<float> { 0.16667f } : new List<float>();
        }

        public int Count => _values.Count;

        public float this[int Index]
        {
            get => _values[Index - 1];
            set => _values[Index - 1] = value;
        }
    }
}
