using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Tags;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace Tests.ObjectShopper
{
    public class TagTests
    {
        [Fact]
        public void Each_tag_manager_reads_the_tags_its_Office_object_carries_mandatory_ones_first()
        {
            var presentation = new PowerPoint.Application().Presentations.Add(MsoTriState.msoFalse);
            var slide = presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
            slide.Name = "Intro #[welcome]";
            var shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 50);
            shape.Name = "Logo #[brand] #*[legal] #[brand]";

            var slides = TagFactory.CreateTagManager<PowerPoint.Slide>(TagType.Slide);
            Assert.Equal(1, slides.Find(slide));
            Assert.Equal("#[welcome]", slides.AsString());

            var shapes = TagFactory.CreateTagManager<PowerPoint.Shape>(TagType.Shape);
            Assert.Equal(2, shapes.Find(shape));
            Assert.Equal("#*[legal] #[brand]", shapes.AsString());

            var document = new Word.Application().Documents.Add();
            object range = document.Content;
            var control = document.ContentControls.Add(Word.WdContentControlType.wdContentControlText, ref range);
            control.Tag = "tag #[price]";
            Assert.Equal(1, TagFactory.CreateTagManager<Word.ContentControl>(TagType.Control).Find(control));
            control.Tag = "price #[price]";
            Assert.Equal(0, TagFactory.CreateTagManager<Word.ContentControl>(TagType.Control).Find(control));

            // A manager for an object its kind does not read is not given.
            Assert.Null(TagFactory.CreateTagManager<Word.Shape>(TagType.Slide));
        }

        [Fact]
        public void Merged_tags_keep_the_selected_ones_and_add_the_container_s_own()
        {
            var selected = new System.Collections.Generic.List<BRINENOR.EngineComponents.Configurations.Models.Tag>
            {
                new BRINENOR.EngineComponents.Configurations.Models.Tag("#[blue]")
            };

            Assert.Equal("#[blue] #[red]", TagHolder.GetMergedTags(selected, "car #[red] #[blue]"));
            Assert.Equal("#[red]", TagHolder.GetMergedTags(null, "car #[red]"));
            Assert.Equal("", TagHolder.GetMergedTags(null, "car"));
        }
    }
}
