// Stand-in for Office's PowerPoint interop interface Pane: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("EE0D4951-98F9-4B78-B807-502BBC0AD20B")]
    public partial interface Pane
    {
        PpViewType ViewType { get; }
        MsoTriState Active { get; }
        void Activate();
    }
}
