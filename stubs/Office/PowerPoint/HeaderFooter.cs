// Stand-in for Office's PowerPoint interop interface HeaderFooter: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("BC91F1D3-D652-4142-9916-2EA578E6EE18")]
    public partial interface HeaderFooter
    {
        MsoTriState Visible { get; set; }
        string Text { get; set; }
    }
}
