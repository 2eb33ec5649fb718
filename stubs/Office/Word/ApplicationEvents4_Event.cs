// Stand-in for Office's Word interop interface ApplicationEvents4_Event: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("39DEFA28-D58F-4A9F-BF00-A0F27EFF6F6B")]
    public partial interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
    }
}
