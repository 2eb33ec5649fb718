// Stand-in for Office's Word interop interface LinkFormat: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("F781FC46-2409-41BE-87D9-D39B848AEA32")]
    public partial interface LinkFormat
    {
        string SourceFullName { get; set; }
    }
}
