// Stand-in for Office's PowerPoint interop: completes 001's _Application with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial interface _Application
    {
        Presentations Presentations { get; }
        DocumentWindow ActiveWindow { get; }
        DocumentWindows Windows { get; }
        string Version { get; }
        int HWND { get; }
        MsoTriState Visible { get; set; }
        void Quit();
        CommandBars CommandBars { get; }
        ProtectedViewWindows ProtectedViewWindows { get; }
    }
}
