// Stand-in for Office's Word interop: completes 001's Shape with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface Shape
    {
        string Name { get; set; }
        string AlternativeText { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        void Delete();
    }
}
