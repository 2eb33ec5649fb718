// Stand-in for Excel's _Worksheet: the members the add-ins call through it (Worksheet implements them).
namespace Microsoft.Office.Interop.Excel
{
    public interface _Worksheet
    {
        string Name { get; set; }
        int Index { get; }
        IndexedProperty<Range> Range { get; }
        Range UsedRange { get; }
        Range Cells { get; }
        Names Names { get; }
        void Activate();
        void Calculate();
    }
}
