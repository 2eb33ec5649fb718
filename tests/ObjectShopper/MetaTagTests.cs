/*
 * Tests the singleton MetaPresentationTagManager and the presentation source-link extensions. The
 * first test follows one slide's MetaTag through processing, duplication, undo, filling of missing
 * tags, a paste after remove, and a duplicate report shown in an Error message box. The second
 * test checks that DetectDuplicates gives one of two slides sharing a GuidProperty link a new
 * link, drops link data no slide uses, and restores it when a slide carries it again.
 */
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;
using BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.ObjectShopper
{
    [Collection("Configurations")]
    public class MetaTagTests
    {
        [Fact]
        public void Every_slide_keeps_a_meta_tag_of_its_own_through_copies_and_undo()
        {
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            Language.LoadLanguage();
            var presentation = new PowerPoint.Application().Presentations.Add(MsoTriState.msoFalse);
            var first = presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
            var second = presentation.Slides.Add(2, PowerPoint.PpSlideLayout.ppLayoutBlank);
            var manager = MetaPresentationTagManager.Instance;
            // The manager is a shared singleton, so the presentation is registered here and
            // removed at the end of the test.
            manager.Add(presentation);

            manager.ProcessPresentation(presentation);
            string tag = first.Tags["MetaTag"];
            Assert.NotEqual("", tag);
            Assert.NotEqual(tag, second.Tags["MetaTag"]);
            Assert.True(manager.IsValidMetaPresentation(presentation));

            // A copied slide carries the tag of its original until it is processed.
            var copy = first.Duplicate()[1];
            var duplicate = manager.IsDuplicateMetaTag(tag);
            Assert.True(duplicate.Item1);
            Assert.Equal("Slides 1(" + first.Name + ") and 2(" + copy.Name + ") have duplicate meta tag", duplicate.Item2);
            manager.ProcessSlide(copy);
            Assert.NotEqual(tag, copy.Tags["MetaTag"]);
            Assert.False(manager.IsDuplicateMetaTag(tag).Item1);

            // Undo with the old tag puts that tag back on the slide.
            manager.ProcessSlide(copy, MetaAction.Undo, tag);
            Assert.Equal(tag, copy.Tags["MetaTag"]);

            // Added at position 4, after first, copy and second, with no tag. The copy's tag is
            // deleted too, so EnsureAllSlidesHaveMetaTag has two slides to fill.
            var added = presentation.Slides.Add(4, PowerPoint.PpSlideLayout.ppLayoutBlank);
            copy.Tags.Delete("MetaTag");
            manager.EnsureAllSlidesHaveMetaTag();
            Assert.NotEqual("", added.Tags["MetaTag"]);
            Assert.NotEqual("", copy.Tags["MetaTag"]);

            // A slide pasted back after its original was removed always takes a new tag.
            string own = copy.Tags["MetaTag"];
            manager.ProcessSlide(copy, MetaAction.PasteOnOriginalSlideAfterRemove);
            Assert.NotEqual(own, copy.Tags["MetaTag"]);

            // Two slides sharing a tag are reported as an error.
            second.Tags.Add("MetaTag", first.Tags["MetaTag"]);
            // The duplicate report is an Error box with only Ok. The lambda returns null, so the
            // last entry is "null".
            Assert.Equal(new[] { "Error", "Ok", "null" }, MessageBoxTests.Press("Ok", () => { manager.EnsureAllSlidesHaveMetaTag(); return null; }));
            manager.Remove(presentation);
        }

        [Fact]
        public void A_copied_linked_slide_gets_a_link_of_its_own_and_a_dropped_link_comes_back_with_its_slide()
        {
            var presentation = new PowerPoint.Application().Presentations.Add(MsoTriState.msoFalse);
            var first = presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
            // AddSourceProperty returns the key under which file|index|slide id|code is stored, as
            // the assertion further on reads back.
            string link = presentation.AddSourceProperty("source.pptx", 3, first.SlideID, "AB");
            first.Tags.Add("GuidProperty", link);
            string unused = presentation.AddSourceProperty("old.pptx", 5, 99, "CD");
            var copy = first.Duplicate()[1];

            presentation.DetectDuplicates();

            // The test does not fix which slide of the pair gets the new link. It finds the
            // relinked one by comparing with the original key.
            var relinked = first.Tags["GuidProperty"] != link ? first : copy;
            Assert.NotEqual(first.Tags["GuidProperty"], copy.Tags["GuidProperty"]);
            Assert.Equal("source.pptx|3|" + relinked.SlideID + "|AB", presentation.GetCustomData(relinked.Tags["GuidProperty"]));
            // Data under a key that no slide carries is removed.
            Assert.Null(presentation.GetCustomData(unused));

            // A slide that carries the dropped link again (an undone delete) gets its data back.
            copy.Tags.Add("GuidProperty", unused);
            // Passing the slide makes its dropped link data come back.
            presentation.DetectDuplicates(copy);
            Assert.Equal("old.pptx|5|99|CD", presentation.GetCustomData(unused));
        }
    }
}
