// Stand-in for Office's PowerPoint interop interface ColorScheme: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("8D743686-ACA5-4F8F-BA38-B9AD1009CAD9")]
    public partial interface ColorScheme
    {
        int Count { get; }
    }
}
