// Stand-in for Office's PowerPoint interop interface EApplication_Event: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("91521B18-6C0C-4D4B-868B-488F2C2F20C4")]
    public partial interface EApplication_Event
    {
        event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        event EApplication_PresentationOpenEventHandler PresentationOpen;
        event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
    }
}
