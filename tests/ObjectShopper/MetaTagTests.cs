using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;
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

            manager.ProcessSlide(copy, MetaAction.Undo, tag);
            Assert.Equal(tag, copy.Tags["MetaTag"]);

            var added = presentation.Slides.Add(4, PowerPoint.PpSlideLayout.ppLayoutBlank);
            copy.Tags.Delete("MetaTag");
            manager.EnsureAllSlidesHaveMetaTag();
            Assert.NotEqual("", added.Tags["MetaTag"]);
            Assert.NotEqual("", copy.Tags["MetaTag"]);
            manager.Remove(presentation);
        }
    }
}
