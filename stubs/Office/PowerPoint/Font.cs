// Stand-in for Office's PowerPoint interop interface Font: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("CDACE135-8A03-4B4F-82AE-28EF9FFDD652")]
    public partial interface Font
    {
        float Size { get; set; }
        string Name { get; set; }
        MsoTriState Bold { get; set; }
    }
}
