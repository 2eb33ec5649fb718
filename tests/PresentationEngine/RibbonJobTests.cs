/*
 * Covers the add-in's start and its tag jobs through ribbon callbacks inside an AddInSession. The
 * tests check the custom ribbon XML and its enabled buttons, tags written into a slide's name and
 * kept for search, and the two context menu tag dialogs. They also check the synchronization
 * context set up on start and the clean-up offered when a meta template is opened. Tags live in
 * the slide's Name as a space-separated list that ends with the slide ID.
 */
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
                // GetCustomUI returns the ribbon XML for the given ribbon ID; elements are matched
                // by local name so the XML namespace does not matter.
                var customUI = XElement.Parse(session.Ribbon.GetCustomUI("Microsoft.PowerPoint.Presentation"));
                var buttons = customUI.Descendants().Where(e => e.Name.LocalName == "button").ToList();

                Assert.Equal("taskPaneBtn_Click", (string)buttons.Single(b => (string)b.Attribute("id") == "slideShopperBtn").Attribute("onAction"));
                Assert.True(session.Ribbon.IsEnabled(session.Control("slideShopperBtn")));
                // The session's ribbon is the one the add-in holds as current.
                Assert.Same(session.Ribbon, session.AddIn.CurrentRibbon);
                Assert.Equal(OfficeApplication.PowerPoint, Settings.Instance.OfficeApplication);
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

                // The name is a leading space, each tag in #[...] form, a space and the slide ID.
                Assert.Equal(" #[Finance] #[Sales] " + slide.SlideID, slide.Name);
                Assert.Equal(TagType.Slide, session.Ribbon.TagHolder.TagType);
                // The holder keeps the bare names, without the #[ and ] around them.
                Assert.Equal(new[] { "Finance", "Sales" }, session.Ribbon.TagHolder.Tags.Select(t => t.Name));
            }
        }

        [Fact]
        public void TheTagDialogsOfTheContextMenuWriteTheirTagsToTheSelectedSlide()
        {
            using (var session = new AddInSession())
            {
                var slide = session.Presentation.Slides[1];
                // Starts with one tag so the dialog's addition can be seen appended after it.
                slide.Name = " #[Sales] " + slide.SlideID;
                slide.Select();

                // The add tag dialog gets Budget typed in, its add button pressed, and is then
                // closed; Budget lands after Sales.
                session.Run(() => session.Ribbon.addTagButton_Click(session.Control("addTagButton1", "Slide")), dialog =>
                {
                    dialog.Controls.Find("addNewTagTextBox", true)[0].Text = "Budget";
                    ((System.Windows.Forms.Button)dialog.Controls.Find("addNewTagBtn", true)[0]).PerformClick();
                    dialog.Close();
                });
                Assert.Equal(" #[Sales] #[Budget] " + slide.SlideID, slide.Name);
                Assert.True(session.Ribbon.GetContextMenuEnabled(session.Control("SearchTag1", "Slide")));

                // The admin dialog saves its whole tag text, so Sales and Budget are replaced by
                // #*[Region].
                session.Run(() => session.Ribbon.addTagAsAdmin_Click(session.Control("addTagAsAdmin1", "Slide")), dialog =>
                {
                    dialog.Controls.Find("tagsTextBox", true)[0].Text = "#*[Region]";
                    ((System.Windows.Forms.Button)dialog.Controls.Find("saveTagsBtn", true)[0]).PerformClick();
                });
                Assert.Equal(" #*[Region] " + slide.SlideID, slide.Name);
            }
        }

        [Fact]
        public void TheStartGivesPowerPointsThreadTheContextThatAMetaTemplatesFillReportsThroughBeforeAnyControlExists()
        {
            using (var session = new AddInSession())
            {
                // a thread with no context and no control made, as PowerPoint's when it opens a template first
                System.Threading.SynchronizationContext context = null;
                var thread = new System.Threading.Thread(() =>
                {
                    // A new add-in, with the session's application as host, is started and stopped
                    // on this thread alone.
                    var addIn = new BRINENOR.Addins.PresentationEngine.ThisAddIn(new Microsoft.Office.Tools.Factory(), null) { HostApplication = session.App };
                    addIn.Start();
                    // CreateOperation captures the thread's current context, or a plain
                    // SynchronizationContext when there is none, so the type seen here is what
                    // Start installed.
                    context = System.ComponentModel.AsyncOperationManager.CreateOperation(null).SynchronizationContext;
                    addIn.Stop();
                });
                thread.Start();
                // Join also makes the context written on the thread visible here.
                thread.Join();

                // Only a Windows Forms context passes; a plain one would mean Start left the
                // thread without one.
                Assert.IsType<System.Windows.Forms.WindowsFormsSynchronizationContext>(context);
            }
        }

        [Fact]
        public void BlankSlidesLeftByAMetaTemplateAreOfferedForDeletion()
        {
            using (var session = new AddInSession())
            {
                // A meta template of four slides: a title slide, two text slides whose meta tags
                // no repository holds, and an untagged text slide.
                var template = session.App.Presentations.Add();
                template.Tags.Add("MetaTemplate", "MetaTemplate");
                template.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutTitle);
                template.Slides.Add(2, PowerPoint.PpSlideLayout.ppLayoutText).Tags.Add("MetaTag", "Unknown");
                template.Slides.Add(3, PowerPoint.PpSlideLayout.ppLayoutText).Tags.Add("MetaTag", "Other");
                template.Slides.Add(4, PowerPoint.PpSlideLayout.ppLayoutText);
                var path = System.IO.Path.Combine(session.Folder, "template.pptx");
                template.SaveAs(path);
                template.Close();

                // opened as the user opens it: no repository holds the tagged slide
                var presentation = session.App.Presentations.Open(path);
                // Waits up to five seconds for the add-in to handle the open and returns the
                // messages shown.
                var messages = session.Wait(5000);

                Assert.Contains(messages, m => m.Contains("Delete the blank slides?"));
                // the two blank placeholders go, the slide after them stays
                Assert.Equal(2, presentation.Slides.Count);
                // Tags returns an empty string for a missing name, so slide 2 is the untagged
                // fourth slide.
                Assert.Equal("", presentation.Slides[2].Tags["MetaTag"]);
            }
        }
    }
}
