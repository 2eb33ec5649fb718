// Stand-in for Office's Word interop interface ContentControl: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("11A4B2F5-6A5A-47D6-B637-169ABF7FF466")]
    public partial interface ContentControl
    {
        string Tag { get; set; }
        string Title { get; set; }
        Range Range { get; }
        WdContentControlType Type { get; }
        void Delete(bool DeleteContents = false);
    }
}
