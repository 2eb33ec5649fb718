// Stand-in for Office's Word interop interface Font: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("1C3BDB41-FF5F-4374-AA3E-18D3FA7237B1")]
    public partial interface Font
    {
        int Hidden { get; set; }
        int Bold { get; set; }
    }
}
