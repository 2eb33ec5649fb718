// Stand-in for Office's core interface TextFrame2: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("3EAA1965-BEAC-4BD3-8692-9771B2D00986")]
    public partial interface TextFrame2
    {
        MsoTriState HasText { get; }
        TextRange2 TextRange { get; }
        void DeleteText();
    }
}
