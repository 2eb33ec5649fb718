/*
 * Reads slide metadata from a PowerPoint file, or from an XML cache of it, into a list of slide
 * records. Parse opens the package read-only, takes quality, slide size, orientation and aspect
 * ratio once for the whole deck, then walks the slide id list in order. For each slide it builds a
 * record with the title, body text, split speaker notes, an MD5 checksum of the slide part and,
 * for admin-meta decks, a per-slide link tag. Serialize and Deserialize write and reload that
 * list, and Deserialize restores the shared resolution values from the first cached slide.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

using NLog;

using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Common.Extension;
using BRINENOR.EngineComponents.Configurations;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.OpenXML.Extensions;
using BRINENOR.EngineComponents.OpenXML.Factory;

using Text = DocumentFormat.OpenXml.Drawing.Text;
using Shape = DocumentFormat.OpenXml.Presentation.Shape;
using Tag = DocumentFormat.OpenXml.Presentation.Tag;

#endregion /Using Directives

namespace BRINENOR.EngineComponents.OpenXML.PowerPoint {
    internal class PresentationParser : IParser<BaseData> {
        #region Fields

        /// <summary>
        /// One logger for all instances; Parse and GenerateChecksum log caught exceptions through
        /// it instead of rethrowing.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing list for MetaData and Get; Parse and Deserialize each clear it before refilling,
        /// so it never mixes two loads.
        /// </summary>
        private List<BaseData> slideList;

        private string source;
        private string sourceId;
        private bool isAdminMetaSource;
        /// <summary>
        /// Filled once per Parse or Deserialize and copied into every slide record, so all slides
        /// of one deck share the same size, orientation, aspect ratio and quality.
        /// </summary>
        private ResolutionData resolutionData;

        #endregion /Fields

        #region Constructors

        /// <summary>
        /// The presentation argument is the file path that Parse opens and Deserialize compares
        /// against the cache; parentId is stamped on each record as its Identifier.
        /// </summary>
        public PresentationParser(string presentation, string parentId) {
            Source = presentation;
            SourceId = parentId;

            slideList = new List<BaseData>();
            ResolutionData = new ResolutionData();
        }

        #endregion /Constructors

        #region Properties

        public string Source { get { return source; } private set { source = value; } }
        public string SourceId { get { return sourceId; } private set { sourceId = value; } }
        public bool IsAdminMetaSource { get { return isAdminMetaSource; } private set { isAdminMetaSource = value; } }
        public List<BaseData> MetaData { get { return slideList; } }
        public ResolutionData ResolutionData { get { return resolutionData; } private set { resolutionData = value; } }

        #endregion /Properties

        #region Methods

        #region Obtain Items

        /// <summary>
        /// Looks up by the slide id from the package, not by the 1-based Index, and yields the
        /// default when no slide matches.
        /// </summary>
        public BaseData Get(Int32 key) {
            return slideList.FirstOrDefault(slide => slide.Id == key);
        }

        #endregion /Obtain Items

        #region Serialization

        /// <summary>
        /// Nothing is written for an empty list or path; every entry is cast to SlideData, which is
        /// the only type Parse and Deserialize put in the list.
        /// </summary>
        public void Serialize(String filePath) {
            if (!String.IsNullOrEmpty(filePath) && slideList.Count > 0) {
                ObjectXMLSerializer<List<SlideData>>.Save(slideList.Cast<SlideData>().ToList(), filePath);
            }
        }
        
        /// <summary>
        /// Returns false, leaving the list untouched, when the path is empty, the cache file is
        /// missing, or Source.IsNewerThan reports the presentation as newer than the cache; the
        /// caller is then expected to Parse.
        /// </summary>
        public bool Deserialize(String filePath) {
            if (String.IsNullOrEmpty(filePath)) return false;
            else if (!File.Exists(filePath) ||Source.IsNewerThan(filePath)) return false;
            else {
                slideList.Clear();
                slideList.AddRange(ObjectXMLSerializer<List<SlideData>>.Load(filePath));

                // An empty cache counts as a miss even after the list was cleared, so callers
                // should Parse again on false.
                if (slideList.Count == 0) return false;
                else {
                    // Deck-wide values are read from the first slide only, since Parse writes the
                    // same values into every record.
                    IsAdminMetaSource = slideList[0].IsAdminMetaSource;

                    ResolutionData.AspectRatio = slideList[0].AspectRatio;
                    ResolutionData.Orientation = slideList[0].Orientation;
                    ResolutionData.Quality = slideList[0].Quality;
                    ResolutionData.Size = new System.Drawing.Size(slideList[0].Width, slideList[0].Height);

                    return true;
                }                
            }
        }

        #endregion /Serialization

        #region Parse Structure

        /// <summary>
        /// Any exception is logged and swallowed, so on a failed open the list may be empty or hold
        /// only the slides read before the failure.
        /// </summary>
        public void Parse() {
            slideList.Clear();

            // Runs in slide-list order and becomes each record's Index, so the third listed slide
            // gets Index 3 whatever its package id is.
            Int32 currentSlide = 1;
            try {
                using (PresentationDocument openXmlPresentation = PresentationDocument.Open(Source, false)) {
                    if (null == openXmlPresentation) return;

                    // Quality comes from the custom file properties before the presentation part
                    // is checked.
                    ResolutionData.Quality = openXmlPresentation.CustomFilePropertiesPart.GetQuality();

                    PresentationPart presentationPart = openXmlPresentation.PresentationPart;
                    if (null == presentationPart || null == presentationPart.Presentation) return;
                    // Must be set before the loop, because each record copies it and it decides
                    // whether ParseMetaTag runs.
                    IsAdminMetaSource = IsAdminMetaPresentation(presentationPart);

                    Presentation presentation = presentationPart.Presentation;
                    // Sets size, orientation and aspect ratio before any record is built, since
                    // every record copies them.
                    DetectSlideProperties(presentation.SlideSize);

                    if (null == presentation.SlideIdList) return;

                    foreach (SlideId slideId in presentation.SlideIdList) {
                        // A slide without an id or relationship ends the whole walk, not just this
                        // slide; records already added stay in the list.
                        if (!slideId.Id.HasValue || string.IsNullOrEmpty(slideId.RelationshipId)) return;

                        SlidePart slidePart = (SlidePart)presentationPart.GetPartById(slideId.RelationshipId);
                        if (null == slidePart) return;

                        String description = ParseDescription(slidePart);
                        // The trimmed notes text is split on "; " into a plain description and
                        // meta tags.
                        var notesContent = description.SplitNotesTags("; ");

                        BaseData baseData = new SlideData() {
                            Identifier = SourceId,
                            Source = Source,
                            IsAdminMetaSource = IsAdminMetaSource,

                            Id = (Int32)slideId.Id.Value,
                            Index = currentSlide,

                            Title = ParseTitle(slidePart),
                            RawDescription = description,

                            DescriptionOnly = notesContent.Description,
                            MetaTags = notesContent.Tag,

                            Content = ParseContent(slidePart),
                            Checksum = GenerateChecksum(slidePart),
                            LinkMetaTag = IsAdminMetaSource ? ParseMetaTag(slidePart) : null,

                            AspectRatio = ResolutionData.AspectRatio,
                            Orientation = ResolutionData.Orientation,
                            Quality = ResolutionData.Quality,
                            Width = ResolutionData.Size.Width,
                            Height = ResolutionData.Size.Height
                        };

                        slideList.Add(baseData);

                        currentSlide++;
                    }
                }
            } catch (Exception e) {
                logger.LogExceptionTrace(e);
            }
        }
        
        private void DetectSlideProperties(SlideSize slideSize) {
            // When the slide size is absent, ResolutionData keeps its previous or default values.
            if (null == slideSize) return;

            if (slideSize.Cx.HasValue && slideSize.Cy.HasValue) {
                // Cx and Cy are EMU values converted to pixels by the extension helper.
                ResolutionData.Size = new System.Drawing.Size(PropertiesExtensions.EmuUnitsToPixels(slideSize.Cx.Value), PropertiesExtensions.EmuUnitsToPixels(slideSize.Cy.Value));
                // A square slide counts as landscape because the comparison is Cx >= Cy.
                ResolutionData.Orientation = slideSize.Cx >= slideSize.Cy ? Orientation.Landscape : Orientation.Portrait;
            }

            // Only named size types set an aspect ratio; any other type maps to Unknown, and a
            // missing type leaves the old value.
            if (null != slideSize.Type && slideSize.Type.HasValue) {
                switch (slideSize.Type.Value) {
                case SlideSizeValues.A3:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_ISO;
                    break;
                case SlideSizeValues.A4:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_DIN;
                    break;
                case SlideSizeValues.B4ISO:
                case SlideSizeValues.B4JIS:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_JIS_257mm_364mm;
                    break;
                case SlideSizeValues.B5ISO:
                case SlideSizeValues.B5JIS:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_B5;
                    break;
                case SlideSizeValues.Ledger:
                    ResolutionData.AspectRatio = AspectRatio.Aspect_15_1;
                    break;
                case SlideSizeValues.Letter:
                    ResolutionData.AspectRatio = AspectRatio.Aspect_8Point5_11;
                    break;
                case SlideSizeValues.Screen16x10:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_16_10;
                    break;
                case SlideSizeValues.Screen16x9:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_16_9;
                    break;
                case SlideSizeValues.Screen4x3:
                    ResolutionData.AspectRatio = AspectRatio.AsepctRatio_4_3;
                    break;
                case SlideSizeValues.Banner:
                    ResolutionData.AspectRatio = AspectRatio.Aspect_10_1;
                    break;
                case SlideSizeValues.Film35mm:
                    ResolutionData.AspectRatio = AspectRatio.Aspect_1_1;
                    break;
                case SlideSizeValues.Overhead:
                    ResolutionData.AspectRatio = AspectRatio.AspectRatio_SO_216mm_279mm;
                    break;
                default:
                    ResolutionData.AspectRatio = AspectRatio.Unknown;
                    break;
                }
            }
        }

        /// <summary>
        /// Rewinds the stream to position 0 first, so the copy always starts at the beginning
        /// regardless of earlier reads.
        /// </summary>
        private byte[] ReadFully(Stream input) {
            using (MemoryStream ms = new MemoryStream()) {
                input.Position = 0;
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Hashes the raw XML bytes of the slide part, so any change to the slide markup changes
        /// the checksum even when the visible text does not.
        /// </summary>
        private String GenerateChecksum(SlidePart slidePart) {
            String result = string.Empty;
            if (null == slidePart) return result;

            using (Stream stream = slidePart.GetStream(FileMode.Open, FileAccess.Read)) {
                try {
                    byte[] streamData = ReadFully(stream);

                    using (MD5 md5 = new MD5CryptoServiceProvider()) {
                        byte[] contentHash = md5.ComputeHash(streamData);

                        // BitConverter writes each hash byte as two hex digits joined by hyphens,
                        // e.g. bytes 0x0A, 0x1B give "0A-1B", 47 characters for the 16-byte MD5.
                        return BitConverter.ToString(contentHash);
                    }
                } catch (Exception exception) {
                    // On a read or hash error the empty string is returned after logging.
                    logger.LogExceptionTrace(exception);
                }
                stream.Close();
            }

            return result;
        }

        private String ParseDescription(SlidePart slidePart) {
            String result = string.Empty;

            if (null != slidePart && null != slidePart.NotesSlidePart && null != slidePart.NotesSlidePart.NotesSlide) {
                // Takes every drawing paragraph in the notes slide, in document order, including
                // nested ones.
                var queryType = slidePart.NotesSlidePart.NotesSlide.Descendants<Paragraph>();
                if (queryType.Any()) {
                    int count = 0;
                    foreach (var item in queryType) {
                        count++;
                        // The last paragraph and any whitespace-only paragraph are skipped; with
                        // paragraphs "A", "B", "C" only the text of "A" and "B" is gathered.
                        if (count == queryType.Count() || String.IsNullOrWhiteSpace(item.InnerText)) {
                            continue;
                        }

                        result += ParseDescription_GetInnerText(item);
                    }
                }
            }

            // Whitespace-only output becomes the empty string, never null, so SplitNotesTags
            // always gets a string.
            return String.IsNullOrWhiteSpace(result) ? String.Empty : result.Trim();
        }

        /// <summary>
        /// Recurses from a paragraph into its runs; breaks and end-of-paragraph properties add line
        /// breaks.
        /// </summary>
        private String ParseDescription_GetInnerText(OpenXmlElement item) {
            String result = String.Empty;
            if (null == item) { return result; }

            foreach (var item2 in item) {
                if(item2.GetType() == typeof(Run)) {
                    String value = ParseDescription_GetInnerText(item2);
                    if(!String.IsNullOrEmpty(value)) {
                        result += value;
                    }
                }
                if(item2.GetType() == typeof(Break) || item2.GetType() == typeof(EndParagraphRunProperties)) {
                    result += Environment.NewLine;
                }

                if(item2.GetType() == typeof(Text)) {
                    if (String.IsNullOrEmpty(item2.InnerText)) {
                        result += " ";
                    } else {
                        // Appends the inner text of the element being walked, which for a run is
                        // the run's full text rather than the child alone.
                        result += item.InnerText;
                    }
                }
            }

            return result;
        }

        private String ParseContent(SlidePart slidePart) {
            return ParseSlide(slidePart, false);
        }

        private String ParseTitle(SlidePart slidePart) {
            return ParseSlide(slidePart, true);
        }

        /// <summary>
        /// Title and content come from the same walk, split only by IsTitleShape, so each text
        /// shape lands in exactly one of the two.
        /// </summary>
        private String ParseSlide(SlidePart slidePart, Boolean parseTitleOnly) {
            String result = String.Empty;
            if (null != slidePart && null != slidePart.Slide) {
                var queryType = slidePart.Slide.Descendants<Shape>().Where(item => (parseTitleOnly) ? IsTitleShape(item) : !IsTitleShape(item));

                foreach (var item in queryType) {
                    if (null == item.TextBody) continue;

                    foreach (var item2 in item.TextBody.Descendants<Text>()) {
                        if (null == item2.Text) continue;
                        else if (String.IsNullOrEmpty(item2.Text.Trim())) continue;

                        // Each text piece is trimmed and followed by one space, e.g. " Hello " and
                        // "World" give "Hello World " before the final trim.
                        result += item2.Text.Trim() + " ";
                    }
                }
            }

            // Returns null, not the empty string, when no shape yields text, so untitled slides
            // carry a null Title.
            return String.IsNullOrEmpty(result.Trim()) ? null : result.Trim();
        }

        private String ParseMetaTag(SlidePart slidePart) {
            if (null == slidePart) return null;

            // Returns the value of the first tag named MetaTag, compared case-insensitively, from
            // the first tags part that has one; null when none is found.
            foreach (UserDefinedTagsPart tag in slidePart.UserDefinedTagsParts) {
                Tag data = tag.TagList.Descendants<Tag>().FirstOrDefault(p => "MetaTag".Equals(p.Name.Value, StringComparison.OrdinalIgnoreCase));
                if (null != data) {
                    return data.Val.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// A deck counts as admin-meta when its presentation-level tag list holds a tag named
        /// AdminMetaPresentation, whatever its value.
        /// </summary>
        private Boolean IsAdminMetaPresentation(PresentationPart presentationPart) {
            if (null == presentationPart.UserDefinedTagsPart || null == presentationPart.UserDefinedTagsPart.TagList
                || presentationPart.UserDefinedTagsPart.TagList.Count() == 0) return false;

            Tag adminMeta = presentationPart.UserDefinedTagsPart.TagList.Descendants<Tag>()
                    .FirstOrDefault(p => "AdminMetaPresentation".Equals(p.Name.Value, StringComparison.OrdinalIgnoreCase));

            return adminMeta != null;
        }

        /// <summary>
        /// Only Title and CenteredTitle placeholders count as titles; shapes without a typed
        /// placeholder, including Body, go to content.
        /// </summary>
        private Boolean IsTitleShape(Shape shape) {
            PlaceholderShape placeHolder = shape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.GetFirstChild<PlaceholderShape>();
            if (null != placeHolder && null != placeHolder.Type && placeHolder.Type.HasValue) {
                switch (placeHolder.Type.Value) {
                case PlaceholderValues.Title:
                    return true;
                case PlaceholderValues.CenteredTitle:
                    return true;
                case PlaceholderValues.Body:
                default:
                    return false;
                }
            }
            return false;
        }

        #endregion /Parse Structure

        #endregion /Methods
    }
}
