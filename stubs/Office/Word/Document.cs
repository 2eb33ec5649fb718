// Stand-in for Office's Word interop interface Document: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("9E2A3698-4182-48F3-B4CE-B3FE18DB5E51")]
    public partial interface Document : _Document, DocumentEvents_Event
    {
    }
}
