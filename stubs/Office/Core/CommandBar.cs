// Stand-in for Office's core interface CommandBar: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("3CF1A6C7-3357-415D-8387-766449138D40")]
    public partial interface CommandBar
    {
        string Name { get; }
        bool Visible { get; set; }
    }
}
