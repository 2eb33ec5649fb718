/*
 * Builds the small OpenXML packages that the parser and search tests read. Presentation writes one
 * slide part per entry, holding a title placeholder and a body placeholder, plus a notes part for
 * the notes text. It lists the slides in order, with ids counting up from 256. Document writes one
 * paragraph of body text and a core properties part whose description is the given string.
 */
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Tests.OpenXML
{
    /// <summary>Writes small .pptx and .docx files with the OpenXML SDK.</summary>
    internal static class TestDocuments
    {
        /// <summary>One slide per (title, body, notes) entry; the notes get a closing paragraph.</summary>
        public static void Presentation(string path, P.SlideSizeValues size, params string[][] slides)
        {
            using (var document = PresentationDocument.Create(path, PresentationDocumentType.Presentation))
            {
                var presentationPart = document.AddPresentationPart();
                var slideIds = new P.SlideIdList();
                presentationPart.Presentation = new P.Presentation(slideIds,
                    new P.SlideSize { Cx = 9144000, Cy = 5143500, Type = size });
                // 256 is the lowest slide id that PresentationML allows, and each later slide
                // takes the next one.
                uint id = 256;
                foreach (var slide in slides)
                {
                    var slidePart = presentationPart.AddNewPart<SlidePart>();
                    slidePart.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(
                        Shape(2, P.PlaceholderValues.Title, slide[0]), Shape(3, P.PlaceholderValues.Body, slide[1]))));
                    var notesPart = slidePart.AddNewPart<NotesSlidePart>();
                    notesPart.NotesSlide = new P.NotesSlide(new P.CommonSlideData(new P.ShapeTree(
                        Shape(2, P.PlaceholderValues.Body, slide[2], "1"))));
                    // The slide is listed through the relationship id that GetIdOfPart gives for
                    // its part.
                    slideIds.Append(new P.SlideId { Id = id++, RelationshipId = presentationPart.GetIdOfPart(slidePart) });
                }
            }
        }

        static P.Shape Shape(uint id, P.PlaceholderValues type, params string[] paragraphs)
        {
            // The body gets one paragraph per string, in order, each with a single run.
            var body = new P.TextBody(new A.BodyProperties());
            foreach (var text in paragraphs) body.Append(new A.Paragraph(new A.Run(new A.Text(text))));
            return new P.Shape(
                new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = id, Name = "Shape " + id },
                    new P.NonVisualShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties(new P.PlaceholderShape { Type = type })),
                new P.ShapeProperties(), body);
        }

        public static void Document(string path, string description, string text)
        {
            using (var document = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                var main = document.AddMainDocumentPart();
                main.Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text(text)))));
                var core = document.AddCoreFilePropertiesPart();
                // The core properties are written as raw XML into the part's stream. They hold
                // only dc:description.
                using (var writer = new StreamWriter(core.GetStream(FileMode.Create)))
                {
                    writer.Write("<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" " +
                                 "xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:description>" + description + "</dc:description></cp:coreProperties>");
                }
            }
        }
    }
}
