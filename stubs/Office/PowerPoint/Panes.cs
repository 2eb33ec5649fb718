// Stand-in for Office's PowerPoint interop interface Panes: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("CD55BF13-D8B9-4904-81CC-132109BE7C19")]
    public partial interface Panes : IEnumerable
    {
        int Count { get; }
    }
}
