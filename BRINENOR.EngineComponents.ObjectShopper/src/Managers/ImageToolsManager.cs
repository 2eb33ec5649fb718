/*
 * Builds ImageEventArgs for inserting a picture, either from a file chosen in an open-file dialog
 * or from the clipboard. Both paths load the image only long enough to read its size and
 * horizontal resolution, then return a description that points at a file on disk. A clipboard
 * bitmap is first written to a temporary PNG path, and the out flag tells the caller that file is
 * temporary.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using NLog;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
    public class ImageToolsManager
    {
        #region Members

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Ctor

        public ImageToolsManager()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the dialog is not confirmed; otherwise the chosen file is linked
        /// rather than embedded.
        /// </summary>
        public static ImageEventArgs GetImageDialogEventsArgs(bool isAutoCropChecked, string initialDirectory = null)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.Filter = "Picture Files |*.jpeg;*.jpg;*.png;*.gif;*.bmp;*.gif;*.tiff;*.tif;*.wmf;*.emf";
            // An empty or null directory falls back to the user's Pictures folder.
            fileDialog.InitialDirectory = !string.IsNullOrEmpty(initialDirectory) ? initialDirectory : Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            if (fileDialog.ShowDialog() != DialogResult.OK) return null;
            // The image is disposed before returning, so the file is not held open; only its
            // measurements are kept.
            using (Image img = Image.FromFile(fileDialog.FileName))
            {
                // DPI truncates the float resolution, so 71.99 becomes 71 and 96.0 becomes 96.
                return new ImageEventArgs
                           {
                               FilePath = fileDialog.FileName,
                               Data = Path.GetFileNameWithoutExtension(fileDialog.FileName) + " " + fileDialog.FileName.Comment(),
                               DPI = (int)img.HorizontalResolution,
                               Height = img.Height,
                               Width = img.Width,
                               InsertType = InsertType.Link,
                               IsAutoCrop = isAutoCropChecked
                           };
            }
        }

        /// <summary>
        /// Checks dropped files before bitmap data, returns null when neither gives an image, and
        /// sets IsTempImage only when a bitmap was saved to disk.
        /// </summary>
        public static ImageEventArgs GetPasteImageEventArgs(bool isAutoCropChecked, out bool IsTempImage)
        {
            IsTempImage = false;

            IDataObject clipboardObject = Clipboard.GetDataObject();
            if (clipboardObject != null && clipboardObject.GetDataPresent(DataFormats.FileDrop))
            {
                string[] data = (string[])clipboardObject.GetData(DataFormats.FileDrop);
                // Only the first of several copied files is used.
                string fname = data[0];
                try
                {
                    // A file GDI+ cannot read as an image raises OutOfMemoryException; it is
                    // logged and the method falls through to return null.
                    using (Image img = Image.FromFile(fname))
                    {
                        // The clipboard is cleared only after the image has loaded, so a failed
                        // paste leaves it untouched.
                        Clipboard.Clear();

                        return new ImageEventArgs
                                   {
                                       FilePath = fname,
                                       Data = Path.GetFileNameWithoutExtension(fname) + " " + fname.Comment(),
                                       DPI = (int)img.HorizontalResolution,
                                       Height = img.Height,
                                       Width = img.Width,
                                       InsertType = InsertType.Link,
                                       IsAutoCrop = isAutoCropChecked
                                   };
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    logger.LogExceptionTrace(ex);
                }
            }
            else if (Clipboard.ContainsImage())
            {
                using (Image img = Clipboard.GetImage())
                {
                    if (img == null)
                        return null;

                    // The temporary name is fixed, so each pasted bitmap overwrites the previous
                    // one.
                    string file = Path.Combine(Path.GetTempPath(), "tempimg.png");
                    img.Save(file);

                    IsTempImage = true;

                    Clipboard.Clear();

                    // A saved clipboard bitmap is inserted as ReferenceImage, unlike files, which
                    // are linked.
                    return new ImageEventArgs
                               {
                                   FilePath = file,
                                   Data = Path.GetFileNameWithoutExtension(file) + " " + file.Comment(),
                                   DPI = (int)img.HorizontalResolution,
                                   Height = img.Height,
                                   Width = img.Width,
                                   InsertType = InsertType.ReferenceImage,
                                   IsAutoCrop = isAutoCropChecked
                               };
                }
            }

            return null;
        }

        #endregion
    }
}
