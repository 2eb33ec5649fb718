using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.PresentationEngine
{
    /// <summary>
    /// The add-in's jobs, each through the ribbon callbacks as PowerPoint calls them.
    /// </summary>
    [Collection("Configurations")]
    public class RibbonJobTests
    {
        [Fact]
        public void StartGivesTheRibbonWithItsPaneButtonsEnabled()
        {
            using (var session = new AddInSession())
            {
                var customUI = XElement.Parse(session.Ribbon.GetCustomUI("Microsoft.PowerPoint.Presentation"));
                var buttons = customUI.Descendants().Where(e => e.Name.LocalName == "button").ToList();

                Assert.Equal("taskPaneBtn_Click", (string)buttons.Single(b => (string)b.Attribute("id") == "slideShopperBtn").Attribute("onAction"));
                Assert.True(session.Ribbon.IsEnabled(session.Control("slideShopperBtn")));
                Assert.Same(session.Ribbon, session.AddIn.CurrentRibbon);
                Assert.Equal(OfficeApplication.PowerPoint, Settings.Instance.OfficeApplication);
            }
        }

        [Fact]
        public void ImageToolsActOnTheSelectedPictureOnly()
        {
            using (var session = new AddInSession())
            {
                var commandBars = (CommandBarsClass)session.App.CommandBars;
                var noShape = session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control("buttonFit")));
                Assert.Single(noShape);
                Assert.DoesNotContain("PictureFitCrop", commandBars.Executed);

                var picture = session.Presentation.Slides[1].Shapes.AddPicture(Picture(session), MsoTriState.msoFalse, MsoTriState.msoTrue, 10, 10, 100, 50);
                picture.Select();
                session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control("buttonFit")));
                session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control("buttonCompress")));

                Assert.Equal(new[] { "PictureFitCrop", "PictureCrop", "PicturesCompress" }, commandBars.Executed.Skip(commandBars.Executed.Count - 3));
            }
        }

        [Fact]
        public void TagsWrittenGoToTheSelectedSlideAndAreHeldForSearch()
        {
            using (var session = new AddInSession())
            {
                var slide = session.Presentation.Slides[1];
                slide.Select();

                session.Ribbon.WriteTagsTo(TagType.Slide, "#[Finance] #[Sales]");

                Assert.Equal(" #[Finance] #[Sales] " + slide.SlideID, slide.Name);
                Assert.Equal(TagType.Slide, session.Ribbon.TagHolder.TagType);
                Assert.Equal(new[] { "Finance", "Sales" }, session.Ribbon.TagHolder.Tags.Select(t => t.Name));
            }
        }

        [Fact]
        public void BlankSlidesLeftByAMetaTemplateAreOfferedForDeletion()
        {
            using (var session = new AddInSession())
            {
                session.Presentation.Slides.Add(2, PowerPoint.PpSlideLayout.ppLayoutText).Tags.Add("MetaTag", "Unknown");

                // what the meta template's fill reports when no repository holds the slide
                session.Ribbon.StartNotifTimer(new[] { 2 });
                var messages = session.Wait(5000);

                Assert.Contains(messages, m => m.Contains("Delete the blank slides?"));
                Assert.Equal(1, session.Presentation.Slides.Count);
            }
        }

        private static string Picture(AddInSession session)
        {
            var path = System.IO.Path.Combine(session.Folder, "picture.png");
            using (var bitmap = new System.Drawing.Bitmap(40, 20)) bitmap.Save(path);
            return path;
        }
    }
}
