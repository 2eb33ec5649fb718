// Stand-in for Office's PowerPoint interop interface Slides: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("26806611-F3C4-40BB-8E03-69C222EA58F4")]
    public partial interface Slides : IEnumerable
    {
        int Count { get; }
        Slide this[object Index] { get; }
        Slide FindBySlideID(int SlideID);
        Slide Add(int Index, PpSlideLayout Layout);
        Slide AddSlide(int Index, CustomLayout pCustomLayout);
        int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1);
        SlideRange Range(object Index = null);
        SlideRange Paste(int Index = -1);
    }
}
