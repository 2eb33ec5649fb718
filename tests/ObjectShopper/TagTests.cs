/*
 * Checks how tags written as #[name] and #*[name] inside the names and texts of Office objects are
 * found, merged and written back. TagFactory picks a manager by TagType and object kind. Find
 * returns how many new tags it collected, and AsString writes the collected tags with the #* ones
 * first. TagHolder and TagParser are also exercised directly on strings, with no Office object
 * involved.
 */
using System;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Tags;
using BRINENOR.EngineComponents.ObjectShopper.Tags.Managers;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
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
            // The shape name repeats #[brand], yet Find counts 2, so a duplicate is not collected
            // twice.
            shape.Name = "Logo #[brand] #*[legal] #[brand]";

            // Each manager keeps its own tags: the slide manager's AsString shows only #[welcome],
            // though the shape was tagged too.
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
            // A fresh manager finds 0 in "price #[price]" but 1 in "tag #[price]", so for content
            // controls the word before the tag decides whether it is read.
            control.Tag = "price #[price]";
            Assert.Equal(0, TagFactory.CreateTagManager<Word.ContentControl>(TagType.Control).Find(control));

            // A macro button field's code; fields of other kinds are not read.
            var fields = TagFactory.CreateTagManager<Word.Field>(TagType.Field);
            Assert.Equal(2, fields.Find(document.Fields.Add(document.Content, Word.WdFieldType.wdFieldMacroButton, "Pick #[price] #*[tax]")));
            Assert.Equal("#*[tax] #[price]", fields.AsString());
            // A ref field carrying the same kind of tag text counts 0, and AsString was checked
            // just before, so only the macro button's tags are collected.
            Assert.Equal(0, fields.Find(document.Fields.Add(document.Content, Word.WdFieldType.wdFieldRef, "#[price]")));

            // A floating picture's name, and an inline picture's name as the file gives it.
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png"), docx = Path.ChangeExtension(png, ".docx");
            using (var bitmap = new System.Drawing.Bitmap(4, 4)) bitmap.Save(png);
            var floating = document.Shapes.AddPicture(png);
            floating.Name = "Map #[europe]";
            Assert.Equal(1, TagFactory.CreateTagManager<Word.Shape>(TagType.Shape).Find(floating));
            document.InlineShapes.AddPicture(png);
            document.SaveAs2(docx);
            // The inline picture's name is written into the saved file's DocProperties with the
            // Open XML SDK, so Word reads it back on reopening. The quoted Q1 in it is not a tag,
            // which leaves the count at 2.
            using (var file = WordprocessingDocument.Open(docx, true))
                file.MainDocumentPart.Document.Descendants<DocProperties>().Single().Name = "Chart \"Q1\" #[sales] #*[q1]";
            var inline = new Word.Application().Documents.Open(docx).InlineShapes[1];
            var inlines = TagFactory.CreateTagManager<Word.InlineShape>(TagType.Shape);
            Assert.Equal(2, inlines.Find(inline));
            Assert.Equal("#*[q1] #[sales]", inlines.AsString());

            // Any other kind reads plain text; blank text leaves the tags found before.
            var text = TagFactory.CreateTagManager<string>(TagType.Image);
            Assert.Equal(1, text.Find("sunset #[sky]"));
            // Text of only spaces gives 0 and keeps the earlier #[sky], as the AsString after it
            // shows.
            Assert.Equal(0, text.Find("  "));
            Assert.Equal("#[sky]", text.AsString());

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

            // The selected #[blue] comes first, followed by the container's #[red], which was not
            // selected; the container's own #[blue] is not repeated.
            Assert.Equal("#[blue] #[red]", TagHolder.GetMergedTags(selected, "car #[red] #[blue]"));
            Assert.Equal("#[red]", TagHolder.GetMergedTags(null, "car #[red]"));
            // A text with no tags and no selection gives an empty string, not null.
            Assert.Equal("", TagHolder.GetMergedTags(null, "car"));
        }

        [Fact]
        public void Tags_are_written_mandatory_first_offered_both_ways_and_read_as_plain_words()
        {
            var tags = TagParser.Parse("#[red] car #*[legal]").ToList();

            // Parse keeps the text's order, #[red] before #*[legal], and AsString reorders the
            // tags to put the #* one first.
            Assert.Equal("#*[legal] #[red]", TagHolder.AsString(tags));
            // Each tag is followed by its counterpart of the other kind, in parse order: #[red]
            // then #*[red], #*[legal] then #[legal].
            Assert.Equal(new[] { "#[red]", "#*[red]", "#*[legal]", "#[legal]" }, TagHolder.IgnoreMandatory(tags).Select(t => t.FullName));
            // The markers and brackets are stripped and the ends trimmed, which keeps the plain
            // words in their order.
            Assert.Equal("red car legal", TagParser.RemoveSymbols(" #[red] car #*[legal] "));
        }
    }
}
