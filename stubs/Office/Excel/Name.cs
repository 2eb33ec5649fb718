// Stand-in for Excel's Name interface: a defined name (NameClass holds it).
namespace Microsoft.Office.Interop.Excel
{
    public interface Name
    {
        string Name { get; }
        string NameLocal { get; }
        bool Visible { get; set; }
        string RefersTo { get; }
        string RefersToR1C1 { get; }
        Range RefersToRange { get; }
        void Delete();
    }
}
