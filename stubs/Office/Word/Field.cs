// Stand-in for Office's Word interop interface Field: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("3EB9F0B6-748B-4A17-B589-A79972351514")]
    public partial interface Field
    {
        Range Code { get; }
        Range Result { get; }
        WdFieldType Type { get; }
        void Delete();
        void Select();
    }
}
