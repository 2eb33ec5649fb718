/*
 * Extension methods that build ItemControl tiles from slide, image and document records and turn
 * those tiles back into favorite records. They also convert favorites back into data records and
 * manage the tiles held in a panel's control collection: selection, scaling, load checks, typed
 * lookups and reordering. Each Create method first runs ParseRawDescription on its record, so a
 * record with only a raw description gets its description and tags split out before they are
 * copied into the control. The Add methods wrap the Create methods and append the result to a
 * ControlCollection. The sort methods build an ordered list and hand it to ApplySort, and any
 * exception is logged rather than thrown.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Common.Extension;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Properties;
using BRINENOR.EngineComponents.ObjectShopper.Tags.Managers;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NLog;
using System.Collections.Generic;
using Orientation = BRINENOR.EngineComponents.Configurations.Enums.Orientation;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions
{
    public static class ControlExtension
    {
        /// <summary>
        /// Used only by the three sort methods, which log any exception here instead of letting it
        /// reach the caller.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region ItemControl

        /// <summary>
        /// Builds the tile through CreateSlideItem, appends it to the collection and returns the
        /// same instance so the caller can keep configuring it.
        /// </summary>
        public static ItemControl AddSlideItem(this Control.ControlCollection collection, SlideData slideData, RepositoryItem repository, int rank = 0)
        {
            var slideItem = CreateSlideItem(slideData, repository, rank);
            collection.Add(slideItem);
            return slideItem;
        }

        /// <summary>
        /// Produces a tile for a slide. The tile's Name joins Identifier and Id with an underscore:
        /// Identifier "deck" and Id 7 give "deck_7". CreateSlideFavorite later takes the text
        /// before the first underscore as the identifier and parses Id back from AditionalMapName.
        /// </summary>
        public static ItemControl CreateSlideItem(this SlideData slideData, RepositoryItem repository, int rank = 0)
        {
            // This mutates slideData in place, so the DescriptionOnly and MetaTags copied below
            // already hold the split values when they were blank before.
            ParseRawDescription(slideData);

            // The scale comes from the shared Settings instance at creation time. The image starts
            // as the loading icon when slide previews are shown, otherwise as the static ic_ps
            // icon. RepositoryFilePath is taken from the data first and may be replaced just
            // below.
            var itemControl = new ItemControl
            {
                ShopperType = ShopperType.Slides,
                Name = string.Format("{0}_{1}", slideData.Identifier, slideData.Id),
                Index = slideData.Index,
                Title = slideData.Title.RemoveSymbols(),
                DescriptionOnly = slideData.DescriptionOnly,
                DescriptionRaw = slideData.RawDescription,
                MetaTags = slideData.MetaTags,
                Checksum = slideData.Checksum,
                SourceFile = slideData.Source,
                AditionalMapName = slideData.Id.ToString(),
                AspectRatio = slideData.AspectRatio,
                Orientation = slideData.Orientation,
                Quality = slideData.Quality,
                CustomSize = new Size(slideData.Width, slideData.Height),
                ScaleValue = Configurations.Models.Settings.Instance.ScaleValue,
                Image = ShopperType.Slides.IsPreviewShowing() ? Resources.ic_loading : Resources.ic_ps,
                Rank = rank,
                Repository = repository,
                RepositoryFilePath = slideData.RepositoryFilePath
            };

            // With no repository, the record's own RepositoryFilePath is kept unchanged.
            if (repository != null)
            {
                // If Source contains the repository path, every occurrence of that path is
                // replaced with the repository name in a case-sensitive match: "D:\Repo\a\b.pptx"
                // with Path "D:\Repo" and Name "Lib" gives "Lib\a\b.pptx". Otherwise only the file
                // name is kept, so "E:\x\b.pptx" gives "Lib\b.pptx".
                itemControl.RepositoryFilePath = slideData.Source.Contains(repository.Path) ? slideData.Source.Replace(repository.Path, repository.Name) : string.Format("{0}{1}{2}", repository.Name, Path.DirectorySeparatorChar, Path.GetFileName(slideData.Source));
            }

            return itemControl;
        }

        /// <summary>
        /// Reverses CreateSlideItem. Id is parsed from AditionalMapName with Convert.ToInt32, so a
        /// non-numeric value throws FormatException and a null value gives 0. When
        /// RepositoryFilePath is empty, the source path is stored in its place.
        /// </summary>
        public static SlideFavorite CreateSlideFavorite(this ItemControl itemControl)
        {
            var slideFavorite = new SlideFavorite
            {
                AspectRatio = itemControl.AspectRatio,
                Checksum = itemControl.Checksum,
                RawDescription = itemControl.DescriptionRaw,
                DescriptionOnly = itemControl.DescriptionOnly,
                MetaTags = itemControl.MetaTags,
                Title = itemControl.Title.RemoveSymbols(),
                Height = itemControl.CustomSize.Height,
                Width = itemControl.CustomSize.Width,
                Id = Convert.ToInt32(itemControl.AditionalMapName),
                Index = itemControl.Index,
                Orientation = itemControl.Orientation,
                Source = itemControl.SourceFile,
                Identifier = itemControl.Name.Split('_')[0],
                Quality = itemControl.Quality,
                Repository = itemControl.Repository,
                RepositoryFilePath = (string.IsNullOrEmpty(itemControl.RepositoryFilePath) ? itemControl.SourceFile : itemControl.RepositoryFilePath)
            };

            return slideFavorite;
        }

        /// <summary>
        /// Copies every favorite field, Content included, into a new SlideData. The raw description
        /// is then parsed only when description and tags are both still blank.
        /// </summary>
        public static SlideData ConvertToData(this SlideFavorite favorite)
        {
            var slide = new SlideData
            {
                Identifier = favorite.Identifier,
                Id = favorite.Id,
                Title = favorite.Title.RemoveSymbols(),
                RawDescription = favorite.RawDescription,
                DescriptionOnly = favorite.DescriptionOnly,
                MetaTags = favorite.MetaTags,
                Source = favorite.Source,
                RepositoryFilePath = favorite.RepositoryFilePath,
                AspectRatio = favorite.AspectRatio,
                Orientation = favorite.Orientation,
                Quality = favorite.Quality,
                Width = favorite.Width,
                Height = favorite.Height,
                Index = favorite.Index,
                Checksum = favorite.Checksum,
                Content = favorite.Content,
                Repository = favorite.Repository
            };

            ParseRawDescription(slide);

            return slide;
        }

        /// <summary>
        /// DescriptionOnly and MetaTags are not copied from the favorite, so ParseRawDescription
        /// fills them from RawDescription when they are still blank.
        /// </summary>
        public static DocumentData ConvertToData(this DocumentFavorite favorite)
        {
            var document = new DocumentData()
            {
                Identifier = favorite.Identifier,
                Id = favorite.Id,
                Title = favorite.Title.RemoveSymbols(),
                RawDescription = favorite.RawDescription,
                Source = favorite.Source,
                RepositoryFilePath = favorite.RepositoryFilePath,
                AspectRatio = favorite.AspectRatio,
                Orientation = favorite.Orientation,
                Quality = favorite.Quality,
                Width = favorite.Width,
                Height = favorite.Height,
                LastModifiedDate = favorite.LastModifiedDate
            };

            ParseRawDescription(document);

            return document;
        }

        /// <summary>
        /// Same pattern as AddSlideItem: create through CreateImageItem, append, and return the
        /// tile.
        /// </summary>
        public static ItemControl AddImageItem(this Control.ControlCollection collection, ImageFavorite imageData, RepositoryItem repository, int rank = 0)
        {
            // Builds the tile first, so ParseRawDescription has already run on imageData by the
            // time it is added.
            var imageItem = CreateImageItem(imageData, repository, rank);
            collection.Add(imageItem);
            return imageItem;
        }

        /// <summary>
        /// Image tiles use the Identifier for both Name and FileId and fix AspectRatio and
        /// Orientation to their Source values. No size or quality is set, unlike the slide and
        /// document tiles.
        /// </summary>
        public static ItemControl CreateImageItem(this ImageFavorite imageData, RepositoryItem repository, int rank = 0)
        {
            ParseRawDescription(imageData);

            var itemControl = new ItemControl
            {
                ShopperType = ShopperType.Pics,
                Name = imageData.Identifier,
                Title = GetImageTitle(imageData),
                DescriptionRaw = imageData.RawDescription,
                DescriptionOnly = imageData.DescriptionOnly,
                MetaTags = imageData.MetaTags,
                SourceFile = imageData.Source,
                AspectRatio = AspectRatio.Source,
                Orientation = Orientation.Source,
                ScaleValue = Configurations.Models.Settings.Instance.ScaleValue,
                FolderId = imageData.FolderId,
                Filename = imageData.Filename,
                FileId = imageData.Identifier,
                Rank = rank,
                Repository = repository,
                RepositoryFilePath = imageData.RepositoryFilePath
            };

            // When previews are shown, no image is assigned here, so the tile keeps whatever image
            // ItemControl starts with.
            if (!ShopperType.Pics.IsPreviewShowing())
            {
                itemControl.Image = Resources.ic_ps;
            }

            // API-backed repositories keep the record's RepositoryFilePath, while file
            // repositories get the same prefix-to-name rewrite used for slides.
            if (repository != null && !repository.IsApi)
            {
                itemControl.RepositoryFilePath = imageData.Source.Contains(repository.Path) ? imageData.Source.Replace(repository.Path, repository.Name) : string.Format("{0}{1}{2}", repository.Name, Path.DirectorySeparatorChar, Path.GetFileName(imageData.Source));
            }

            return itemControl;
        }

        /// <summary>
        /// Picks the first non-empty value in this order: Title, then Filename without extension,
        /// then Source without extension. For example, an empty Title with Filename "photo.jpg"
        /// gives "photo". A null Filename makes GetFileNameWithoutExtension return null, which
        /// leads to the Source branch. The result is passed through RemoveSymbols.
        /// </summary>
        private static string GetImageTitle(ImageFavorite imageData)
        {
            string imageTitle = string.Empty;

            if (string.IsNullOrEmpty(imageData.Title))
            {
                if (string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(imageData.Filename)))
                {
                    imageTitle = Path.GetFileNameWithoutExtension(imageData.Source);
                }
                else
                {
                    imageTitle = Path.GetFileNameWithoutExtension(imageData.Filename);
                }
            }
            else
            {
                imageTitle = imageData.Title;
            }

            return imageTitle.RemoveSymbols();
        }

        /// <summary>
        /// Reverses CreateImageItem. The identifier comes from the tile's Identifier property
        /// rather than its Name, and the repository is stored as a key (RepositoKey) rather than
        /// the RepositoryItem object. An empty RepositoryFilePath falls back to the source path.
        /// </summary>
        public static ImageFavorite CreateImageFavorite(this ItemControl itemControl)
        {
            var imageFavorite = new ImageFavorite
            {
                Identifier = itemControl.Identifier,
                RepositoryKey = itemControl.RepositoKey,
                Title = itemControl.Title.RemoveSymbols(),
                RawDescription = itemControl.DescriptionRaw,
                DescriptionOnly = itemControl.DescriptionOnly,
                MetaTags = itemControl.MetaTags,
                Source = itemControl.SourceFile,
                RepositoryFilePath = (string.IsNullOrEmpty(itemControl.RepositoryFilePath) ? itemControl.SourceFile : itemControl.RepositoryFilePath),
                Filename = itemControl.Filename,
                FolderId = itemControl.FolderId
            };

            return imageFavorite;
        }

        /// <summary>
        /// The repository defaults to null, which leaves the document's own RepositoryFilePath
        /// unchanged.
        /// </summary>
        public static ItemControl AddDocumentItem(this Control.ControlCollection collection, DocumentData documentData, RepositoryItem repository = null, int rank = 0)
        {
            var documentItem = CreateDocumentImage(documentData, repository, rank);
            collection.Add(documentItem);
            return documentItem;
        }

        /// <summary>
        /// Mirrors CreateSlideItem for documents, except that the Name is just the Identifier and
        /// LastModifiedDate is carried over. CreateDocumentFavorite reads the identifier straight
        /// back from Name.
        /// </summary>
        public static ItemControl CreateDocumentImage(this DocumentData documentData, RepositoryItem repository, int rank = 0)
        {
            ParseRawDescription(documentData);

            var itemControl = new ItemControl
            {
                ShopperType = ShopperType.Documents,
                Name = documentData.Identifier,
                Title = documentData.Title.RemoveSymbols(),
                DescriptionRaw = documentData.RawDescription,
                DescriptionOnly = documentData.DescriptionOnly,
                MetaTags = documentData.MetaTags,
                LastModifiedDate = documentData.LastModifiedDate,
                SourceFile = documentData.Source,
                AspectRatio = documentData.AspectRatio,
                Orientation = documentData.Orientation,
                Quality = documentData.Quality,
                CustomSize = new Size(documentData.Width, documentData.Height),
                ScaleValue = Configurations.Models.Settings.Instance.ScaleValue,
                Image = ShopperType.Documents.IsPreviewShowing() ? Resources.ic_loading : Resources.ic_ps,
                Rank = rank,
                Repository = repository,
                RepositoryFilePath = documentData.RepositoryFilePath
            };

            // Same path rewrite as for slides, for example "D:\Repo\x.pdf" becomes "Lib\x.pdf"
            // when the repository Path is "D:\Repo" and its Name is "Lib".
            if (repository != null)
            {
                itemControl.RepositoryFilePath = documentData.Source.Contains(repository.Path) ? documentData.Source.Replace(repository.Path, repository.Name) : string.Format("{0}{1}{2}", repository.Name, Path.DirectorySeparatorChar, Path.GetFileName(documentData.Source));
            }

            return itemControl;
        }

        /// <summary>
        /// Reverses CreateDocumentImage, taking the identifier from Name and width and height from
        /// CustomSize. An empty RepositoryFilePath falls back to SourceFile.
        /// </summary>
        public static DocumentFavorite CreateDocumentFavorite(this ItemControl itemControl)
        {
            var documentFavorite = new DocumentFavorite
            {
                AspectRatio = itemControl.AspectRatio,
                Title = itemControl.Title.RemoveSymbols(),
                RawDescription = itemControl.DescriptionRaw,
                DescriptionOnly = itemControl.DescriptionOnly,
                MetaTags = itemControl.MetaTags,
                Source = itemControl.SourceFile,
                Identifier = itemControl.Name,
                Height = itemControl.CustomSize.Height,
                Width = itemControl.CustomSize.Width,
                LastModifiedDate = itemControl.LastModifiedDate,
                Orientation = itemControl.Orientation,
                Quality = itemControl.Quality,
                RepositoryFilePath = (string.IsNullOrEmpty(itemControl.RepositoryFilePath) ? itemControl.SourceFile : itemControl.RepositoryFilePath)
            };

            return documentFavorite;
        }

        #endregion ItemControl

        /// <summary>
        /// Sets Selected on every ItemControl child to the given value, so calling it with no
        /// argument clears the selection. Other child types are skipped and not counted. The return
        /// value is the number of tiles touched.
        /// </summary>
        public static int SelectAll(this Control control, bool selected = false)
        {
            int count = 0;

            // Focus is taken before the change, and Invalidate afterwards asks the container to
            // repaint with the new selection state.
            control.Focus();

            foreach (Control item in control.Controls)
            {
                if (item is ItemControl)
                {
                    count++;
                    (item as ItemControl).Selected = selected;
                }
            }

            control.Invalidate();

            return count;
        }

        /// <summary>
        /// Pushes the new scale to each ItemControl child and skips other controls; unlike
        /// SelectAll, it does not invalidate the container.
        /// </summary>
        public static void ResizeAll(this Control control, int scaleValue)
        {
            foreach (Control item in control.Controls)
            {
                if (item is ItemControl)
                {
                    (item as ItemControl).ScaleValue = scaleValue;
                }
            }
        }

        /// <summary>
        /// Returns true only when the container has children, none of them is a Label, and every
        /// tile reports HasImage.
        /// </summary>
        public static bool AreAllImagesLoaded(this Control control)
        {
            // An empty container or the presence of any Label counts as "not loaded", so the
            // method returns false before inspecting tiles.
            if (control.Controls.Count == 0 || control.Controls.OfType<Label>().Count() != 0) return false;

            // Cast expects every remaining child to be an ItemControl and throws
            // InvalidCastException if another type is present.
            var itemControl = control.Controls.Cast<ItemControl>().FirstOrDefault(item => !item.HasImage);
            return itemControl == null;
        }

        /// <summary>
        /// With useLabelWidth, the text wraps inside the label width minus its horizontal padding,
        /// so the height grows with the number of lines. Otherwise it is laid out from the origin
        /// with no width limit. Both sizes are truncated, so 120.8 x 15.6 becomes 120 x 15.
        /// </summary>
        public static Size MeasureText(this Label label, bool useLabelWidth = true)
        {
            System.Drawing.Graphics formGraphics;
            formGraphics = label.CreateGraphics();

            var sizeF = useLabelWidth ? formGraphics.MeasureString(label.Text, label.Font, label.Width - label.Padding.Horizontal) : formGraphics.MeasureString(label.Text, label.Font, new PointF(0, 0), StringFormat.GenericDefault);

            return new Size((int)sizeF.Width, (int)sizeF.Height);
        }

        #region Control Collection

        /// <summary>
        /// Counts only the children of type T; an empty collection gives 0.
        /// </summary>
        public static int Count<T>(this Control.ControlCollection controlCollection) where T : class
        {
            int count = 0;

            foreach (Control item in controlCollection)
            {
                if (!(item is T)) continue;
                count++;
            }

            return count;
        }

        /// <summary>
        /// Returns the first child, in collection order, that is of type T, or null if there is
        /// none.
        /// </summary>
        public static T FirstOrDefault<T>(this Control.ControlCollection controlCollection) where T : class
        {
            foreach (Control item in controlCollection)
            {
                if (!(item is T)) continue;
                return (item as T);
            }

            return null;
        }

        /// <summary>
        /// A null predicate never matches, so the result is then null even when children of type T
        /// exist.
        /// </summary>
        public static T FirstOrDefault<T>(this Control.ControlCollection controlCollection, Func<T, bool> predicate) where T : class
        {
            foreach (Control item in controlCollection)
            {
                if (!(item is T)) continue;
                if (predicate != null && predicate(item as T)) return (item as T);
            }

            return null;
        }

        /// <summary>
        /// Highest Rank goes first. OrderByDescending is stable, so tiles with equal rank keep
        /// their current relative order. A non-ItemControl child makes Cast throw inside ToList,
        /// which is logged and leaves the order untouched.
        /// </summary>
        public static void SortByRank(this Control.ControlCollection itemsCollection)
        {
            try
            {
                var orderedList = itemsCollection.Cast<ItemControl>().OrderByDescending(k => k.Rank).ToList();

                ApplySort(itemsCollection, orderedList);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Uses the default culture-sensitive string comparison on Title, and ties keep their
        /// current order.
        /// </summary>
        public static void SortByTitle(this Control.ControlCollection itemsCollection)
        {
            try
            {
                var orderedList = itemsCollection.Cast<ItemControl>().OrderBy(k => k.Title).ToList();

                ApplySort(itemsCollection, orderedList);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Ascending by Index, with the same stable handling of ties and the same logging on
        /// failure.
        /// </summary>
        public static void SortByIndex(this Control.ControlCollection itemsCollection)
        {
            try
            {
                var orderedList = itemsCollection.Cast<ItemControl>().OrderBy(k => k.Index).ToList();

                ApplySort(itemsCollection, orderedList);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Moves each control to its position in the sorted list, one after another. For example,
        /// [C,A,B] sorted to [A,B,C]: setting A to 0 gives [A,C,B], setting B to 1 gives [A,B,C],
        /// and C at 2 stays put. If an exception interrupts the loop, the collection is left partly
        /// reordered.
        /// </summary>
        private static void ApplySort(this Control.ControlCollection itemsCollection, List<ItemControl> sortedList)
        {
            int i = 0;

            foreach (var itemControl in sortedList)
            {
                itemsCollection.SetChildIndex(itemControl, i);
                i++;
            }
        }

        /// <summary>
        /// Fills DescriptionOnly and MetaTags from RawDescription only when the raw text is
        /// non-blank and both targets are blank, so values already present are never overwritten.
        /// </summary>
        private static void ParseRawDescription(BaseData data)
        {
            if (string.IsNullOrWhiteSpace(data.RawDescription) || !string.IsNullOrWhiteSpace(data.DescriptionOnly) || !string.IsNullOrWhiteSpace(data.MetaTags))
            {
                return;
            }

            // SplitNotesTags receives "; " as the separator, and its Description and Tag results
            // go into the two fields below.
            var notesTags = data.RawDescription.SplitNotesTags("; ");

            data.DescriptionOnly = notesTags.Description;
            data.MetaTags = notesTags.Tag;
        }

        #endregion
    }
}
