// Stand-in for Office's core interface TextRange2: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("5DB84963-80BC-445B-885B-0826263B08E5")]
    public partial interface TextRange2
    {
        string Text { get; set; }
        int Length { get; }
    }
}
