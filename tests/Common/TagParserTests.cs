/*
 * Checks that TagParser builds a note from a description and a tag list and can split it back into
 * both.
 */
using BRINENOR.EngineComponents.Common.Tags;
using Xunit;

namespace Tests.Common
{
    public class TagParserTests
    {
        [Fact]
        public void A_note_splits_into_its_description_and_its_tags()
        {
            string note = TagParser.CreateRawDescription("Quarterly results", "finance; q3");
            Assert.Contains("#[finance]", note);
            // The search form wraps each tag as #[...]; with the brackets stripped, the "; "
            // separated input comes back space separated.
            Assert.Equal("finance q3", TagParser.GetMetaTagsAggregateAsString(note, TagParser.FormatType.Search).Replace("#[", "").Replace("]", ""));
            Assert.Equal("Quarterly results", TagParser.RemoveMetaTags(note).Trim());
        }
    }
}
