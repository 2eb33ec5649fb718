// Stand-in for a presentation's slides: one-based indexes that follow inserts and deletes, ids that stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlidesClass : Slides
    {
        internal readonly List<SlideClass> List = new List<SlideClass>();
        private readonly PresentationClass _presentation;

        internal SlidesClass(PresentationClass presentation) { _presentation = presentation; }

        public int Count => List.Count;

        /// <summary>
        /// A name or index that matches no slide throws a .NET exception here, as do FindBySlideID
        /// and Insert below, where PowerPoint raises a COMException.
        /// </summary>
        public Slide this[object Index] => Index is string name
            ? List.First(s => s.Name == name)
            : List[Convert.ToInt32(Index) - 1];

        public Slide FindBySlideID(int SlideID) =>
            List.FirstOrDefault(s => s.SlideID == SlideID) ?? throw new ArgumentException("No slide has the id " + SlideID);

        public Slide Add(int Index, PpSlideLayout Layout) => Insert(Index, new SlideClass(_presentation) { Layout = Layout });

        public Slide AddSlide(int Index, CustomLayout pCustomLayout) =>
            Insert(Index, new SlideClass(_presentation) { CustomLayout = pCustomLayout, Layout = PpSlideLayout.ppLayoutCustom });

        internal SlideClass Insert(int index, SlideClass slide)
        {
            if (index < 1 || index > List.Count + 1) throw new ArgumentOutOfRangeException(nameof(index));
            List.Insert(index - 1, slide);
            _presentation.Saved = Microsoft.Office.Core.MsoTriState.msoFalse;
            return slide;
        }

        /// <summary>Inserts slides SlideStart..SlideEnd of a .pptx after slide Index; returns how many came.</summary>
        public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1) =>
            PptxFile.Read(System.IO.Path.GetFullPath(FileName), _presentation, SlideStart, SlideEnd < 0 ? int.MaxValue : SlideEnd, Index + 1, false);

        /// <summary>Pastes the clipboard's slides at Index (at the end when -1).</summary>
        public SlideRange Paste(int Index = -1)
        {
            // Only slides copied within this stub's application can be pasted, not the Windows
            // clipboard that PowerPoint reads.
            if (!(_presentation.App.Clipboard is SlideRangeClass copied)) throw new InvalidOperationException("The clipboard holds no slides.");
            var at = Index < 1 ? List.Count + 1 : Index;
            var pasted = copied.List.Select(slide => slide.CopyInto(_presentation)).ToList();
            foreach (var slide in pasted) Insert(at++, slide);
            return new SlideRangeClass(pasted);
        }

        public SlideRange Range(object Index = null)
        {
            if (Index == null) return new SlideRangeClass(List.ToList());
            var items = Index is IEnumerable e && !(Index is string) ? e.Cast<object>() : new[] { Index };
            return new SlideRangeClass(items.Select(i => (SlideClass)this[i]).ToList());
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }
}
