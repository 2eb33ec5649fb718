// Stand-in for Office's PowerPoint interop interface Application: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("21982A46-0B8C-4698-968F-3B8226975EFA"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : _Application, EApplication_Event
    {
    }
}
