// Stand-in for Office's core interface DocumentProperty: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("11F9D705-9A38-4EC1-8F3D-B917D27F93CE")]
    public partial interface DocumentProperty
    {
        string Name { get; set; }
        object Value { get; set; }
        MsoDocProperties Type { get; set; }
        void Delete();
    }
}
