/*
 * Wraps Word interop work as extension methods: reading a file's paper size and orientation,
 * opening or reusing documents, rendering a document's content into a PNG thumbnail, and storing
 * strings in custom document properties. Documents opened here are read-only and hidden. After
 * closing one, CheckForActiveDocument reads the application's active document and adds a blank
 * document if that read throws and no document came back from GetProtectedView. Thumbnails come
 * from the formatted range's enhanced metafile bits, redrawn onto a page-shaped bitmap with
 * margins, saved to disk, then shrunk again. Custom values longer than 254 characters are split
 * across numbered child properties, and the root property holds a marker with the child count that
 * ExtendedDocProp reads back and joins.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Constants;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using Font = System.Drawing.Font;
using PageSize = BRINENOR.EngineComponents.ObjectShopper.Models.PageSize;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.WordExtensions
{
    public static partial class DocumentExtension
    {
        /// <summary>
        /// Shared by every method here; each catch block logs through it with LogExceptionTrace.
        /// </summary>
        static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Establishes the document properties.
        /// </summary>
        /// <param name="currentApp">The current application.</param>
        /// <param name="document">The document.</param>
        [Obsolete("Make sure you do not close active document.", true)]
        public static DocumentProperties EstablishDocumentProperties(this Application currentApp, string document)
        {
            // Created up front so it is returned with its default values when opening or reading
            // the file fails.
            DocumentProperties properties = new DocumentProperties();
            try
            {
                // Opened read-only and hidden, with repair, so the file on disk is not changed and
                // the user does not see the window.
                Document doc = currentApp.Documents.Open(document, ReadOnly: true, Revert: true, Visible: false, OpenAndRepair: true);
                try
                {
                    // Maps Word's paper size onto the application's AspectRatio. Both 11x17 and
                    // tabloid map to LargerThanLetter, while ledger maps to Tabloid. Custom and
                    // any unlisted size both give Custom.
                    switch (doc.PageSetup.PaperSize)
                    {
                        case WdPaperSize.wdPaper11x17:
                            properties.DocumentAspectRatio = AspectRatio.LargerThanLetter;
                            break;
                        case WdPaperSize.wdPaperEnvelope10:
                            properties.DocumentAspectRatio = AspectRatio.QldMediumEnvelope;
                            break;
                        case WdPaperSize.wdPaperEnvelopeMonarch:
                            properties.DocumentAspectRatio = AspectRatio.MonarchEnvelope;
                            break;
                        case WdPaperSize.wdPaperLegal:
                            properties.DocumentAspectRatio = AspectRatio.Legal;
                            break;
                        case WdPaperSize.wdPaperLedger:
                            properties.DocumentAspectRatio = AspectRatio.Tabloid;
                            break;
                        case WdPaperSize.wdPaperLetter:
                            properties.DocumentAspectRatio = AspectRatio.Letter;
                            break;
                        case WdPaperSize.wdPaperTabloid:
                            properties.DocumentAspectRatio = AspectRatio.LargerThanLetter;
                            break;
                        case WdPaperSize.wdPaperB4:
                            properties.DocumentAspectRatio = AspectRatio.B4;
                            break;
                        case WdPaperSize.wdPaperB5:
                            properties.DocumentAspectRatio = AspectRatio.B5;
                            break;
                        case WdPaperSize.wdPaperExecutive:
                            properties.DocumentAspectRatio = AspectRatio.Executive;
                            break;
                        case WdPaperSize.wdPaperA3:
                            properties.DocumentAspectRatio = AspectRatio.A3;
                            break;
                        case WdPaperSize.wdPaperA4:
                            properties.DocumentAspectRatio = AspectRatio.A4;
                            break;
                        case WdPaperSize.wdPaperCustom:
                            properties.DocumentAspectRatio = AspectRatio.Custom;
                            break;
                        default:
                            properties.DocumentAspectRatio = AspectRatio.Custom;
                            break;
                    }

                    // Any orientation other than landscape is treated as portrait.
                    switch (doc.PageSetup.Orientation)
                    {
                        case WdOrientation.wdOrientLandscape:
                            properties.DocumentOrientation = Orientation.Landscape;
                            break;
                        case WdOrientation.wdOrientPortrait:
                            properties.DocumentOrientation = Orientation.Portrait;
                            break;
                        default:
                            properties.DocumentOrientation = Orientation.Portrait;
                            break;
                    }
                }
                catch (Exception e)
                {
                    logger.LogExceptionTrace(e);
                }
                finally
                {
                    // Marking the document saved and closing with wdDoNotSaveChanges keeps Word
                    // from prompting. CheckForActiveDocument then makes sure the application still
                    // has an active document after this hidden one is gone.
                    doc.Saved = true;
                    doc.Close(WdSaveOptions.wdDoNotSaveChanges);
                    currentApp.CheckForActiveDocument();
                }
            }
            catch (Exception e)
            {
                // Reached when Open itself fails; doc is never assigned, so nothing is closed and
                // the properties keep their defaults.
                logger.LogExceptionTrace(e);
            }
            return properties;
        }

        /// <summary>
        /// Probes Word for an active document and adds a new blank document when the probe throws
        /// and no protected-view document was found.
        /// </summary>
        public static void CheckForActiveDocument(this Application currentApp)
        {
            Document protectedViewDocument = null;
            // Reading ActiveDocument is the probe itself: Word interop throws when no document is
            // active, which sends control to the catch below.
            try
            {
                // Only on Office 2010 is GetProtectedView consulted. On other versions
                // protectedViewDocument stays null, so a failed probe always adds a document.
                if (Settings.Instance.OfficeVersion == OfficeVersion.Office2010)
                {
                    protectedViewDocument = GetProtectedView(currentApp);
                }

                // ReSharper disable once UnusedVariable
                Document test = currentApp.ActiveDocument;
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
                if (protectedViewDocument == null)
                {
                    // The added document gives Word an active document again for later calls that
                    // read ActiveDocument.
                    currentApp.Documents.Add();
                }
            }
        }

        /// <summary>
        /// Closes without saving or prompting. Unlike the closes in the other methods, it does not
        /// call CheckForActiveDocument afterwards.
        /// </summary>
        public static void CloseDocument(this Application app, Document comDocument)
        {
            comDocument.Saved = true;
            comDocument.Close(WdSaveOptions.wdDoNotSaveChanges);
        }
        /// <summary>
        /// Opens the document.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="newDocPath">The new document path.</param>
        /// <param name="newOppened">set to <c>true</c> when the document was newly opened.</param>
        public static Document OpenDocument(this Application app, string newDocPath, out bool newOppened)
        {
            // Stays false when an already open document is reused. It is set true only when this
            // call opened the file, so the caller knows the returned document is its own to close.
            newOppened = false;

            if (app.IsActiveExistingDocument( newDocPath))
            {
                // With no entries in Documents, the match came from the document
                // ActiveExistingDocument found, so that one is returned instead of ActiveDocument.
                return app.Documents.Count > 0 ? app.ActiveDocument : app.ActiveExistingDocument();
            }
            else
            {
                // WithComCleanup wraps only the Documents collection for the length of this block.
                // The opened Document is returned outside it and must be closed by the caller, for
                // example through CloseDocument.
                using (var documents = app.Documents.WithComCleanup())
                {
                    newOppened = true;
                    return documents.Resource.Open(FileName: newDocPath, ReadOnly: true, Revert: true, Visible: false, OpenAndRepair: true);
                }
            }
        }
        public static Boolean IsActiveExistingDocument(this Application app, string newDocPath)
        {
            // A null, empty or whitespace path never matches, and Word is not queried.
            if (string.IsNullOrWhiteSpace(newDocPath))
            {
                return false;
            }
            var existingDoc = ActiveExistingDocument(app);

            // Null when ActiveExistingDocument found neither a protected-view document nor any
            // open document, or when its lookup threw.
            if (existingDoc != null)
            {
                // The comparison against the active document's full path (the protected-view
                // document's when no other is open) ignores case.
                if (newDocPath.Equals((app.Documents.Count > 0 ? app.ActiveDocument : existingDoc).FullName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the document the user is working with: the GetProtectedView result where one is
        /// used, otherwise the active document.
        /// </summary>
        public static Document ActiveExistingDocument(this Application application)
        {
            Document existingDoc = null;
            try
            {
                // The protected-view lookup is skipped for Office 2011.
                if (Settings.Instance.OfficeVersion != OfficeVersion.Office2011)
                {
                    existingDoc = GetProtectedView(application);
                }
                // A protected-view result takes precedence. ActiveDocument is read only when
                // Documents has entries, because reading it with none open throws.
                if (existingDoc == null && application.Documents.Count > 0)
                {
                    return application.ActiveDocument;
                }
            }
            catch (Exception)
            {
                // Any failure is reported as "no document" and is not logged, so callers simply
                // take the open-file path.
                return null;
            }
            return existingDoc;
        }
        /// <summary>
        /// Deletes the headers and footers.
        /// </summary>
        /// <param name="headerFooter">The header footer.</param>
        public static void DeleteHeadersAndFooters(this HeaderFooter headerFooter)
        {
            try
            {
                // Only headers or footers that exist have their range contents deleted. Errors are
                // logged and swallowed, so the caller continues.
                if (headerFooter.Exists)
                {
                    headerFooter.Range.Delete();
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Creates the thumbnail.
        /// </summary>
        /// <param name="cacheItem">The cache item.</param>
        /// <param name="application">The application.</param>
        [Obsolete("Make sure you do not close active document.", true)]
        public static Image CreateThumbnail(this CacheItem cacheItem, Application application)
        {
            // Renders the source file's content into a thumbnail, saved to cacheItem.MapPath and
            // returned. On failure the user is informed and null is returned.
            try
            {
                Document doc = application.Documents.Open(cacheItem.SourceFile, ReadOnly: true, Revert: true, Visible: false, OpenAndRepair: true);
                try
                {
                    // The message filter is registered only around reading the formatted range and
                    // the page setup, and is revoked before rendering starts.
                    MessageFilter.Register();

                    Range docRange = doc.Range().FormattedText;

                    // Each margin is checked by GetValidData against the page dimension it runs
                    // along. For example, a negative top margin, or one at least as tall as the
                    // page, becomes 72 points.
                    PageSize pageSize = new PageSize
                    {
                        Width = doc.PageSetup.PageWidth,
                        Height = doc.PageSetup.PageHeight,
                        TopMargin = doc.PageSetup.TopMargin.GetValidData(doc.PageSetup.PageHeight),
                        RightMargin = doc.PageSetup.RightMargin.GetValidData(doc.PageSetup.PageWidth),
                        BottomMargin = doc.PageSetup.BottomMargin.GetValidData(doc.PageSetup.PageHeight),
                        LeftMargin = doc.PageSetup.LeftMargin.GetValidData(doc.PageSetup.PageWidth)
                    };
                    MessageFilter.Revoke();

                    // GetImage runs before the finally block closes the document, so the range's
                    // metafile bits are read while the document is still open.
                    return GetImage(docRange, cacheItem.MapPath, pageSize, true, true);
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                }
                finally
                {
                    // Same no-prompt close as in EstablishDocumentProperties, followed by the
                    // active-document check.
                    doc.Saved = true;
                    doc.Close(WdSaveOptions.wdDoNotSaveChanges);
                    application.CheckForActiveDocument();
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
                // Besides the trace, the debug log records the message, stack trace and source
                // together with the file name, plus the inner exception's message when there is
                // one.
                LoggerX.LogDebugX(logger, string.Format("Cannot create thumbnail for {0} because {1}", (object)cacheItem.SourceFile, (object)(ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source)));
                if (ex.InnerException != null)
                {
                    LoggerX.LogDebugX(logger, string.Format("Inner Exception for above {0}", (object)ex.InnerException.Message));
                }
                // The user sees the localized thumbnail-failure text followed by the file name
                // without its extension.
                ExceptionManager.ShowInformation(Configurations.Application.Languages.Language.CurrentLanguage(ShopperType.None, "CMDialogs_ThumbnailNull") + " " + System.IO.Path.GetFileNameWithoutExtension(cacheItem.SourceFile));
            }
            // Reached after any logged failure, whether from opening the file or from inner work
            // caught above.
            return null;
        }

        /// <summary>
        /// Sets the custom data.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public static void SetCustomData(this Document document, string name, string value)
        {
            // The constructor loads any existing value, including split children, so SetValue can
            // remove it before writing the new one.
            ExtendedDocProp prop = new ExtendedDocProp(document, name);

            prop.SetValue(value);
        }

        public static string DeleteCustomData(this Document document, string name)
        {
            ExtendedDocProp prop = new ExtendedDocProp(document, name);
            


            // Returns the removed value, or an empty string when the property did not exist or its
            // value was not a string.
            return prop.Delete() ?? string.Empty;
        }

        /// <summary>
        /// Finds the first custom property whose name compares equal through string.CompareTo,
        /// which is culture-sensitive and case-sensitive. Returns its value, or null when the name
        /// is blank or no property matches.
        /// </summary>
        private static object GetProperty(this Microsoft.Office.Core.DocumentProperties customProperties, string name)
        {
            if (string.IsNullOrWhiteSpace(name)) { return null; }

            return
                customProperties.Cast<DocumentProperty>()
                       .Where(property => property.Name.CompareTo(name) == 0)
                       .Select(property => property.Value).FirstOrDefault();

        }

        /// <summary>
        /// Gets the custom data.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="name">The name.</param>
        public static object GetCustomData(this Document document, string name)
        {
            var prop = new ExtendedDocProp(document, name);

            // Null when the property is absent. A split value comes back as one joined string.
            return prop.GetValue();
        }

        #region Private Methods
        private static Image GetImage(Range range, string imageFileName, PageSize pageSize, bool scaleToThumbnail, bool saveToDisk)
        {
            Image returnImg = null;

            try
            {
                //Open up the image
                byte[] imgbytes = range.EnhMetaFileBits;
                // ImageConverter turns the metafile byte array into an Image.
                ImageConverter converter = new ImageConverter();
                returnImg = (Image)converter.ConvertFrom(imgbytes);

                // The metafile is treated as text-area wide, so margins are rescaled to its pixel
                // scale. Example: a 612x792-point page with 72-point margins gives docWidthPix
                // 624. With a 624-pixel-wide image each margin is 96 pixels, targetWidth is
                // 816/ScaleFactor and targetHeight is 1056/ScaleFactor, which is the whole page at
                // 96 DPI divided by ScaleFactor.
                if (scaleToThumbnail)
                {
                    //Resize.
                    var docWidthPix = (pageSize.Width - pageSize.LeftMargin -
                                       pageSize.RightMargin).ToPixels();
                    var leftMarginPix = (pageSize.LeftMargin.ToPixels() * returnImg.Width) / docWidthPix;
                    var rightMarginPix = (pageSize.RightMargin.ToPixels() * returnImg.Width) / docWidthPix;
                    var targetWidth = ((returnImg.Width + leftMarginPix + rightMarginPix) /
                                       DocumentConstants.ScaleFactor);  //new width
                    var aspectRatio = pageSize.Width.ToPixels() / pageSize.Height.ToPixels();
                    var targetHeight = targetWidth / aspectRatio;
                    Bitmap modifiedImage = new Bitmap((int)targetWidth, (int)targetHeight);

                    using (Graphics img = Graphics.FromImage(modifiedImage))
                    {
                        img.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        img.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        img.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                        img.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                        // The content is placed after the scaled left and top margins and drawn at
                        // 1/ScaleFactor of its size. The top margin uses the same width-based
                        // ratio as the side margins.
                        var destRect = new Rectangle((int)(leftMarginPix / DocumentConstants.ScaleFactor),
                                                     (int)((pageSize.TopMargin.ToPixels() * returnImg.Width) / docWidthPix / DocumentConstants.ScaleFactor),
                                                     (int)(returnImg.Width / DocumentConstants.ScaleFactor),
                                                     (int)(returnImg.Height / DocumentConstants.ScaleFactor));
                        img.DrawImage(returnImg, destRect, 0, 0,
                                      returnImg.Width, returnImg.Height, GraphicsUnit.Pixel);

                        // The unscaled image is released and the page-sized bitmap takes its
                        // place.
                        returnImg.Dispose();
                        returnImg = modifiedImage;
                    }
                }

                if (saveToDisk)
                {
                    // Written as PNG to the path given by the caller, which is the cache item's
                    // MapPath in CreateThumbnail.
                    returnImg.Save(imageFileName, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }

            // The returned thumbnail is shrunk again by the object shopper's ShrinkFactor. The
            // larger image is disposed afterwards, so callers only ever hold the small copy.
            var thumbnailImage = returnImg.GetThumbnailImage(returnImg.Width / ShopperType.object_shopper.ShrinkFactor(), 
                returnImg.Height / ShopperType.object_shopper.ShrinkFactor(), null,new IntPtr());
            returnImg.Dispose();
            returnImg = null;
            return thumbnailImage;
        }

        /// <summary>
        /// Keeps a margin only when it lies in [0, target) and the target is positive. Otherwise it
        /// returns 72 points, one inch.
        /// </summary>
        private static float GetValidData(this float value, float target)
        {
            if (value >= 0 && value < target && target > 0)
            {
                return value;
            }
            return 72f;
        }

        /// <summary>
        /// Converts points to pixels at 96 DPI, so 72 points gives 96 pixels.
        /// </summary>
        private static float ToPixels(this float points)
        {
            return (points * 96 / 72);
        }

        #endregion


		/// <summary>
		/// Stores a string value under one custom property name. Values longer than 254 characters
		/// are spread across children named name-0, name-1 and so on, and the root holds the child
		/// count wrapped in ExtendToken.
		/// </summary>
		private class ExtendedDocProp
		{
            private const string ExtendToken = "@!@";
			private readonly Document _document;
			private readonly string _name;

			private DocumentProperty _root;
			private DocumentProperty[] _children;

			/// <summary>
			/// True only when the root's value matched the marker form and children were loaded.
			/// </summary>
			private bool _extendedValue;

			public ExtendedDocProp(Document document, string name)
			{
				_document = document;
				_name = name;

				// Existence is tested through GetProperty before indexing, so a missing name
				// leaves _root null instead of going through the indexer.
				bool exists = ((Microsoft.Office.Core.DocumentProperties)document.CustomDocumentProperties).GetProperty(name) != null;

				if (exists)
				{
					this._root = ((Microsoft.Office.Core.DocumentProperties)document.CustomDocumentProperties)[name];

					// The trimmed value must start and end with the token, and the rest must parse
					// as an integer. For @!@3@!@, Replace leaves "3", so children name-0 through
					// name-2 are loaded.
					string token = ((object)_root.Value).ToString().Trim();
					int childrenCount;
					if (token.StartsWith(ExtendToken) && token.EndsWith(ExtendToken) &&
					    int.TryParse(token.Replace(ExtendToken, ""), out childrenCount))
					{
						_children = new DocumentProperty[childrenCount];
						_extendedValue = true;

						this.GetChildren();
					}
				}
			}

			private void GetChildren()
			{
				for (int childIndex = 0; childIndex < _children.Length; childIndex++)
				{
					// Children are looked up by the same name-index scheme that SetValue writes.
					_children[childIndex] = _document.CustomDocumentProperties[_name + "-" + childIndex];
				}
			}

			public object GetValue()
			{
			    // Null when there is no root, the raw root value for a plain property, and
			    // otherwise the children's values joined in index order.
			    return _root == null ? null : !this._extendedValue ? _root.Value : string.Join("", _children.Select(x => x.Value.ToString()));
			}


			private string Delete(bool getValue)
			{
				// The value is read before anything is removed so that Delete() can return it. A
				// non-string value becomes null through the as cast.
				string text = getValue ? this.GetValue() as string : null;

				if (_root == null)
				{
					return text;
				}

				if (_extendedValue)
				{
					// All children are removed before the root, and the state is cleared so the
					// object no longer claims a split value.
					for (int childIndex = _children.Length - 1; childIndex >= 0; childIndex--)
					{
						_children[childIndex].Delete();
					}

					_extendedValue = false;
					_children = null;
				}

				_root.Delete();

				return text;
			}

			/// <summary>
			/// Removes the property without building its value, which is only needed by the public
			/// Delete.
			/// </summary>
			private void CheapDelete()
			{
				this.Delete(false);
			}
			public string Delete()
			{
				return this.Delete(true);
			}

			public void SetValue(string value)
			{
                // Removing the old root and children first lets Add reuse the names, and no
                // leftover children from a longer earlier value remain.
                CheapDelete();

				// Example for 600 characters: name-0 holds 0 to 253, name-1 holds 254 to 507, and
				// name-2 holds the last 92. childIndex ends at 3, so the root becomes @!@3@!@.
				if (value.Length > 254)
				{
					int childIndex = 0;

					for (int start = 0; start < value.Length; childIndex++)
					{
						int startIndex = start;
						start += 254;

					    // Math.Min clamps the last chunk so Substring never reads past the end of
					    // the string.
					    _document.CustomDocumentProperties.Add(_name + "-" + childIndex, false,
					                                           MsoDocProperties.msoPropertyTypeString,
					                                           value.Substring(startIndex,
					                                                      Math.Min(value.Length,
					                                                               start) - startIndex),
					                                           Missing.Value);
					}

					// The root marker is written after all children, and it records the number of
					// chunks written.
					_document.CustomDocumentProperties.Add(_name, false,
					                                       MsoDocProperties.msoPropertyTypeString,
					                                       ExtendToken + childIndex + ExtendToken,
					                                       Missing.Value);
				}
				else
				{
					// Values of 254 characters or fewer are stored directly under the name, with
					// no children.
					_document.CustomDocumentProperties.Add(_name, false,
					                                       MsoDocProperties.msoPropertyTypeString,
					                                       value, Missing.Value);
				}
			}
		}
		}
}
