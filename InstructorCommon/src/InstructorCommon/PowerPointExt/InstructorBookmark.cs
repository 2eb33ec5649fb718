/*
 * Reads a slide's bookmark name. It scans the slide's shapes for the first one named
 * SDInstructorBookmark and returns that shape's alternative text.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace InstructorCommon.PowerPointExt
{
    public static class InstructorBookmark
    {
        public static bool TryGetNameFromSlide(Slide slide, out string path)
        {
            foreach (Shape shape in slide.Shapes)
            {
                if (shape.Name == "SDInstructorBookmark")
                {
                    path = shape.AlternativeText;
                    return true;
                }
            }
            // When no shape matches, path is null and the result is false.
            path = null;
            return false;
        }
    }
}
