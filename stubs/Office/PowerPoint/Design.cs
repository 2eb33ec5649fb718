// Stand-in for Office's PowerPoint interop interface Design: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("20C9D156-6588-4C0B-BA6C-C5B8913F2F39")]
    public partial interface Design
    {
        string Name { get; set; }
        Master SlideMaster { get; }
        void Delete();
    }
}
