/*
 * Reads the comment and keyword metadata of JPEG and TIFF images through WPF bitmap decoders and
 * turns it into NoteContent description and tag strings with TagParser. A path is opened as a
 * stream, and GetFactoryDecoder picks a decoder from the format or extension. The first frame's
 * metadata is then split into a description without meta tags and a tag string. When that tag
 * string is blank and XMP is enabled, the XMP subject is used in its place. SetMetadata is the
 * entry point that fills an ImageFavorite, and the image settings for ShopperType.Image decide
 * which parse runs and whether tags are kept.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using BRINENOR.EngineComponents.Common.Tags;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ExtensibleMetadata.Core;
using BRINENOR.EngineComponents.ExtensibleMetadata.Enums;

namespace BRINENOR.EngineComponents.Configurations.Extensions
{
    public static class ImageExtensions
    {
        public static string Comment(this string imagePath)
        {
            using (var fileStream = File.OpenRead(imagePath))
            {
                fileStream.Position = 0;
                // The decoder uses BitmapCacheOption.None, so metadata is read while the stream is
                // still open inside the using block. A null format means the decoder is chosen by
                // extension alone, so anything other than jpg/jpeg/tif/tiff returns null.
                return GetComment(fileStream, null, Path.GetExtension(imagePath));
            }
        }

        /// <summary>
        /// Used to get metatags only for the image search.
        /// </summary>
        /// <param name="imagePath">Image path to be parsed</param>
        public static string GetMetaTagsXMPFormatedSearch(this string imagePath)
        {
            NoteContent content = imagePath.ParseMetadata(TagParser.FormatType.XMP);
            // ParseMetadata's tag is keywords plus comment meta tags, or the XMP subject. It goes
            // through GetMetaTagsAggregateAsString again, keeping only the meta-tag portion in XMP
            // form.
            content.Tag = TagParser.GetMetaTagsAggregateAsString(content.Tag, TagParser.FormatType.XMP);
            return content.Tag;
        }

        private static string GetComment(this Stream fileStream, ImageFormat format, string extension)
        {
            BitmapDecoder decoder = fileStream.GetFactoryDecoder(format, extension);
            if (null != decoder)
            {
                // Only the first frame is read, so metadata on later pages of a multi-page TIFF is
                // ignored.
                var metadata = (BitmapMetadata)decoder.Frames[0].Metadata;
                if (null != metadata)
                {
                    return metadata.Comment;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the image metadata.  the method filters in just metatags.  It does not include take authors.
        /// </summary>
        /// <param name="imagePath">Image path to be parsed</param>
        public static NoteContent ParseMetadataTagsOnly(this string imagePath, TagParser.FormatType formatType)
        {
            NoteContent content = imagePath.ParseMetadata(formatType);
            // When image metadata is disabled the tag becomes empty, while the description from
            // ParseMetadata is kept.
            content.Tag = ShopperType.Image.GetEnabledImageMetadata() ? TagParser.RemoveMetaTags(content.Tag) : string.Empty;
            return content;
        }

        /// <summary>
        /// Gets just the software meta tags only, no how tos or author tags for the image.
        /// </summary>
        /// <param name="imagePath">Image path to be parsed</param>
        public static NoteContent ParseMetadataMetaTagsOnly(this string imagePath, TagParser.FormatType formatType)
        {
            NoteContent content = imagePath.ParseMetadata(formatType);

            content.Tag = TagParser.GetMetaTagsAggregateAsString(content.Tag, formatType);
            return content;
        }


        /// <summary>
        /// Returns a combination of the image desription field plus keywords for an image.
        /// </summary>
        /// <param name="imagePath">Image file path</param>
        public static NoteContent ParseMetadata(this string imagePath, TagParser.FormatType formatType)
        {
            NoteContent content = null;

            using (var fileStream = File.OpenRead(imagePath))
            {
                fileStream.Position = 0;
                // The stream overload never returns null; an undecodable or metadata-less image
                // yields an empty NoteContent.
                content = fileStream.ParseMetadata(null, Path.GetExtension(imagePath), formatType);
            }

            // The XMP fallback runs after the read stream has been disposed and works from the
            // path alone.
            imagePath.SetTagFromXMP(content);

            return content;
        }

        private static void SetTagFromXMP(this string imagePath, NoteContent content)
        {
            if (null == content)
            {
                content = new NoteContent();
            }

            // The XMP subject is used only as a fallback. Keywords or comment meta tags already in
            // Tag take precedence, and the setting must enable image XMP.
            if (string.IsNullOrWhiteSpace(content.Tag) && ShopperType.Image.GetEnabledImageXMP())
            {
                content.Tag = imagePath.GetXMP_Subject();
            }
        }

        private static string GetXMP_Subject(this string imagePath)
        {
            var extMd = new ExtendedMetadata(imagePath, ExtensibleMetadata.Enums.FileMode.Read);
            if (null != extMd
                && null != extMd.CoreData
                && null != extMd.CoreData.Subject)
            { 
                // Subjects are joined in order, so {"sea", "dock"} becomes "sea; dock".
                return string.Join("; ", extMd.CoreData.Subject); 
            }
            return string.Empty;
        }

        private static NoteContent ParseMetadata(this Stream fileStream, ImageFormat format, string extension,
            TagParser.FormatType formatType)
        {
            var content = new NoteContent();

            BitmapDecoder decoder = fileStream.GetFactoryDecoder(format, extension);
            if (null == decoder)
            {
                return content;
            }

            var metadata = (BitmapMetadata)decoder.Frames[0].Metadata;
            if (null == metadata)
            {
                return content;
            }

            // The comment supplies both fields. The description is the comment with meta tags
            // stripped, and the meta tags it held are appended to the keyword aggregate below.
            content.Description = TagParser.RemoveMetaTags(metadata.Comment);
            // The two aggregates are concatenated directly, with no separator added here.
            content.Tag = TagParser.AggregateAsString(metadata.Keywords, formatType) + TagParser.GetMetaTagsAggregateAsString(metadata.Comment, formatType);
            return content;
        }

        private static BitmapDecoder GetFactoryDecoder(this Stream fileStream, ImageFormat format, string extension)
        {
            if (null != format)
            {
                // An explicit format is matched only against JPEG and TIFF. Any other format falls
                // through to null without looking at the extension.
                if (format.Equals(ImageFormat.Jpeg))
                {
                    return new JpegBitmapDecoder(fileStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                }
                if (format.Equals(ImageFormat.Tiff))
                {
                    return new TiffBitmapDecoder(fileStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                }
            }
            else
            {
                // Lower-casing lets ".JPG" and ".Tif" match. A null or other extension, such as
                // ".png", returns null, and callers then get empty content.
                switch (extension == null ? null : extension.ToLowerInvariant())
                {
                    case ".jpg":
                    case ".jpeg":
                        return new JpegBitmapDecoder(fileStream, BitmapCreateOptions.PreservePixelFormat,
                                                     BitmapCacheOption.None);

                    case ".tif":
                    case ".tiff":
                        return new TiffBitmapDecoder(fileStream, BitmapCreateOptions.PreservePixelFormat,
                                                     BitmapCacheOption.None);
                }
            }

            return null;
        }

        public static void SetMetadata(this ImageFavorite imageData)
        {
            // Without a source path there is nothing to open, so the favorite is left unchanged.
            if (null == imageData || string.IsNullOrWhiteSpace(imageData.Source))
                return;

            var content = new NoteContent();

            // Showing meta tags keeps the full tag string with symbols removed. Otherwise the
            // tags-only parse strips the meta tags.
            if (ShopperType.Image.ShowMetatagsOnItemList())
            {
                content = imageData.Source.ParseMetadata(TagParser.FormatType.AutoSearch);
                content.Tag = TagParser.RemoveSymbols(content.Tag);
            }
            else
            {
                content = imageData.Source.ParseMetadataTagsOnly(TagParser.FormatType.AutoSearch);
            }

            // This repeats the metadata switch for both branches, so a disabled setting always
            // leaves MetaTags empty even after the full parse.
            if (!ShopperType.Image.GetEnabledImageMetadata())
            {
                content.Tag = string.Empty;
            }

            // The raw description is built from the stripped description and the final tag string,
            // so it reflects the settings applied above.
            imageData.RawDescription = TagParser.CreateRawDescription(content.Description, content.Tag);
            imageData.DescriptionOnly = content.Description;
            imageData.MetaTags = content.Tag;
        }
    }
}
