// Stand-in for Office's Word interop interface DocumentEvents_Event: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("5D1A053C-AF3B-4B0E-BD44-1F668CF6C171")]
    public partial interface DocumentEvents_Event
    {
        event DocumentEvents_CloseEventHandler Close;
    }
}
