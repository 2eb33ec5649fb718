// Stand-in for Office's Word interop interface Words: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("34ECADF6-6EEC-4BF9-A147-ECE4FD113076")]
    public partial interface Words : IEnumerable
    {
        int Count { get; }
        Range this[int Index] { get; }
    }
}
