/*
 * Page width, height and four margins as single-precision numbers; no unit is set, and every value
 * starts at zero.
 */
using System;

namespace BRINENOR.EngineComponents.ObjectShopper.Models
{
    public class PageSize
    {
        public Single Width { get; set; }
        public Single Height { get; set; }
        public Single TopMargin { get; set; }
        public Single RightMargin { get; set; }
        public Single BottomMargin { get; set; }
        public Single LeftMargin { get; set; }
    }
}
