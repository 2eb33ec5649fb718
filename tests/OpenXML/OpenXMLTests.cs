/*
 * Tests the OpenXML parsers and search helpers against small Office files written into a temporary
 * folder. Each test builds its input with TestDocuments, then runs ParserFactory, DocumentParser
 * or the FileInfo search extensions and checks what they report. The presentation test also writes
 * the parsed data to a cache file and reads it back with a second parser. The Word tests check how
 * page size sets the aspect ratio and which terms are found in the description and in the body
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.OpenXML.Word;
using DocumentFormat.OpenXml.Presentation;
using Xunit;

namespace Tests.OpenXML
{
    public class OpenXMLTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new instance for each test, so each test gets its own empty folder, and
        /// Dispose deletes it with everything in it.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "openxml-" + Guid.NewGuid().ToString("N"));

        public OpenXMLTests() { Directory.CreateDirectory(folder); }

        public void Dispose() { Directory.Delete(folder, true); }

        [Fact]
        public void Presentation_parser_reads_titles_text_notes_and_tags_checksums_and_slide_size()
        {
            string deck = Path.Combine(folder, "deck.pptx");
            // Two slides, each given a title, body text and notes; only the first slide's notes
            // carry the #[...] tags.
            TestDocuments.Presentation(deck, SlideSizeValues.Screen16x9,
                new[] { "Quarterly results", "Revenue grew", "Summary for the board #[finance] #[q3]" },
                new[] { "Outlook", "Next year", "" });

            var parser = ParserFactory.CreateInstance(deck, "deck-id");
            parser.Parse();

            var slides = parser.MetaData.Cast<SlideData>().ToList();
            Assert.Equal(2, slides.Count);
            // The ids and indexes are what the parser is expected to report for these two slides,
            // not numbers taken from TestDocuments.
            Assert.Equal(new[] { 256, 257 }, slides.Select(s => s.Id));
            Assert.Equal(new[] { 1, 2 }, slides.Select(s => s.Index));
            Assert.Equal("Quarterly results", slides[0].Title);
            Assert.Equal("Revenue grew", slides[0].Content);
            // The expected values show the tags split off the notes: DescriptionOnly keeps the
            // text without them, and MetaTags joins their names with "; ".
            Assert.Equal("Summary for the board", slides[0].DescriptionOnly.Trim());
            Assert.Equal("finance; q3", slides[0].MetaTags);
            Assert.Equal("", slides[1].RawDescription);
            Assert.Equal(47, slides[0].Checksum.Length);
            Assert.NotEqual(slides[0].Checksum, slides[1].Checksum);
            Assert.Equal(AspectRatio.Widescreen16x9, parser.ResolutionData.AspectRatio);
            Assert.Equal(Orientation.Landscape, slides[1].Orientation);
            Assert.Equal(720, slides[0].Width);
            Assert.Equal(Quality.Normal, slides[0].Quality);
            Assert.Equal("deck-id", slides[0].Identifier);

            string cache = Path.Combine(folder, "cache", "deck.xml");
            parser.Serialize(cache);
            var cached = ParserFactory.CreateInstance(deck, "deck-id");
            // Dates the cache a minute ahead of now, so it is later than the deck written moments
            // before. Deserialize is expected to accept it and return true.
            File.SetLastWriteTime(cache, DateTime.Now.AddMinutes(1));
            Assert.True(cached.Deserialize(cache));
            Assert.Equal(slides[0].Checksum, ((SlideData)cached.Get(256)).Checksum);
            Assert.Equal(AspectRatio.Widescreen16x9, cached.ResolutionData.AspectRatio);
        }

        [Fact]
        public void Word_parser_tells_executive_paper_from_a_monarch_envelope()
        {
            // Page sizes in twips (1440 to the inch): 10440 × 15120 is 7.25 × 10.5 in, executive
            // paper; 5587 × 10800 is about 3.88 × 7.5 in, a monarch envelope.
            foreach (var size in new[] { new { Width = 10440u, Height = 15120u, Ratio = AspectRatio.Executive }, new { Width = 5587u, Height = 10800u, Ratio = AspectRatio.Monarch } })
            {
                string path = Path.Combine(folder, size.Ratio + ".docx");
                TestDocuments.Document(path, "", "Page");
                using (var document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(path, true))
                    document.MainDocumentPart.Document.Body.Append(new DocumentFormat.OpenXml.Wordprocessing.SectionProperties(
                        new DocumentFormat.OpenXml.Wordprocessing.PageSize { Width = size.Width, Height = size.Height }));

                var parser = new DocumentParser(path, "id");
                parser.Parse();

                Assert.Equal(size.Ratio, parser.DocumentData.AspectRatio);
            }
        }

        [Fact]
        public void Word_search_finds_terms_in_the_description_and_the_body_text()
        {
            var document = new FileInfo(Path.Combine(folder, "budget.docx"));
            TestDocuments.Document(document.FullName, "Yearly budget #[finance]", "The travel allowance is unchanged.");
            var terms = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { { "allowance", 2 }, { "budget", 1 }, { "finance", 3 } };
            // Returns the value of the first dictionary term found in the text, or 0 when none is
            // found.
            Func<string, Dictionary<string, int>, int> search = (text, all) =>
                all.Where(term => text.IndexOf(term.Key, StringComparison.OrdinalIgnoreCase) >= 0).Select(term => term.Value).FirstOrDefault();
            var indexed = new List<string>();

            // The description holds "budget" and "finance" but not "allowance", so the first hit
            // is budget → 1; the body holds "allowance", which comes first in the dictionary → 2.
            Assert.Equal(1, document.SearchDescription(terms, search));
            Assert.Equal(2, document.SearchDocument(terms, search));
            var found = document.SearchDescription(terms, (text, term) => text.Contains(term), (term, file, part, id) => indexed.Add(term));
            Assert.Equal(1, found.Rank);
            Assert.Equal(new[] { "budget" }, indexed);
            // A notes.txt that was never written is expected to yield 0.
            Assert.Equal(0, new FileInfo(Path.Combine(folder, "notes.txt")).SearchDocument(terms, search));
        }
    }
}
