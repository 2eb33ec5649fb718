using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Common.Tags;


namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    /// <summary>
    /// Replacement for standard Label that supports our custom tags and shows Descriptions
    /// </summary>
    public class MyLabel : Label
    {
		#region Properties, used in the designer window.

		private const string Category = "Custom Properties";
		[Category(Category)]
		[Description("Indicates if the control may contain tags.")]
		[DefaultValue(false)]
		public virtual bool MayContainTags
		{
			get { return this.mayContainTags; }
			set { this.mayContainTags = value; }
		}
		bool mayContainTags;

		public String DescriptionOnly
		{
			get { return this.descriptionOnly; }
			set { this.descriptionOnly = value; }
		}
		String descriptionOnly;

		public String MetaTags
		{
			get { return this.metaTags; }
			set { this.metaTags = value; }
		}
		String metaTags;

		public bool KeepNewLinesInMetaTags
		{
			get { return this.keepNewLinesInMetaTags; }
			set { this.keepNewLinesInMetaTags = value; }
		}
		bool keepNewLinesInMetaTags;

		#endregion

        private bool doubleClickFlag = false;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public MyLabel()
        {

        }

        /// <summary>
        /// OnPaint is overwritten to carefuly draw the text, as it may contain tags that we need to replace
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Without tags, the standard Label painting is used unchanged.
            if (this.MayContainTags == false)
            {
                base.OnPaint(e);
                return;
            }

                using (var brush = new SolidBrush(this.ForeColor))
                {
                    Font font = this.Font;
                    // Passed by ref through every DrawString call, so the meta tags continue below
                    // the description. Width is the wrap limit and Y the running line cursor.
                    RectangleF drawRectangleF = new RectangleF(this.Padding.Left, this.Padding.Top, this.Width, this.Height);
                    int fontHeight = Math.Max(this.Font.Height, font.Height);
                   
                    // False only for the first line drawn, so it starts at the top padding without
                    // stepping down.
                    bool isNewLine = false;

                    // Environment.NewLine is listed first so a "\r\n" pair is matched before its
                    // lone "\n".
                    string[] newLineStrings = new[] { Environment.NewLine, "\n" };

                    if (!string.IsNullOrWhiteSpace(DescriptionOnly))
                    {
                        String[] lines = DescriptionOnly.Split(newLineStrings, StringSplitOptions.RemoveEmptyEntries);

                        foreach (String line in lines)
                        {
                            DrawString(e, line, this.Font, brush, fontHeight, ref drawRectangleF, isNewLine);
                            isNewLine = true;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(MetaTags))
                    {
                        String metaTagsString = TagParser.MetaTagsFormated(MetaTags);

                        // Check if we don't want new line breaks in metatags field
                        if (!KeepNewLinesInMetaTags)
                        {
                            // Turning every break into a space leaves a single line for the split
                            // below, which wraps only at the width.
                            foreach (String newLineString in newLineStrings)
                            {
                                metaTagsString = metaTagsString.Replace(newLineString, " ");
                            }
                        }

                        // Draw lines for metatags
                        String[] lines = metaTagsString.Split(newLineStrings, StringSplitOptions.RemoveEmptyEntries);

                        foreach (String line in lines)
                        {
                            DrawString(e, line, font, brush, fontHeight, ref drawRectangleF, isNewLine);
                            isNewLine = true;
                        }
                    }

                }
        }



        private const int WM_GETTEXT = 0xD;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        protected override void WndProc(ref Message m)
        {
            // Only the first WM_GETTEXT after a double click is held back from the base label and
            // clears the flag. Later requests reach base.WndProc.
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                //enable flag
                doubleClickFlag = true;
            }
            if (m.Msg == WM_GETTEXT && doubleClickFlag)
            {
                //disable flag
                doubleClickFlag = false;
            }
            else
                base.WndProc(ref m);

        }

        /// <summary>
        /// Draws actual text line, with the respect to new lines drawing and to the given boundaries
        /// </summary>
        /// <param name="e">PaintEventsArgs to draw with</param>
        /// <param name="text">Text to draw</param>
        /// <param name="font">Font of the text to draw</param>
        /// <param name="brush">Brush (principaly text color) of the text to draw</param>
        /// <param name="fontHeight">Actual height of the font (incl. vertical space)</param>
        /// <param name="drawRectangleF">
        /// Boundary rectangle, every drawing has to stay in this rectangle.
        /// Also cursor position that's updated to reflect all currently occured changes.
        /// </param>
        /// <param name="isNewLine"></param>
        private void DrawString(PaintEventArgs e, String text, Font font, Brush brush, int fontHeight, ref RectangleF drawRectangleF, bool isNewLine)
        {
            // Nothing is drawn for empty text, a zero-sized area, or a cursor whose next line
            // would already fall below the control's height.
            if (String.IsNullOrEmpty(text) || Math.Abs(drawRectangleF.Height) <= 0 || Math.Abs(drawRectangleF.Width) <= 0 || drawRectangleF.Y + fontHeight > this.Height)
                return;


            string[] wordSeparator = { " ", "-" };
            // Splitting with None keeps empty entries, and the separators themselves are never
            // drawn.
            String[] words = text.Split(wordSeparator, StringSplitOptions.None);

            foreach (String word in words)
            {
                // An empty entry, from a leading or doubled separator, is drawn as a space so its
                // width still moves the cursor.
                String originalWord = String.IsNullOrEmpty(word) ? " " : word;

                // Reset position if line is new
                if (isNewLine)
                {
                    drawRectangleF.X = this.Padding.Left;
                    drawRectangleF.Y += fontHeight;
                    isNewLine = false;
                }

                SizeF textSize = e.Graphics.MeasureString(originalWord, font);

                // A word at X 0 is never moved down, so a word wider than the area is drawn from
                // where it stands.
                if (Math.Abs(drawRectangleF.X) > 0 && drawRectangleF.X + textSize.Width > drawRectangleF.Width)
                {
                    drawRectangleF.X = this.Padding.Left;
                    drawRectangleF.Y += fontHeight;
                }

                // If there if no more room in the label, then stop the drawing.
                if (drawRectangleF.Y + fontHeight > this.Height) return;

                // Draw the string into position
                e.Graphics.DrawString(originalWord, font, brush, drawRectangleF);

                // Adjust the drawRectangleF cursor.
                // First update y to reflect vertically whatever changed with x ((and update x at the end)).
                drawRectangleF.Y += (int)((drawRectangleF.X + textSize.Width) / drawRectangleF.Width) * fontHeight;
                // Now modulo x with the width of the drawing area to get correct value also in multi line scenarios, where the text is longer than the available area
                drawRectangleF.X = (drawRectangleF.X + textSize.Width) % drawRectangleF.Width;

            }
        }

    }
}
