// Stand-in for a slide in memory: shapes, tags, layout; index and number from its place in the presentation.
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideClass : Slide
    {
        internal readonly PresentationClass Presentation;

        internal SlideClass(PresentationClass presentation)
        {
            Presentation = presentation;
            SlideID = presentation.NextSlideId++;
            Name = "Slide" + SlideID;
            Shapes = new ShapesClass(this);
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
        public MsoTriState HasNotesPage => MsoTriState.msoTrue;
        public HeadersFooters HeadersFooters { get; } = new HeadersFootersClass();

        private Design _design;

        /// <summary>The presentation's first design unless another is set; a design from elsewhere joins the presentation's designs.</summary>
        public Design Design
        {
            get => _design != null && ((DesignsClass)Presentation.Designs).List.Contains(_design as DesignClass) ? _design : Presentation.Designs[1];
            set
            {
                var designs = ((DesignsClass)Presentation.Designs).List;
                if (!designs.Contains(value as DesignClass))
                {
                    var design = new DesignClass(Presentation, value.Name);
                    designs.Add(design);
                    value = design;
                }
                _design = value;
            }
        }

        public void Copy() => Clipboard.Copy(this);

        /// <summary>
        /// Writes a picture of the slide (its shapes as frames with their text; pictures drawn in
        /// place) at the given pixel size, in the format the filter names (PNG, JPG, ...).
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            var setup = Presentation.PageSetup;
            var width = ScaleWidth > 0 ? ScaleWidth : (int)setup.SlideWidth;
            var height = ScaleHeight > 0 ? ScaleHeight : (int)setup.SlideHeight;
            float sx = width / setup.SlideWidth, sy = height / setup.SlideHeight;
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new System.Drawing.Font(FontFamily.GenericSansSerif, 12 * sy))
            {
                graphics.Clear(Color.White);
                foreach (ShapeClass shape in Shapes)
                {
                    var box = new RectangleF(shape.Left * sx, shape.Top * sy, shape.Width * sx, shape.Height * sy);
                    if (shape.PictureFile != null && System.IO.File.Exists(shape.PictureFile))
                        using (var picture = Image.FromFile(shape.PictureFile)) graphics.DrawImage(picture, box);
                    else
                        graphics.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
                    graphics.DrawString(shape.TextFrame.TextRange.Text, font, Brushes.Black, box);
                }
                var format = (ImageFormat)typeof(ImageFormat).GetProperty(FilterName.ToUpperInvariant() == "JPG" ? "Jpeg" : FilterName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase).GetValue(null);
                bitmap.Save(FileName, format);
            }
        }

        /// <summary>The speaker notes' text.</summary>
        public string Notes { get; set; } = "";

        public SlideRange NotesPage => new SlideRangeClass(new System.Collections.Generic.List<SlideClass> { this });

        public void Delete()
        {
            ((SlidesClass)Presentation.Slides).List.Remove(this);
            Presentation.Saved = MsoTriState.msoFalse;
        }

        public SlideRange Duplicate()
        {
            var copy = CopyTo(Presentation);
            ((SlidesClass)Presentation.Slides).Insert(SlideIndex + 1, copy);
            return new SlideRangeClass(new System.Collections.Generic.List<SlideClass> { copy });
        }

        /// <summary>A copy of the slide (layout, notes, tags, shapes) made for the given presentation.</summary>
        internal SlideClass CopyTo(PresentationClass presentation)
        {
            var copy = new SlideClass(presentation) { Layout = Layout, CustomLayout = CustomLayout, Notes = Notes, ColorScheme = ColorScheme };
            ((TagsClass)Tags).CopyTo((TagsClass)copy.Tags);
            foreach (ShapeClass shape in Shapes) ((ShapesClass)copy.Shapes).Adopt(shape.Copy());
            return copy;
        }

        public void Select() => Presentation.Window.Select(this);

        public void MoveTo(int toPos)
        {
            var list = ((SlidesClass)Presentation.Slides).List;
            list.Remove(this);
            list.Insert(toPos - 1, this);
        }
    }
}
