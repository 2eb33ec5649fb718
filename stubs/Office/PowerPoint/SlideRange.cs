// Stand-in for Office's PowerPoint interop interface SlideRange: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("70958A48-6774-4B54-8C0B-4C33D0AB2E0B")]
    public partial interface SlideRange : IEnumerable
    {
        int Count { get; }
        Slide this[object Index] { get; }
        int SlideID { get; }
        int SlideIndex { get; }
        string Name { get; set; }
        Shapes Shapes { get; }
        Tags Tags { get; }
        void Delete();
        void Select();
    }
}
