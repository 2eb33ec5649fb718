// Stand-in for Office's core interface CommandBar: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("0153A6A1-DAB7-4072-827D-202A5407777C")]
    public partial interface CommandBar
    {
        string Name { get; }
        bool Visible { get; set; }
    }
}
