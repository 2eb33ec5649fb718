// Stand-in for Office's PowerPoint interop interface ProtectedViewWindow: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("31AD86AF-63C0-4473-BE7A-2121EB523F41")]
    public partial interface ProtectedViewWindow
    {
        Presentation Presentation { get; }
        string Caption { get; }
    }
}
