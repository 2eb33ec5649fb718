// Part of the chart stand-in (see Chart): Excel's Series - one column of the chart's data, with
// its fill and its data labels.
namespace Microsoft.Office.Interop.Excel
{
    public class Series
    {
        // The fills a new series gets, in turn (RGB as Office keeps it: red in the low byte).
        private static readonly int[] Palette = { 0xC47244, 0x317DED, 0xA5A5A5, 0x00C0FF, 0xC69B5B, 0x47AD70 };
        private readonly DataLabels _dataLabels = new DataLabels();

        public Series(int index)
        {
            Format = new ChartFormat(Palette[index % Palette.Length]);
        }

        public string Name { get; set; }
        public object[] XValues { get; set; }
        public object[] Values { get; set; }
        public bool HasDataLabels { get; set; }
        public ChartFormat Format { get; private set; }

        public DataLabels DataLabels(object index = null)
        {
            if (!HasDataLabels) throw new System.Runtime.InteropServices.COMException("The series shows no data labels.");
            return _dataLabels;
        }
    }
}
