// Stand-in for Office's PowerPoint interop interface Slide: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("7DC2DBC6-DB99-4DA2-B71D-34C0E2EB1964")]
    public partial interface Slide
    {
        int SlideID { get; }
        int SlideIndex { get; }
        int SlideNumber { get; }
        string Name { get; set; }
        Shapes Shapes { get; }
        Tags Tags { get; }
        PpSlideLayout Layout { get; set; }
        CustomLayout CustomLayout { get; set; }
        Presentation Parent { get; }
        SlideRange NotesPage { get; }
        void Delete();
        SlideRange Duplicate();
        void Select();
        void MoveTo(int toPos);
        Design Design { get; set; }
        ColorScheme ColorScheme { get; set; }
        MsoTriState DisplayMasterShapes { get; set; }
        MsoTriState FollowMasterBackground { get; set; }
        MsoTriState HasNotesPage { get; }
        HeadersFooters HeadersFooters { get; }
        void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0);
        void Copy();
    }
}
