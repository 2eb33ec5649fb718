// Stand-in for an auto shape's adjustment values (one-based; a rounded rectangle has one, its corner size).
namespace Microsoft.Office.Core
{
    public class AdjustmentsClass : Adjustments
    {
        private readonly float[] _values;

        public AdjustmentsClass(params float[] values) { _values = values; }

        public int Count => _values.Length;

        public float this[int Index]
        {
            get => _values[Index - 1];
            set => _values[Index - 1] = value;
        }
    }
}
