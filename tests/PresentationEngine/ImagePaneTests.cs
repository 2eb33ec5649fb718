/*
 * Drives the add-in's image pane and image tools inside an AddInSession against a PowerPoint
 * presentation. The pane tests build a temporary image library and register it. They then open the
 * pane in a window, choose its Nature folder through OpenNature, and wait on the session for the
 * pane to fill. The tools test inserts a 2:1 picture in a square frame and presses each tool
 * button in turn, checking the crop, shape and file after each. Shared settings and registry
 * entries a test changes are put back in finally blocks, so later tests in the collection see the
 * old state.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Win32;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.Preferences.Models;
using DevExpress.XtraEditors;
using Tests.Skyfish;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using static Tests.ControlTree;

namespace Tests.PresentationEngine
{
    /// <summary>
    /// The image pane and the image tools, through the ribbon callbacks as PowerPoint calls them, on
    /// the picture PowerPoint has selected.
    /// </summary>
    [Collection("Configurations")]
    public class ImagePaneTests
    {
        [Fact]
        public void ImagePaneShowsALibraryFolderAndInsertsItsPictureOnTheActiveSlide()
        {
            // Only the access matters: the value is discarded.
            _ = Tests.Updater.UpdaterSandbox.Root;
            using (var library = new ImageLibrary("Flags/flag.jpg"))
            {
                // A 400 by 200 picture in a new Nature subfolder of the library, saved as PNG.
                using (var bitmap = new Bitmap(400, 200)) bitmap.Save(Path.Combine(Directory.CreateDirectory(Path.Combine(library.Folder, "Nature")).FullName, "sea.png"));
                library.Restart();
                // Empties the image cache so the thumbnail waited for below is made in this run
                // and not taken from an earlier one.
                foreach (var cached in Directory.GetFiles(ShopperType.Image.Cache())) File.Delete(cached);
                // Register returns the path of a key under the current user, deleted with its
                // subtree in the finally block.
                var key = library.Register();
                // The thumbnails setting is saved, forced on for the test and restored in the
                // finally block; the wait below looks for an item with an image.
                var thumbnails = UserSettings.Instance.ShowImageThumbnails;
                UserSettings.Instance.ShowImageThumbnails = true;
                try
                {
                    using (var session = new AddInSession())
                    using (var window = new Form { Width = 400, Height = 900 })
                    {
                        var pane = OpenNature(session, window);
                        ItemControl sea = null;
                        // Polls for up to 30 seconds; the assignment inside the condition keeps
                        // the last ItemControl found, so sea is null only if none ever appeared.
                        session.Wait(30000, () => (sea = Find<ItemControl>(pane))?.Image != null);
                        Assert.Equal("sea", sea?.Title);

                        sea.Selected = true;
                        // The double click goes through the item's non-public handler, invoked by
                        // reflection on the session's thread.
                        session.Run(() => sea.GetType().GetMethod("PerformDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(sea, new object[] { System.EventArgs.Empty }));

                        // Single fails unless the double click put exactly one picture on the
                        // first slide.
                        var picture = (PowerPoint.ShapeClass)session.Presentation.Slides[1].Shapes.Cast<PowerPoint.Shape>().Single(s => s.Type == MsoShapeType.msoPicture);
                        // The 400 by 200 source lands at 300 by 150 points, the same 2:1 ratio;
                        // values are rounded to two decimals.
                        Assert.Equal(new[] { 300f, 150f }, Rounded(picture.Width, picture.Height));
                        // The tag records the file the picture was made from, and that file keeps
                        // the full 400 by 200 pixels.
                        Assert.Equal(picture.PictureFile, picture.Tags["ContainedImagePath"]);
                        using (var inserted = Image.FromFile(picture.PictureFile)) Assert.Equal(new Size(400, 200), inserted.Size);
                    }
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(key);
                    UserSettings.Instance.ShowImageThumbnails = thumbnails;
                    // Clearing both repository collections drops the library this test added from
                    // the shared settings.
                    Settings.Instance.PredefinedImageRepositories.Clear();
                    Settings.Instance.ImageRepositoriesDictionary.Clear();
                }
            }
        }

        [Fact]
        public void RaisingTheZoomBarFromTitlesInALibraryFolderScalesItsPictures()
        {
            _ = Tests.Updater.UpdaterSandbox.Root;
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            // A config file in the temp folder, named with a fresh GUID so runs never collide,
            // turns the zoom bar on; the registry value points the add-in at it.
            var config = Path.Combine(Path.GetTempPath(), "zoom-" + System.Guid.NewGuid().ToString("N") + "-Config.xml");
            ObjectXMLSerializer<ShopperConfig>.Save(new ShopperConfig { ShowZoomBarControl = true }, config);
            using (var configKey = Registry.CurrentUser.CreateSubKey(@"Software\ValroTor\SDIS\Shared")) configKey.SetValue("Config", config);
            using (var library = new ImageLibrary("Nature/sea.jpg"))
            {
                var key = library.Register();
                try
                {
                    using (var session = new AddInSession())
                    using (var window = new Form { Width = 400, Height = 900 })
                    {
                        // Written after the session has started and before the pane opens, so the
                        // pane starts at zoom 2.
                        ObjectXMLSerializer<UserPreferences>.Save(new UserPreferences { Zoom = 2 }, ShopperTypeExtensions.UserPreferencesXml);
                        var pane = OpenNature(session, window);
                        // Only the first item is waited for; the zoom bar is used once the folder
                        // has begun to fill.
                        session.Wait(30000, () => Find<ItemControl>(pane) != null);

                        // Setting the track bar value runs its change handling, which must copy 5
                        // into the zoom setting and update the scale value.
                        Find<ZoomTrackBarControl>(pane).Value = 5;

                        Assert.Equal(5, UserSettings.Instance.Zoom);
                        Assert.Equal(36, Settings.Instance.ScaleValue);
                    }
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(key);
                    // The config value and file are removed and the configuration is loaded again,
                    // so later tests run without the zoom bar config.
                    using (var configKey = Registry.CurrentUser.OpenSubKey(@"Software\ValroTor\SDIS\Shared", true)) configKey?.DeleteValue("Config", false);
                    File.Delete(config);
                    Config.LoadConfig();
                    File.Delete(ShopperTypeExtensions.UserPreferencesXml);
                    Settings.Instance.PredefinedImageRepositories.Clear();
                    Settings.Instance.ImageRepositoriesDictionary.Clear();
                }
            }
        }

        [Fact]
        public void ImageToolsFitFillCropCompressRoundAndResetTheSelectedPicture()
        {
            using (var session = new AddInSession())
            {
                var commandBars = (CommandBarsClass)session.App.CommandBars;
                // With no picture selected the button only reports: Run returns exactly one
                // message and no command bar command is executed.
                Assert.Single(session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control("buttonFit"))));
                Assert.Empty(commandBars.Executed);

                // a 2:1 picture the add-in inserted earlier into a square frame
                var file = Path.Combine(session.Folder, "photo.png");
                using (var bitmap = new Bitmap(2000, 1000)) bitmap.Save(file);
                // Added unlinked and saved with the document, at 10,10 in a 100 by 100 frame.
                var picture = (PowerPoint.ShapeClass)session.Presentation.Slides[1].Shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, 10, 10, 100, 100);
                // The reset below brings back this very file.
                picture.Tags.Add("ContainedImagePath", file);
                picture.Select();
                // Each press runs the ribbon callback on the session's thread with the picture
                // still selected.
                void Press(string id) => session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control(id)));

                Press("buttonFit");
                // Fit shows the whole 2000 by 1000 picture: scaled to the 100-point width it is 50
                // high, so top and bottom crops of -25 pad it out to the square frame.
                Assert.Equal(new[] { 0f, -25f, 0f, -25f }, Crop(picture));
                Assert.False(picture.InCropMode);
                Press("buttonFill");
                // Fill covers the frame: scaled to the 100-point height it is 200 wide, so 50 is
                // cut from both left and right.
                Assert.Equal(new[] { 50f, 0f, 50f, 0f }, Crop(picture));
                Press("buttonCrop");
                Assert.True(picture.InCropMode);

                Press("buttonCompress");
                // Compress writes a new picture file of the shown size with the crop taken into
                // it, so all four crops then read zero.
                using (var compressed = Image.FromFile(picture.PictureFile)) Assert.Equal(new Size(306, 306), compressed.Size);
                Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Crop(picture));

                Press("buttonRoundCorners");
                Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, picture.AutoShapeType);
                // The corner adjustment is the configured rounding size for rounded images, scaled
                // by 7.2 / 100.
                Assert.Equal(ShopperType.RoundedImage.RoundCornersSize() * 7.2f / 100, picture.Adjustments[1]);

                Press("buttonReset");
                // Reset replaces the shape; Single checks only one is left. It must come from the
                // original file at the original place and size, with the fill crop and the rounded
                // corners.
                var reset = (PowerPoint.ShapeClass)session.Presentation.Slides[1].Shapes.Cast<PowerPoint.Shape>().Single();
                Assert.Equal(file, reset.PictureFile);
                Assert.Equal(new[] { 10f, 10f, 100f, 100f }, Rounded(reset.Left, reset.Top, reset.Width, reset.Height));
                Assert.Equal(new[] { 50f, 0f, 50f, 0f }, Crop(reset));
                Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, reset.AutoShapeType);
            }
        }

        /// <summary>The image pane in a window, the library's folder "Nature" chosen in its tree as a click chooses it.</summary>
        private static Control OpenNature(AddInSession session, Form window)
        {
            // The image shopper button opens the pane through the same callback the ribbon gives
            // the other pane buttons.
            session.Ribbon.taskPaneBtn_Click(session.Control("imageShopperBtn"));
            var pane = session.Ribbon.ImageNavigationControl;
            window.Controls.Add(pane);
            // Shown so the pane and its tree have handles before the folder is chosen.
            window.Show();
            var tree = Find<TreeView>(pane);
            // Nature sits one level below the tree's roots; its text is matched by prefix, and
            // Single fails if there is none or more than one.
            var nature = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text.StartsWith("Nature"));
            tree.SelectedNode = nature;
            // AfterSelect is raised with ByMouse as the action, as a mouse click reports it.
            Raise(tree, "OnAfterSelect", new TreeViewEventArgs(nature, TreeViewAction.ByMouse));
            return pane;
        }

        /// <summary>What Windows Forms does for the user's mouse: the control's own On... method.</summary>
        private static void Raise(Control control, string method, System.EventArgs e) =>
            control.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });

        /// <summary>
        /// Left, top, right and bottom crop in that order, rounded like the sizes.
        /// </summary>
        private static float[] Crop(PowerPoint.Shape shape) =>
            Rounded(shape.PictureFormat.CropLeft, shape.PictureFormat.CropTop, shape.PictureFormat.CropRight, shape.PictureFormat.CropBottom);

        /// <summary>
        /// Rounds to two decimals so float noise from the picture maths does not break exact
        /// equality in the asserts.
        /// </summary>
        private static float[] Rounded(params float[] values) => values.Select(v => (float)System.Math.Round(v, 2)).ToArray();
    }
}
