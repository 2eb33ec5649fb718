namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Word;

    using Models;
    using VSTOContrib.Extensions;

    /// <summary>
    /// Extends the <see cref="Document"/> with different extensions.
    /// </summary>
    public static class DocumentExtensions
    {
        /// <summary>
        /// Inserts a image file to the selected range within the active document;
        /// with the placeholder shape size and returning the inserted <see cref="InlineShape"/>
        /// </summary>
        /// <param name="document">
        /// Current active document
        /// </param>
        /// <param name="imageFile">
        /// Image file path
        /// </param>
        /// <param name="range">
        /// Actual selection from the active docuemnt
        /// </param>
        /// <param name="placeholderShape">
        /// Image place holder shape where an image needs to be inserted
        /// </param>
        /// <param name="imageInsertTypeLinked">linked or not</param>
        /// <returns>
        /// Returns the inserted <see cref="InlineShape"/>
        /// </returns>
        public static InlineShape InsertInlineShape(this Document document, string imageFile, Range range, PlaceholderShape placeholderShape = null, bool imageInsertTypeLinked = false)
        {
            // Resizing and cropping happen only with a placeholder of positive width and height;
            // otherwise the picture keeps its own size.
            bool isReplaceImage = placeholderShape != null && placeholderShape.Width > 0 && placeholderShape.Height > 0;

            using (var inlineShapes = document.InlineShapes.WithComCleanup())
            {
                var currentInlineShapes = inlineShapes.Resource;
                var newImageFile = imageFile;
                // The third argument saves the picture with the document even when it is linked.
                var insertImageFile = currentInlineShapes.AddPicture(newImageFile, imageInsertTypeLinked, true, range);

                if (null == insertImageFile)
                {
                    return null;
                }

                // With the aspect ratio locked, setting one side rescales the other.
                insertImageFile.LockAspectRatio = MsoTriState.msoTrue;

                if (!isReplaceImage)
                {
                    return insertImageFile;
                }

                var imageSize = new Size() { Width = insertImageFile.Width, Height = insertImageFile.Height };
                var factor = imageSize.GetScaleFactor(new Size() { Width = placeholderShape.Width, Height = placeholderShape.Height });

                // The factor only gates the resize; it is 0 when the picture has a zero side.
                if (factor != 0)
                {
                    // The relatively shorter side is matched to the placeholder so the picture
                    // covers it and the other side overflows. Example: a 400x200 picture in a
                    // 100x100 placeholder gives 4 > 2, so height becomes 100 and width 200.
                    if ((insertImageFile.Width / placeholderShape.Width) > (insertImageFile.Height / placeholderShape.Height))
                    {
                        insertImageFile.Height = placeholderShape.Height;
                    }
                    else
                    {
                        insertImageFile.Width = placeholderShape.Width;
                    }
                }

                using (var pictureFormat = insertImageFile.PictureFormat.WithComCleanup())
                {
                    using (var cropFormat = pictureFormat.Resource.Crop.WithComCleanup())
                    {
                        // The overflow is then cropped to the placeholder size, and zero offsets
                        // keep the picture centred in the crop.
                        cropFormat.Resource.ShapeHeight = placeholderShape.Height;
                        cropFormat.Resource.ShapeWidth = placeholderShape.Width;
                        cropFormat.Resource.PictureOffsetX = 0;
                        cropFormat.Resource.PictureOffsetY = 0;
                    }
                }

                return insertImageFile;
            }
        }
    }
}
