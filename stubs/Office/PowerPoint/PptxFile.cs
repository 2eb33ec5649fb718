// Stand-in's .pptx reader and writer (through DocumentFormat.OpenXml): slides with their shapes (name, place, size,
// alternative text, text, tags, pictures), slide and presentation tags, speaker notes (the notes slide's body text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PptxFile
    {
        private const float EmuPerPoint = 12700f;

        /// <summary>Reads slides first..last of the file into the presentation, at one-based index at; returns the count.
        /// Opening the file keeps its slide ids and reads its tags, size and properties; inserting gives new ids.</summary>
        internal static int Read(string path, PresentationClass presentation, int first, int last, int at, bool opening)
        {
            using (var document = PresentationDocument.Open(path, false))
            {
                var part = document.PresentationPart;
                var slides = (SlidesClass)presentation.Slides;
                if (opening)
                {
                    ReadTags(part, part.Presentation.CustomerDataList, (TagsClass)presentation.Tags);
                    CustomPropertiesFile.Read(document.CustomFilePropertiesPart, (DocumentPropertiesClass)presentation.CustomDocumentProperties);
                    var size = part.Presentation.SlideSize;
                    // The size type in the file is not read, so SlideSize keeps its default even
                    // when the width and height read here say otherwise, unlike PowerPoint.
                    if (size != null)
                    {
                        presentation.PageSetup.SlideWidth = size.Cx / EmuPerPoint;
                        presentation.PageSetup.SlideHeight = size.Cy / EmuPerPoint;
                    }
                }
                var ids = part.Presentation.SlideIdList?.Elements<P.SlideId>().ToList() ?? new List<P.SlideId>();
                var count = 0;
                for (var i = first; i <= Math.Min(last, ids.Count); i++)
                {
                    var slidePart = (SlidePart)part.GetPartById(ids[i - 1].RelationshipId);
                    slides.Insert(at + count, ReadSlide(slidePart, presentation, opening ? (int)ids[i - 1].Id.Value : 0));
                    count++;
                }
                return count;
            }
        }

        private static SlideClass ReadSlide(SlidePart part, PresentationClass presentation, int id)
        {
            var slide = new SlideClass(presentation, id);
            var data = part.Slide.CommonSlideData;
            if (!string.IsNullOrEmpty(data?.Name?.Value)) slide.Name = data.Name.Value;
            ReadTags(part, data?.CustomerDataList, (TagsClass)slide.Tags);
            var shapes = (ShapesClass)slide.Shapes;
            // Only p:sp shapes and pictures become shapes here; group shapes, graphic frames
            // (tables, charts, diagrams) and connectors in the file are passed over, where
            // PowerPoint would load them too.
            foreach (var element in data?.ShapeTree?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
            {
                ShapeClass shape;
                if (element is P.Shape sp)
                {
                    var placeholder = sp.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
                    var isTextBox = sp.NonVisualShapeProperties?.NonVisualShapeDrawingProperties?.TextBox?.Value == true;
                    // The file's preset geometry is not read, so nothing records which AutoShape a
                    // non-placeholder, non-text-box shape was, unlike PowerPoint.
                    shape = new ShapeClass(placeholder != null ? MsoShapeType.msoPlaceholder : isTextBox ? MsoShapeType.msoTextBox : MsoShapeType.msoAutoShape, "Shape");
                    // Only the characters of each paragraph are kept, joined with \r: run
                    // formatting is dropped, and a line break inside a paragraph, which
                    // PowerPoint's text gives as a vertical tab, is lost.
                    shape.TextFrame.TextRange.Text = string.Join("\r", sp.TextBody?.Elements<A.Paragraph>().Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))) ?? new string[0]);
                    ReadCommon(part, shape, sp.NonVisualShapeProperties?.NonVisualDrawingProperties, sp.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties, sp.ShapeProperties?.Transform2D);
                    if (placeholder != null) shape.Placeholder = ToPp(placeholder.Type?.Value ?? P.PlaceholderValues.Object);
                }
                else if (element is P.Picture pic)
                {
                    shape = new ShapeClass(MsoShapeType.msoPicture, "Picture");
                    ReadCommon(part, shape, pic.NonVisualPictureProperties?.NonVisualDrawingProperties, pic.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties, pic.ShapeProperties?.Transform2D);
                    var embed = pic.BlipFill?.Blip?.Embed?.Value;
                    if (embed != null && part.GetPartById(embed) is ImagePart image)
                    {
                        shape.PictureFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Path.GetExtension(image.Uri.OriginalString));
                        using (var from = image.GetStream()) using (var to = File.Create(shape.PictureFile)) from.CopyTo(to);
                    }
                }
                else continue;
                shapes.Adopt(shape);
            }
            var notes = part.NotesSlidePart?.NotesSlide?.CommonSlideData?.ShapeTree?.Elements<P.Shape>()
                .Where(s => s.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape?.Type?.Value == P.PlaceholderValues.Body);
            if (notes != null) slide.Notes = string.Join("\r", notes.SelectMany(s => s.TextBody.Elements<A.Paragraph>()).Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))));
            return slide;
        }

        private static void ReadCommon(OpenXmlPart part, ShapeClass shape, P.NonVisualDrawingProperties properties, P.ApplicationNonVisualDrawingProperties application, A.Transform2D transform)
        {
            shape.Name = properties?.Name?.Value;
            shape.AlternativeText = properties?.Description?.Value ?? "";
            if (transform?.Offset != null)
            {
                shape.Left = transform.Offset.X / EmuPerPoint;
                shape.Top = transform.Offset.Y / EmuPerPoint;
            }
            if (transform?.Extents != null)
            {
                shape.Width = transform.Extents.Cx / EmuPerPoint;
                shape.Height = transform.Extents.Cy / EmuPerPoint;
            }
            ReadTags(part, application?.GetFirstChild<P.CustomerDataList>(), (TagsClass)shape.Tags);
        }

        private static void ReadTags(OpenXmlPart part, OpenXmlElement customerData, TagsClass tags)
        {
            foreach (var reference in customerData?.Elements<P.CustomerDataTags>() ?? Enumerable.Empty<P.CustomerDataTags>())
                if (part.GetPartById(reference.Id) is UserDefinedTagsPart tagsPart)
                    foreach (var tag in tagsPart.TagList.Elements<P.Tag>())
                        tags.Add(tag.Name, tag.Val);
        }

        internal static void Write(string path, PresentationClass presentation)
        {
            using (var document = PresentationDocument.Create(path, PresentationDocumentType.Presentation))
            {
                var part = document.AddPresentationPart();
                // Every save writes one empty master with one empty layout for all slides, so
                // unlike PowerPoint the presentation's designs, masters and layouts are not saved.
                var master = part.AddNewPart<SlideMasterPart>("rIdMaster");
                var layout = master.AddNewPart<SlideLayoutPart>("rIdLayout");
                layout.SlideLayout = new P.SlideLayout(new P.CommonSlideData(EmptyTree()));
                master.SlideMaster = new P.SlideMaster(new P.CommonSlideData(EmptyTree()),
                    new P.SlideLayoutIdList(new P.SlideLayoutId { Id = 2147483649U, RelationshipId = "rIdLayout" }));
                layout.AddPart(master);
                var slideIds = new P.SlideIdList();
                part.Presentation = new P.Presentation(
                    new P.SlideMasterIdList(new P.SlideMasterId { Id = 2147483648U, RelationshipId = "rIdMaster" }),
                    slideIds,
                    new P.SlideSize { Cx = (int)(presentation.PageSetup.SlideWidth * EmuPerPoint), Cy = (int)(presentation.PageSetup.SlideHeight * EmuPerPoint) },
                    new P.NotesSize { Cx = 6858000, Cy = 9144000 });
                part.Presentation.CustomerDataList = WriteTags(part, (TagsClass)presentation.Tags);
                foreach (SlideClass slide in presentation.Slides)
                {
                    var slidePart = part.AddNewPart<SlidePart>();
                    slidePart.AddPart(layout);
                    var tree = EmptyTree();
                    uint id = 2;
                    foreach (ShapeClass shape in slide.Shapes) tree.Append(WriteShape(slidePart, shape, id++));
                    var data = new P.CommonSlideData(tree) { Name = slide.Name };
                    data.CustomerDataList = WriteTags(slidePart, (TagsClass)slide.Tags);
                    slidePart.Slide = new P.Slide(data);
                    if (slide.Notes.Length > 0)
                    {
                        var notesPart = slidePart.AddNewPart<NotesSlidePart>();
                        var notesTree = EmptyTree();
                        notesTree.Append(TextShape(2, "Notes", "", new P.PlaceholderShape { Type = P.PlaceholderValues.Body, Index = 1U }, slide.Notes));
                        // As PowerPoint lays a notes slide out: the slide number's placeholder, with its field, after the body.
                        var number = TextShape(3, "Slide Number", "", new P.PlaceholderShape { Type = P.PlaceholderValues.SlideNumber, Size = P.PlaceholderSizeValues.Quarter, Index = 5U }, "");
                        number.TextBody.RemoveAllChildren<A.Paragraph>();
                        number.TextBody.Append(new A.Paragraph(new A.Field(new A.Text(slide.SlideNumber.ToString())) { Id = Guid.NewGuid().ToString("B").ToUpperInvariant(), Type = "slidenum" }));
                        notesTree.Append(number);
                        notesPart.NotesSlide = new P.NotesSlide(new P.CommonSlideData(notesTree));
                    }
                    slideIds.Append(new P.SlideId { Id = (uint)slide.SlideID, RelationshipId = part.GetIdOfPart(slidePart) });
                }
                part.Presentation.Save();
                CustomPropertiesFile.Write((DocumentPropertiesClass)presentation.CustomDocumentProperties, document.AddCustomFilePropertiesPart);
            }
        }

        private static readonly Dictionary<P.PlaceholderValues, PpPlaceholderType> PlaceholderMap = new Dictionary<P.PlaceholderValues, PpPlaceholderType>
        {
            { P.PlaceholderValues.Object, PpPlaceholderType.ppPlaceholderObject }, { P.PlaceholderValues.Title, PpPlaceholderType.ppPlaceholderTitle },
            { P.PlaceholderValues.Body, PpPlaceholderType.ppPlaceholderBody }, { P.PlaceholderValues.CenteredTitle, PpPlaceholderType.ppPlaceholderCenterTitle },
            { P.PlaceholderValues.SubTitle, PpPlaceholderType.ppPlaceholderSubtitle }, { P.PlaceholderValues.Chart, PpPlaceholderType.ppPlaceholderChart },
            { P.PlaceholderValues.Table, PpPlaceholderType.ppPlaceholderTable }, { P.PlaceholderValues.Picture, PpPlaceholderType.ppPlaceholderPicture },
            { P.PlaceholderValues.ClipArt, PpPlaceholderType.ppPlaceholderBitmap }, { P.PlaceholderValues.Diagram, PpPlaceholderType.ppPlaceholderOrgChart },
            { P.PlaceholderValues.Media, PpPlaceholderType.ppPlaceholderMediaClip }, { P.PlaceholderValues.DateAndTime, PpPlaceholderType.ppPlaceholderDate },
            { P.PlaceholderValues.Footer, PpPlaceholderType.ppPlaceholderFooter }, { P.PlaceholderValues.SlideNumber, PpPlaceholderType.ppPlaceholderSlideNumber },
            { P.PlaceholderValues.Header, PpPlaceholderType.ppPlaceholderHeader }
        };

        private static PpPlaceholderType ToPp(P.PlaceholderValues value) =>
            PlaceholderMap.TryGetValue(value, out var type) ? type : PpPlaceholderType.ppPlaceholderObject;

        private static P.ShapeTree EmptyTree() => new P.ShapeTree(
            new P.NonVisualGroupShapeProperties(new P.NonVisualDrawingProperties { Id = 1U, Name = "" }, new P.NonVisualGroupShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
            new P.GroupShapeProperties(new A.TransformGroup()));

        private static OpenXmlElement WriteShape(SlidePart slidePart, ShapeClass shape, uint id)
        {
            OpenXmlElement element;
            P.ApplicationNonVisualDrawingProperties application;
            if (shape.PictureFile != null && File.Exists(shape.PictureFile))
            {
                var image = slidePart.AddImagePart(Path.GetExtension(shape.PictureFile).ToLowerInvariant() == ".png" ? ImagePartType.Png : ImagePartType.Jpeg);
                using (var stream = File.OpenRead(shape.PictureFile)) image.FeedData(stream);
                application = new P.ApplicationNonVisualDrawingProperties();
                element = new P.Picture(
                    new P.NonVisualPictureProperties(new P.NonVisualDrawingProperties { Id = id, Name = shape.Name, Description = shape.AlternativeText }, new P.NonVisualPictureDrawingProperties(), application),
                    new P.BlipFill(new A.Blip { Embed = slidePart.GetIdOfPart(image) }, new A.Stretch(new A.FillRectangle())),
                    new P.ShapeProperties(Transform(shape), new A.PresetGeometry { Preset = A.ShapeTypeValues.Rectangle }));
            }
            else
            {
                var placeholder = shape.Placeholder == null ? null
                    : new P.PlaceholderShape { Type = PlaceholderMap.FirstOrDefault(m => m.Value == shape.Placeholder.Value).Key };
                // No geometry is written for these shapes, so an AutoShape is saved without its
                // outline type, unlike PowerPoint.
                var sp = TextShape(id, shape.Name, shape.AlternativeText, placeholder, shape.TextFrame.TextRange.Text);
                if (shape.Type == MsoShapeType.msoTextBox) sp.NonVisualShapeProperties.NonVisualShapeDrawingProperties.TextBox = true;
                sp.ShapeProperties.Append(Transform(shape));
                application = sp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties;
                element = sp;
            }
            var tags = WriteTags(slidePart, (TagsClass)shape.Tags);
            if (tags != null) application.Append(tags);
            return element;
        }

        private static P.Shape TextShape(uint id, string name, string description, P.PlaceholderShape placeholder, string text)
        {
            var body = new P.TextBody(new A.BodyProperties(), new A.ListStyle());
            foreach (var line in text.Split('\r')) body.Append(new A.Paragraph(new A.Run(new A.Text(line))));
            return new P.Shape(
                new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = id, Name = name ?? "", Description = description },
                    new P.NonVisualShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties(placeholder)),
                new P.ShapeProperties(), body);
        }

        private static A.Transform2D Transform(ShapeClass shape) => new A.Transform2D(
            new A.Offset { X = (long)(shape.Left * EmuPerPoint), Y = (long)(shape.Top * EmuPerPoint) },
            new A.Extents { Cx = (long)(shape.Width * EmuPerPoint), Cy = (long)(shape.Height * EmuPerPoint) });

        private static P.CustomerDataList WriteTags(OpenXmlPartContainer owner, TagsClass tags)
        {
            if (tags.Count == 0) return null;
            var part = owner.AddNewPart<UserDefinedTagsPart>();
            part.TagList = new P.TagList(tags.All.Select(t => new P.Tag { Name = t.Key, Val = t.Value }));
            return new P.CustomerDataList(new P.CustomerDataTags { Id = owner is OpenXmlPart p ? p.GetIdOfPart(part) : ((OpenXmlPackage)owner).GetIdOfPart(part) });
        }
    }
}
