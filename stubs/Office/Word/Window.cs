// Stand-in for Office's Word interop interface Window: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("2AF659E6-C0E2-4324-B0FB-38FB4B6EAA4B")]
    public partial interface Window
    {
        string Caption { get; }
        Document Document { get; }
        Selection Selection { get; }
        void Activate();
    }
}
