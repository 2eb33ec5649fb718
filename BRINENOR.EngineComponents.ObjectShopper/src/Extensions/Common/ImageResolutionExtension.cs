/*
 * Turns an aspect ratio, quality level and orientation into a concrete Resolution by looking up a
 * preset in a static table and then adjusting its size. GetResolution builds an ImageResolution
 * key from the ratio and quality and reads the preset through GetItem. It copies that preset,
 * writes the requested ratio, quality and orientation onto the copy, and then either swaps width
 * and height for landscape or, for AspectRatio.None with a custom size, recomputes the height
 * through HeightRate. HeightRate maps a width to a height, either with a per-ratio constant or
 * with the proportions of a supplied size. The settings dictionary is the only state, and every
 * GetResolution call reads it.
 */
using System.Collections.Generic;
using System.Drawing;
using BRINENOR.EngineComponents.ObjectShopper.Constants;
using BRINENOR.EngineComponents.ObjectShopper.Models;

using Orientation = BRINENOR.EngineComponents.Configurations.Enums.Orientation;
using AspectRatio = BRINENOR.EngineComponents.Configurations.Enums.AspectRatio;
using Quality = BRINENOR.EngineComponents.Configurations.Enums.Quality;


namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
    /// <summary>
    /// Extension methods hang off AspectRatio, ImageResolution and Size. Only GetResolution and
    /// HeightRate are public; GetItem and Switch are helpers that GetResolution uses.
    /// </summary>
    public static class ImageResolutionExtension
    {
        /// <summary>
        /// Reads the preset for a ratio and quality pair. GetResolution builds a new
        /// ImageResolution for each call, so the lookup finds an entry only when that fresh key
        /// compares equal to the instance stored as the key in settings.
        /// </summary>
        private static Resolution GetItem(this ImageResolution imageResolution)
        {
            // This uses the indexer rather than TryGetValue, so a pair with no entry throws
            // KeyNotFoundException. Such a pair could be a Quality outside Low, Medium and High,
            // or a ratio missing from the table. The exception reaches GetResolution's caller
            // instead of producing a default.
            return ImageResolutionExtension.settings[imageResolution];
        }
        /// <summary>
        /// Exchanges width and height, so 600x800 becomes 800x600. Size is a value type, so the
        /// argument is left as it was and a new Size is returned.
        /// </summary>
        private static Size Switch(this Size sizeToSwitch)
        {
            return new Size(sizeToSwitch.Height, sizeToSwitch.Width);
        }
        /// <summary>
        /// Builds the Resolution for a ratio, quality and orientation. customSize is read only when
        /// aspectRatio is AspectRatio.None; for every other ratio it is ignored and the stored
        /// preset size decides the result. The method throws whenever the ratio and quality pair
        /// has no entry in settings.
        /// </summary>
        public static Resolution GetResolution(this AspectRatio aspectRatio, Quality quality, Orientation orientation, Size ? customSize = null)
        {
            // The key holds only ratio and quality. Orientation plays no part in choosing the
            // preset, so portrait and landscape requests for the same pair read the same entry.
            var imageResolution = new ImageResolution(aspectRatio, quality);
            // Copy is called before any field is set. The assignments below therefore go to the
            // value Copy returns rather than to the entry just read from settings, which every
            // later call reads again.
            var result = imageResolution.GetItem().Copy();

            // Ratio, quality and orientation are written from the arguments so the returned value
            // reflects the request. Orientation in particular is not part of the lookup key.
            result.AspectRatio = aspectRatio;
            result.Quality = quality;
            result.Orientation = orientation;
            // Custom proportions apply only when the ratio is None and a size is supplied. None
            // without a size falls to the else branch and is treated like any fixed ratio,
            // including the landscape swap.
            if (aspectRatio == AspectRatio.None && customSize != null)
            {
                // The width stays at the preset width and only the height is recomputed from the
                // custom size's proportions. Orientation has no effect here because HeightRate's
                // None case ignores it. Example: a preset width of 800 with a custom size of
                // 400x300 gives 800 * 300 / 400 = 600, so the size becomes 800x600. A custom width
                // of 0 makes the height equal the width.
                result.Size = new System.Drawing.Size(result.Size.Width, HeightRate(aspectRatio, orientation, result.Size.Width, customSize));
            }
            else
            {
                // Landscape gets the preset size with width and height exchanged; every other
                // orientation keeps it as stored. Tracing a stored 600x800: Landscape returns
                // 800x600 and Portrait returns 600x800.
                result.Size = orientation == Orientation.Landscape ? result.Size.Switch() : result.Size;
            }
            

            // The file format is not assigned in this method, so it is whatever Copy carried over
            // from the preset. In the table, the shape ratios and None use JPG at Low and PNG
            // otherwise, and every other ratio uses PNG.
            return result;
        }
        /// <summary>
        /// Derives a height from a width. For the named paper and screen ratios, Portrait
        /// multiplies the width by that ratio's RatioValue and any other orientation divides by it,
        /// with the int cast dropping the fraction. The shape ratios and None instead scale by the
        /// optional size, and enum values without a case return the width unchanged. GetResolution
        /// reaches only the None case, since it calls this method solely for AspectRatio.None.
        /// </summary>
        public static int HeightRate(this AspectRatio ratio, Orientation orientation, int width, Size ? size = null)
        {
            // Each fixed ratio has its own case reading its own ResolutionConstants group. A ratio
            // with no case here falls to default and gets a height equal to its width rather than
            // an error.
            switch (ratio)
            {
                // Classic reads the Standard constants group, which is the same group the table
                // uses for Classic and for the shape ratios.
                case AspectRatio.Classic:
                    // Example with a hypothetical RatioValue of 1.5 and width 1000: Portrait
                    // returns 1500, while Landscape returns (int)666.67 = 666. Portrait yields the
                    // larger figure whenever RatioValue is above 1.
                    return orientation == Orientation.Portrait? (int)(width * ResolutionConstants.Standard.RatioValue) : (int)(width / ResolutionConstants.Standard.RatioValue);
                case AspectRatio.Widescreen16x9:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.Widescreen16x9.RatioValue) : (int)(width / ResolutionConstants.Widescreen16x9.RatioValue);
                case AspectRatio.Widescreen16x10:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.Widescreen16x10.RatioValue) : (int)(width / ResolutionConstants.Widescreen16x10.RatioValue);
                // Paper ratios map to constants groups with a Paper suffix (LetterPaper here,
                // A4Paper, LegalPaper and so on). Each enum value and its group must stay paired
                // by hand in both this switch and the settings table.
                case AspectRatio.LetterPaper:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.LetterPaper.RatioValue) : (int)(width / ResolutionConstants.LetterPaper.RatioValue);
                case AspectRatio.LedgerPaper:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.LedgerPaper.RatioValue) : (int)(width / ResolutionConstants.LedgerPaper.RatioValue);
                case AspectRatio.A3:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.A3Paper.RatioValue) : (int)(width / ResolutionConstants.A3Paper.RatioValue);
                // A3 and A4 use A3Paper and A4Paper. The case order here differs from the table
                // order, which does not matter because each case matches by value.
                case AspectRatio.A4:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.A4Paper.RatioValue) : (int)(width / ResolutionConstants.A4Paper.RatioValue);
                case AspectRatio.B4:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.B4Paper.RatioValue) : (int)(width / ResolutionConstants.B4Paper.RatioValue);
                case AspectRatio.B5:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.B5Paper.RatioValue) : (int)(width / ResolutionConstants.B5Paper.RatioValue);
                case AspectRatio.Envelope10:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.Envelope10Paper.RatioValue) : (int)(width / ResolutionConstants.Envelope10Paper.RatioValue);
                // Monarch reads EnvelopeMonarchPaper. This enum name differs from its constants
                // group more than the other paper sizes do.
                case AspectRatio.Monarch:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.EnvelopeMonarchPaper.RatioValue) : (int)(width / ResolutionConstants.EnvelopeMonarchPaper.RatioValue);
                case AspectRatio.Executive:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.ExecutivePaper.RatioValue) : (int)(width / ResolutionConstants.ExecutivePaper.RatioValue);
                case AspectRatio.Legal:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.LegalPaper.RatioValue) : (int)(width / ResolutionConstants.LegalPaper.RatioValue);
                case AspectRatio.Tabloid:
                    return orientation == Orientation.Portrait ? (int)(width * ResolutionConstants.TabloidPaper.RatioValue) : (int)(width / ResolutionConstants.TabloidPaper.RatioValue);
                // None and the three shape ratios share one rule. It ignores orientation entirely,
                // unlike the fixed ratios above.
                case AspectRatio.None:
                case AspectRatio.Hexagon:
                case AspectRatio.Rectangle:
                case AspectRatio.Circle:
                    // Height is width times the size's height divided by its width. The
                    // multiplication happens first in int and the division truncates, so a 500
                    // width against a 300x200 size gives 500 * 200 / 300 = 333. With no size, or a
                    // size of zero width (the check avoids dividing by zero), the width is
                    // returned, giving a square. Because the product is int, very large width and
                    // height values wrap in the default unchecked context before the division.
                    return size != null && size.Value.Width != 0 ? width * size.Value.Height / size.Value.Width : width;
                // Any AspectRatio value without a case reaches here and yields a height equal to
                // the width, with no exception.
                default:
                    return width;
            }
        }

        /// <summary>
        /// Preset table keyed by ratio and quality, covering 18 ratios times Low, Medium and High
        /// for 54 entries. Fixed paper and screen ratios take sizes from their own
        /// ResolutionConstants group and are all PNG; Classic uses the Standard group. Hexagon,
        /// Rectangle, Circle and None reuse the Standard sizes, with JPG at Low and PNG at Medium
        /// and High. The field is static and not readonly, and it is built once when the type
        /// initializes. A duplicate key here would make Dictionary.Add throw, so the type would
        /// fail to initialize.
        /// </summary>
        private static IDictionary<ImageResolution, Resolution> settings = new Dictionary<ImageResolution, Resolution>
            {
                { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Classic, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Classic, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Classic, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.High,
                    FileFormat.PNG)
                },

                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Widescreen16x9, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Widescreen16x9.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Widescreen16x9, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Widescreen16x9.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Widescreen16x9, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Widescreen16x9.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Widescreen16x10, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Widescreen16x10.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Widescreen16x10, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Widescreen16x10.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Widescreen16x10, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Widescreen16x10.High,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.A4, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.A4Paper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.A4, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.A4Paper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.A4, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.A4Paper.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.A3, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.A3Paper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.A3, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.A3Paper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.A3, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.A3Paper.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.LetterPaper, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.LetterPaper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.LetterPaper, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.LetterPaper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.LetterPaper, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.LetterPaper.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.LedgerPaper, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.LedgerPaper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.LedgerPaper, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.LedgerPaper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.LedgerPaper, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.LedgerPaper.High,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.B4, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.B4Paper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.B4, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.B4Paper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.B4, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.B4Paper.High,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.B5, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.B5Paper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.B5, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.B5Paper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.B5, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.B5Paper.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Envelope10, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Envelope10Paper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Envelope10, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Envelope10Paper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Envelope10, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Envelope10Paper.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Monarch, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.EnvelopeMonarchPaper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Monarch, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.EnvelopeMonarchPaper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Monarch, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.EnvelopeMonarchPaper.High,
                    FileFormat.PNG)
                },
                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Executive, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.ExecutivePaper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Executive, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.ExecutivePaper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Executive, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.ExecutivePaper.High,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Legal, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.LegalPaper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Legal, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.LegalPaper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Legal, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.LegalPaper.High,
                    FileFormat.PNG)
                },
                    { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Tabloid, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.TabloidPaper.Low,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Tabloid, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.TabloidPaper.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Tabloid, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.TabloidPaper.High,
                    FileFormat.PNG)
                },
                
                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Hexagon, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Low,
                    FileFormat.JPG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Hexagon, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Hexagon, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.High,
                    FileFormat.PNG)
                },
                                { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Rectangle, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Low,
                    FileFormat.JPG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Rectangle, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Rectangle, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.High,
                    FileFormat.PNG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Circle, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Low,
                    FileFormat.JPG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Circle, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.Circle, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.High,
                    FileFormat.PNG)
                },

                   { new ImageResolution
                        (
                            aspectRatio: AspectRatio.None, 
                            quality: Quality.Low
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Low,
                    FileFormat.JPG)
                },
                                 { new ImageResolution
                        (
                            aspectRatio: AspectRatio.None, 
                            quality: Quality.Medium
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.Medium,
                    FileFormat.PNG)
                },
                  { new ImageResolution
                        (
                            aspectRatio: AspectRatio.None, 
                            quality: Quality.High
                        ),
                  new Resolution(
                    ResolutionConstants.Standard.High,
                    FileFormat.PNG)
                },

            };
    }
}
