// Stand-in for Office's PowerPoint interop interface DocumentWindow: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("19638C31-4A94-4522-A9B3-59540C27F850")]
    public partial interface DocumentWindow
    {
        string Caption { get; }
        Presentation Presentation { get; }
        View View { get; }
        Selection Selection { get; }
        PpViewType ViewType { get; set; }
        PpWindowState WindowState { get; set; }
        int HWND { get; }
        void Activate();
        Panes Panes { get; }
        Pane ActivePane { get; }
        void Close();
    }
}
