// Stand-in for a slide in memory: shapes, tags, layout and design, a notes page with its own shapes (the notes in
// its body placeholder); index and number from its place in the presentation. Export draws the slide (its shapes'
// frames, texts and pictures) to an image file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideClass : Slide
    {
        internal readonly PresentationClass Presentation;
        private DesignClass _design;
        private readonly ShapeClass _notesBody;

        /// <summary>A new slide gets the presentation's next id; one read from a file keeps its own.</summary>
        internal SlideClass(PresentationClass presentation, int id = 0)
        {
            Presentation = presentation;
            SlideID = id > 0 ? id : presentation.NextSlideId++;
            presentation.NextSlideId = Math.Max(presentation.NextSlideId, SlideID + 1);
            Name = "Slide" + SlideID;
            Shapes = new ShapesClass(this);
            NotesPage = new SlideRangeClass(new List<SlideClass> { this }, notesPage: true);
            _notesBody = (ShapeClass)NotesPage.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, 54, 400, 432, 324);
        }

        public int SlideID { get; }
        public int SlideIndex => ((SlidesClass)Presentation.Slides).List.IndexOf(this) + 1;
        public int SlideNumber => SlideIndex;
        public string Name { get; set; }
        public Shapes Shapes { get; }
        public Tags Tags { get; } = new TagsClass();
        public PpSlideLayout Layout { get; set; } = PpSlideLayout.ppLayoutBlank;
        public CustomLayout CustomLayout { get; set; }
        public Presentation Parent => Presentation;
        public ColorScheme ColorScheme { get; set; } = new ColorSchemeClass();
        public MsoTriState DisplayMasterShapes { get; set; } = MsoTriState.msoTrue;
        public MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;
        public HeadersFooters HeadersFooters { get; } = new HeadersFootersClass();

        /// <summary>The speaker notes' text: the text of the notes page's body placeholder.</summary>
        public string Notes
        {
            get => _notesBody.TextFrame.TextRange.Text;
            set => _notesBody.TextFrame.TextRange.Text = value;
        }

        public MsoTriState HasNotesPage => Notes.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public SlideRange NotesPage { get; }

        /// <summary>The slide's design, while the presentation still has it; else the presentation's first design.</summary>
        public Design Design
        {
            get => _design != null && Presentation.DesignList.Contains(_design) ? _design : Presentation.DesignList.FirstOrDefault();
            set => _design = (DesignClass)value;
        }

        public void Delete()
        {
            ((SlidesClass)Presentation.Slides).List.Remove(this);
            Presentation.Saved = MsoTriState.msoFalse;
        }

        public SlideRange Duplicate()
        {
            var copy = CopyInto(Presentation);
            ((SlidesClass)Presentation.Slides).Insert(SlideIndex + 1, copy);
            return new SlideRangeClass(new List<SlideClass> { copy });
        }

        internal SlideClass CopyInto(PresentationClass presentation)
        {
            var copy = new SlideClass(presentation) { Layout = Layout, CustomLayout = CustomLayout, Notes = Notes, ColorScheme = ColorScheme, Name = Name };
            if (presentation == Presentation) copy._design = _design;
            ((TagsClass)Tags).CopyTo((TagsClass)copy.Tags);
            foreach (ShapeClass shape in Shapes) ((ShapesClass)copy.Shapes).Adopt(shape.Copy(true));
            return copy;
        }

        /// <summary>
        /// Copies into the application object's Clipboard property, not the Windows clipboard that
        /// PowerPoint uses.
        /// </summary>
        public void Copy() => Presentation.App.Clipboard = new SlideRangeClass(new List<SlideClass> { this });

        public void Select() => Presentation.Window.Select(this);

        public void MoveTo(int toPos)
        {
            var list = ((SlidesClass)Presentation.Slides).List;
            list.Remove(this);
            list.Insert(toPos - 1, this);
        }

        /// <summary>
        /// Only a plain approximation is drawn. Pictures are stretched to their frames. Every auto
        /// shape gets a gray outline whatever its type, and all text uses one font. Rotation, crop,
        /// colour fills and the master are left out, unlike PowerPoint's full rendering.
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            var setup = Presentation.PageSetup;
            var width = ScaleWidth > 0 ? ScaleWidth : (int)(setup.SlideWidth * 4 / 3);
            var height = ScaleHeight > 0 ? ScaleHeight : (int)(setup.SlideHeight * 4 / 3);
            float sx = width / setup.SlideWidth, sy = height / setup.SlideHeight;
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new System.Drawing.Font(FontFamily.GenericSansSerif, 18 * sy, GraphicsUnit.Pixel))
            {
                graphics.Clear(Color.White);
                foreach (ShapeClass shape in Shapes)
                {
                    var frame = new RectangleF(shape.Left * sx, shape.Top * sy, Math.Max(1, shape.Width * sx), Math.Max(1, shape.Height * sy));
                    var picture = shape.PictureFile ?? (shape.Fill.Type == MsoFillType.msoFillPicture ? shape.Fill.TextureName : null);
                    if (picture != null && System.IO.File.Exists(picture))
                        using (var image = Image.FromFile(picture)) graphics.DrawImage(image, frame);
                    else if (shape.Type == MsoShapeType.msoAutoShape)
                        graphics.DrawRectangle(Pens.Gray, frame.X, frame.Y, frame.Width, frame.Height);
                    graphics.DrawString(shape.TextFrame.TextRange.Text.Replace('\r', '\n'), font, Brushes.Black, frame);
                }
                var format = FilterName.ToUpperInvariant();
                bitmap.Save(FileName, format == "JPG" || format == "JPEG" ? ImageFormat.Jpeg : format == "GIF" ? ImageFormat.Gif : format == "BMP" ? ImageFormat.Bmp : ImageFormat.Png);
            }
        }
    }
}
