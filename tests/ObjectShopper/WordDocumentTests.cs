/*
 * Exercises DocumentExtension's calls on live Word documents in a private temp folder, together
 * with UndoRecord and a speed-settings class reached by reflection. Each test creates its own Word
 * application. Saved creates, fills and saves a document but leaves it open, so several tests
 * close it before calling the code under test. OfficeVersion is set per test because the code
 * branches on it, and Dispose restores it and deletes the folder. Calls marked obsolete as errors
 * are reached through reflection, which the compiler does not check.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.WordExtensions;
using Xunit;
using Word = Microsoft.Office.Interop.Word;
using DocumentProperties = BRINENOR.EngineComponents.ObjectShopper.Extensions.WordExtensions.DocumentProperties;
using UndoRecord = BRINENOR.EngineComponents.ObjectShopper.Engine.Undo.UndoRecord;

namespace Tests.ObjectShopper
{
    /// <summary>008's calls on Word documents: opening and closing, page properties, custom data, undo records, proofing switches.</summary>
    [Collection("Configurations")]
    public class WordDocumentTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps separate runs from sharing a folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "word-" + Guid.NewGuid().ToString("N"));
        readonly OfficeVersion version = Settings.Instance.OfficeVersion;

        public WordDocumentTests() { Directory.CreateDirectory(folder); }

        public void Dispose()
        {
            Settings.Instance.OfficeVersion = version;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Only the path is returned, and the document stays open and active in app, which is why
        /// callers close it or every document afterwards.
        /// </summary>
        string Saved(Word.Application app, string name, Action<Word.Document> fill)
        {
            var document = app.Documents.Add();
            fill(document);
            var path = Path.Combine(folder, name);
            document.SaveAs2(path);
            return path;
        }

        /// <summary>Calls one of 008's calls that its own code marks as not to be called (obsolete, as an error) as it stands.</summary>
        static object Obsolete(string name, params object[] arguments) =>
            typeof(DocumentExtension).GetMethod(name, BindingFlags.Public | BindingFlags.Static).Invoke(null, arguments);

        [Fact]
        public void OpenDocument_gives_the_active_document_when_it_is_that_file_and_opens_other_files_to_be_closed_unsaved()
        {
            Settings.Instance.OfficeVersion = OfficeVersion.Office2013;
            var app = new Word.Application();
            var other = Saved(app, "other.docx", d => d.Content.Text = "Other\r");
            // other.docx is closed here, so it is not already open when OpenDocument is asked for
            // it.
            app.ActiveDocument.Close();
            var active = Saved(app, "active.docx", d => d.Content.Text = "Active\r");

            // Although the path is upper-cased, the active document itself is returned and
            // newOpened stays false, so the match on the file name ignores case.
            var same = app.OpenDocument(active.ToUpperInvariant(), out var newOpened);
            Assert.False(newOpened);
            Assert.Same(app.ActiveDocument, same);

            // A file other than the active one is opened as a second document, and newOpened is
            // true to tell the caller to close it.
            var opened = app.OpenDocument(other, out newOpened);
            Assert.True(newOpened);
            Assert.Equal("Other\r", opened.Content.Text);
            Assert.Equal(2, app.Documents.Count);

            opened.Content.Text = "Changed\r";
            // The text was changed just before the close, yet reopening shows the saved text, so
            // CloseDocument discards changes instead of saving them.
            app.CloseDocument(opened);
            Assert.Equal(1, app.Documents.Count);
            Assert.Equal("Other\r", app.Documents.Open(other).Content.Text);
        }

        [Fact]
        public void A_document_s_thumbnail_is_its_first_page_saved_to_the_cache_with_the_file_closed_again()
        {
            Settings.Instance.OfficeVersion = OfficeVersion.Office2013;
            var app = new Word.Application();
            var letter = Saved(app, "letter.docx", d => d.Content.Text = "Dear reader\r");
            app.ActiveDocument.Close();
            // The letter is closed and a blank document added, so a count of 1 afterwards shows
            // that CreateThumbnail closed the file it opened and left the blank one.
            app.Documents.Add();
            var png = Path.Combine(folder, "letter.png");

            // MapPath is where the image is written, and the test then finds it on disk; height
            // above width shows a portrait first page.
            using (var image = (System.Drawing.Image)Obsolete("CreateThumbnail", new CacheItem { SourceFile = letter, MapPath = png }, app))
                Assert.True(image.Height > image.Width);
            Assert.True(File.Exists(png));
            Assert.Equal(1, app.Documents.Count);
        }

        [Fact]
        public void Document_properties_tell_a_file_s_paper_and_orientation_and_leave_Word_with_a_document()
        {
            Settings.Instance.OfficeVersion = OfficeVersion.Office2013;
            var app = new Word.Application();
            var letter = Saved(app, "letter.docx", d =>
            {
                d.PageSetup.PaperSize = Word.WdPaperSize.wdPaperLetter;
                d.PageSetup.Orientation = Word.WdOrientation.wdOrientLandscape;
            });
            // A page of 300 by 400 points matches no named paper size, so it is reported as
            // Custom, and Portrait because the width is below the height.
            var custom = Saved(app, "custom.docx", d => { d.PageSetup.PageWidth = 300; d.PageSetup.PageHeight = 400; });
            // Every document is closed, so Word has none open when the properties are read.
            foreach (Word.Document document in app.Documents) document.Close();

            var properties = (DocumentProperties)Obsolete("EstablishDocumentProperties", app, letter);
            Assert.Equal(AspectRatio.Letter, properties.DocumentAspectRatio);
            Assert.Equal(Orientation.Landscape, properties.DocumentOrientation);
            // The file is closed again, and Word, left without a document, gets a blank one.
            Assert.Equal(1, app.Documents.Count);
            Assert.NotEqual(letter, app.ActiveDocument.FullName);

            properties = (DocumentProperties)Obsolete("EstablishDocumentProperties", app, custom);
            Assert.Equal(AspectRatio.Custom, properties.DocumentAspectRatio);
            Assert.Equal(Orientation.Portrait, properties.DocumentOrientation);
            Assert.Equal(1, app.Documents.Count);
        }

        [Fact]
        public void Custom_data_longer_than_a_property_holds_is_kept_in_parts_and_read_back_whole()
        {
            var app = new Word.Application();
            var document = app.Documents.Add();
            var properties = (Microsoft.Office.Core.DocumentProperties)document.CustomDocumentProperties;
            // The text is 509 characters, too long for one property, so it is stored as the three
            // parts the assertions below list.
            var text = new string('a', 254) + new string('b', 254) + "c";

            // A short value is set first; after the long one replaces it, only the parts and the
            // main Source property remain.
            document.SetCustomData("Source", "short");
            document.SetCustomData("Source", text);
            Assert.Equal(text, document.GetCustomData("Source"));
            Assert.Equal(new[] { "Source-0", "Source-1", "Source-2", "Source" }, properties.Cast<Microsoft.Office.Core.DocumentProperty>().Select(p => p.Name));
            // The main property holds this marker string instead of the text itself.
            Assert.Equal("@!@3@!@", properties["Source"].Value);

            // Saved and opened again, the parts still make the whole.
            var path = Path.Combine(folder, "custom.docx");
            document.SaveAs2(path);
            var reopened = app.Documents.Open(path);
            Assert.Equal(text, reopened.GetCustomData("Source"));

            // Deleting returns the removed text and removes the parts too, leaving no custom
            // properties. Deleting again returns an empty string, while reading then returns null.
            Assert.Equal(text, reopened.DeleteCustomData("Source"));
            Assert.Equal(0, ((Microsoft.Office.Core.DocumentProperties)reopened.CustomDocumentProperties).Count);
            Assert.Null(reopened.GetCustomData("Source"));
            Assert.Equal("", reopened.DeleteCustomData("Source"));
        }

        [Fact]
        public void An_undo_record_groups_under_one_name_and_a_new_one_ends_the_open_one_but_not_in_Office_2007()
        {
            var app = new Word.Application();
            Settings.Instance.OfficeVersion = OfficeVersion.Office2013;
            var record = new UndoRecord(app);

            record.StartRecord("Insert picture");
            Assert.True(record.IsRecording);
            Assert.Equal("Insert picture", record.Name);
            // A second StartRecord while recording only renames the record and Levels stays at 1,
            // so records do not nest.
            record.StartRecord("Crop picture");
            Assert.Equal("Crop picture", record.Name);
            Assert.Equal(1, record.Levels);
            // EndRecord ends Word's own custom record as well as the wrapper's flag.
            record.EndRecord();
            Assert.False(record.IsRecording);
            Assert.False(app.UndoRecord.IsRecordingCustomRecord);

            // With OfficeVersion.Office2007, StartRecord does nothing: neither the wrapper nor
            // Word reports recording.
            Settings.Instance.OfficeVersion = OfficeVersion.Office2007;
            var old = new UndoRecord(app);
            old.StartRecord("Insert picture");
            Assert.False(old.IsRecording);
            Assert.False(app.UndoRecord.IsRecordingCustomRecord);
        }

        [Fact]
        public void Proofing_is_off_while_saved_for_speed_and_back_as_it_was_after()
        {
            var app = new Word.Application();
            // This is off beforehand and is still off after the revert, which shows that the
            // revert restores the saved values rather than turning every check on.
            app.Options.CheckGrammarWithSpelling = false;
            // The class is found by name in UndoRecord's assembly and driven only through
            // reflection.
            var type = typeof(UndoRecord).Assembly.GetType("BRINENOR.EngineComponents.ObjectShopper.Business.WordSpeedOptimization");
            var speed = Activator.CreateInstance(type, app);

            type.GetMethod("SaveEnvironmentForSpeed").Invoke(speed, null);
            Assert.False(app.Options.CheckGrammarAsYouType);
            Assert.False(app.Options.CheckSpellingAsYouType);

            type.GetMethod("RevertEnvironmentForSpeed").Invoke(speed, null);
            // The as-you-type checks come back on, matching their state before the save.
            Assert.True(app.Options.CheckGrammarAsYouType);
            Assert.False(app.Options.CheckGrammarWithSpelling);
            Assert.True(app.Options.CheckSpellingAsYouType);
        }
    }
}
