/*
 * Gathers tags from a slide's name and the text returned by SlideNotes, joined by a space so that
 * a tag ending the name and one starting the notes stay separate.
 */
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using Word = Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags.Managers
{
    internal class SlideTagManager : DefaultTagManager, ITagManager<Slide>
    {
        public SlideTagManager()
        { }

        public int Find(Slide objectWithTag)
        {
            if (objectWithTag == null) return 0;

            Slide slide = objectWithTag;
            string SlideInfo = slide.Name + " " + slide.SlideNotes();
   
            return base.Find(SlideInfo);
        }
    }
}
