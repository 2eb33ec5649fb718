// Stand-in for Office's core interface Adjustments: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("68B8DC68-96F7-403D-9154-A940D23E4934")]
    public partial interface Adjustments
    {
        int Count { get; }
        float this[int Index] { get; set; }
    }
}
