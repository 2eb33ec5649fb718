/*
 * Exercises the add-in's meta content features through its ribbon and context menu callbacks, each
 * inside an AddInSession. These cover saving a presentation as a meta template, converting a
 * folder or the active deck into admin meta presentations, and copying, cutting and pasting meta
 * tags between slides. Session.Run returns the messages collected during a callback and can take a
 * handler for each dialog it opens. ConvertFolder and AdminMetaPresentation build on that to pick
 * folders and to make saved decks. Results are checked by opening the written files in a separate
 * PowerPoint application, so what counts is what reached disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRINENOR.Addins.PresentationEngine;
using BRINENOR.EngineComponents.Configurations.Models;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using static Tests.ControlTree;

namespace Tests.PresentationEngine
{
    /// <summary>
    /// The meta content controls of the add-in's ribbon and slide context menu, through their
    /// callbacks as PowerPoint calls them.
    /// </summary>
    [Collection("Configurations")]
    public class MetaContentTests
    {
        [Fact]
        public void SaveAsMetaTemplateSavesTheActivePresentationWithPlaceholdersForItsMetaSlides()
        {
            using (var session = new AddInSession())
            {
                // Slide 2, with the text layout, gets the meta tag; the deck is saved as a .pptx
                // so the template is named after it.
                session.Presentation.Slides.Add(2, PowerPoint.PpSlideLayout.ppLayoutText).Tags.Add("MetaTag", "Market");
                session.Presentation.SaveAs(Path.Combine(session.Folder, "Quarter.pptx"));
                // The template location is pointed at the session folder for the call and restored
                // in finally.
                var previous = UserSettings.Instance.MetaTemplateLocation;
                UserSettings.Instance.MetaTemplateLocation = session.Folder;
                try
                {
                    // The button must be enabled for a saved deck that has a meta tag.
                    Assert.True(session.Ribbon.IsEnabled(session.Control("saveMetaPresentationButton")));
                    // The save dialog is answered by clicking its Save button.
                    session.Run(() => session.Ribbon.saveMetaPresentationButton_Click(session.Control("saveMetaPresentationButton")),
                        dialog => Descendants(dialog).OfType<Button>().Single(b => b.Text == "Save").PerformClick());
                }
                finally
                {
                    UserSettings.Instance.MetaTemplateLocation = previous;
                }

                // Quarter.potx takes the deck's name with the template extension.
                var template = new PowerPoint.Application().Presentations.Open(Path.Combine(session.Folder, "Quarter.potx"));
                Assert.Equal("MetaTemplate", template.Tags["MetaTemplate"]);
                Assert.Equal(2, template.Slides.Count);
                Assert.Equal("Market", template.Slides[2].Tags["MetaTag"]);
                // The meta slide keeps its tag and is also marked SlideEmpty, while the
                // presentation is marked as a meta template.
                Assert.Equal("SlideEmpty", template.Slides[2].Tags["SlideEmpty"]);
            }
        }

        [Fact]
        public void SaveAsMetaTemplateOfAPresentationWithNoMetaTagSaysSoAndSavesNothing()
        {
            using (var session = new AddInSession())
            {
                session.Presentation.SaveAs(Path.Combine(session.Folder, "Plain.pptx"));
                // Counts dialogs; none may open when the deck holds no meta tag.
                var dialogs = 0;

                var messages = session.Run(() => session.Ribbon.saveMetaPresentationButton_Click(session.Control("saveMetaPresentationButton")),
                    dialog => { dialogs++; dialog.Close(); });

                Assert.Equal(new[] { "No meta tags found in this presentation." }, messages);
                Assert.Equal(0, dialogs);
                Assert.Empty(Directory.GetFiles(session.Folder, "*.potx"));
            }
        }

        [Fact]
        public void ConvertFolderMakesThePickedFoldersDecksAdminMetaPresentationsWithTheEventsOffUntilTheResultsClose()
        {
            using (var session = new AddInSession())
            {
                var folder = Path.Combine(session.Folder, "decks");
                Directory.CreateDirectory(folder);
                // SavePresentation returns the full path, which the results text quotes.
                var sales = session.SavePresentation(Path.Combine("decks", "sales.pptx"), "Sales intro", "Sales figures");
                // A non-deck file in the folder; Found 1 shows it is not counted.
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a deck");

                var results = ConvertFolder(session, folder);
                var closeButton = (Button)results.Controls["closeButton"];

                // While the results window is open, the add-in's presentation open and close
                // handlers stay detached.
                Assert.False(Settings.Instance.ArePresentationOpenCloseEventAttached);
                var text = results.Controls["resultsTextBox"].Text;
                // Each deck line is its path, a row of dots and the outcome.
                Assert.StartsWith("Found 1 presentation(s)" + Environment.NewLine + sales + ".........Succeeded", text);
                Assert.Contains("Total presentations: 1 ( Marked as final: 0 )", text);
                Assert.Contains("Succeeded: 1", text);

                // Closing the results disposes the window and attaches the handlers again.
                closeButton.PerformClick();
                Assert.True(results.IsDisposed);
                Assert.True(Settings.Instance.ArePresentationOpenCloseEventAttached);
                var converted = new PowerPoint.Application().Presentations.Open(sales);
                Assert.Equal("AdminMetaPresentation", converted.Tags["AdminMetaPresentation"]);
                // Every slide of the converted deck must carry a non-empty meta tag.
                Assert.All(converted.Slides.Cast<PowerPoint.Slide>(), slide => Assert.NotEmpty(slide.Tags["MetaTag"]));
            }
        }

        [Fact]
        public void ConvertOfAPresentationNeverSavedSaysWhyAndLeavesTheAddInFollowingPresentations()
        {
            using (var session = new AddInSession())
            {
                // The new deck has never been saved, so the convert fails on the missing file and
                // that exception's message is the only one shown.
                var messages = session.Run(() => session.Ribbon.convertButton_Click(session.Control("convertPresentationButton")));

                Assert.Equal(new[] { "Could not find file '" + Path.GetFullPath(session.Presentation.FullName) + "'." }, messages);
                // No results window is left open and the handlers stay attached, so the add-in
                // still follows presentations.
                Assert.Empty(Application.OpenForms.OfType<ConvertResultsDialog>());
                Assert.True(Settings.Instance.ArePresentationOpenCloseEventAttached);
            }
        }

        [Fact]
        public void ConvertFolderSkipsADeckMarkedAsFinalUnlessTheCheckBoxIsTicked()
        {
            using (var session = new AddInSession())
            {
                var folder = Path.Combine(session.Folder, "decks");
                Directory.CreateDirectory(folder);
                session.SavePresentation(Path.Combine("decks", "plain.pptx"), "Plain");
                var final = session.SavePresentation(Path.Combine("decks", "final.pptx"), "Final");
                // Reopened in a separate application so the property can be added and saved into
                // the file.
                var deck = new PowerPoint.Application().Presentations.Open(final);
                // as PowerPoint marks a deck as final
                deck.CustomDocumentProperties.Add("_MarkAsFinal", false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeBoolean, true);
                deck.Save();

                // By default a deck marked final is skipped but still counted in the totals.
                var results = ConvertFolder(session, folder);
                Assert.Contains(final + ".........Skipped", results.Controls["resultsTextBox"].Text);
                Assert.Contains("Total presentations: 2 ( Marked as final: 1 )", results.Controls["resultsTextBox"].Text);
                // Closed before the next run, because ConvertFolder expects exactly one results
                // window.
                results.Close();

                // Ticking the check box through its callback makes the next run convert the final
                // deck too.
                session.Ribbon.convertToMasterContent_Checked(session.Control("convertMarkAsFinalCheckBoxId"), true);
                Assert.Contains(final + ".........Succeeded", ConvertFolder(session, folder).Controls["resultsTextBox"].Text);
                var converted = new PowerPoint.Application().Presentations.Open(final);
                Assert.Equal("AdminMetaPresentation", converted.Tags["AdminMetaPresentation"]);
                Assert.Equal(0, converted.CustomDocumentProperties.Count); // _MarkAsFinal is gone from the file
            }
        }

        /// <summary>Presses Convert folder, picks the folder in the folder browser and waits for the results.</summary>
        private static Form ConvertFolder(AddInSession session, string folder)
        {
            // Run hands the folder browser opened by the callback to the handler below.
            session.Run(() => session.Ribbon.convertButton_Click(session.Control("convertFolderButton")), dialog =>
            {
                // the folder as the user picks it in the folder browser (Mono's dialog form holds it)
                var folderBrowser = (FolderBrowserDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                folderBrowser.SelectedPath = folder;
                Descendants(dialog).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            // Single fails if a results window from an earlier run is still open.
            var results = Application.OpenForms.OfType<ConvertResultsDialog>().Single();
            // The conversion is taken to be over once the close button becomes enabled, within 10
            // seconds.
            session.Wait(10000, () => results.Controls["closeButton"].Enabled);
            return results;
        }

        [Fact]
        public void MetaTagsAreCopiedCutAndPastedBetweenTheSlidesOfTheOpenAdminMetaPresentations()
        {
            using (var session = new AddInSession())
            {
                // Both decks are opened in the session's own application, where the ribbon sees
                // them.
                var master = session.App.Presentations.Open(AdminMetaPresentation(session, "master.pptx"));
                var other = session.App.Presentations.Open(AdminMetaPresentation(session, "other.pptx"));
                var source = master.Slides[1];
                var target = other.Slides[2];
                // The starting tags are kept to compare against after each press.
                var tag = source.Tags["MetaTag"];
                var targetTag = target.Tags["MetaTag"];
                List<string> Press(string id, PowerPoint.Slide slide)
                {
                    // The slide's own window is activated before the slide is selected, so the
                    // callback acts on that presentation.
                    slide.Parent.Windows[1].Activate();
                    slide.Select();
                    return session.Run(() => session.Ribbon.metaTagButton_Click(session.Control(id)));
                }

                // The meta tag menu shows once admin meta presentations are open.
                Assert.True(session.Ribbon.GetMetaMenuVisible(session.Control("metaTagMenu")));
                // Copy shows no message and puts the slide's tag on the clipboard as text.
                Assert.Empty(Press("copyMetaTagButton", source));
                Assert.Equal(tag, Clipboard.GetText());
                // pasted while the copied slide keeps it, the tag would stand twice: the slide keeps its own
                Assert.Equal(new[] { "This slide already has a tag.\nAre you sure you want to overwrite it?", "Slides 1(" + source.Name + ") and 2(" + target.Name + ") have duplicate meta tag" },
                    Press("pasteMetaTagButton", target));
                Assert.Equal(targetTag, target.Tags["MetaTag"]);

                // Cut gives the source slide a different tag, so the next paste shows a single
                // message and the target takes the copied tag.
                Assert.Empty(Press("cutMetaTagButton", source));
                Assert.NotEqual(tag, source.Tags["MetaTag"]);
                Assert.Single(Press("pasteMetaTagButton", target));
                Assert.Equal(tag, target.Tags["MetaTag"]);

                // Text that is not a meta tag and an empty clipboard are both refused with a
                // message, leaving the target's tag as it was.
                Clipboard.SetText("Market");
                Assert.Equal(new[] { "Copyed text is not a meta tag" }, Press("pasteMetaTagButton", target));
                Clipboard.Clear();
                Assert.Equal(new[] { "Meta tag not copyed to clipboard" }, Press("pasteMetaTagButton", target));
                Assert.Equal(tag, target.Tags["MetaTag"]);
            }
        }

        /// <summary>A saved admin meta presentation of two slides, each with a meta tag of its own.</summary>
        private static string AdminMetaPresentation(AddInSession session, string name)
        {
            // A new deck in the session's application, tagged as an admin meta presentation.
            var presentation = session.App.Presentations.Add();
            presentation.Tags.Add("AdminMetaPresentation", "AdminMetaPresentation");
            for (int i = 1; i <= 2; i++)
                presentation.Slides.Add(i, PowerPoint.PpSlideLayout.ppLayoutText).Tags.Add("MetaTag", Guid.NewGuid().ToString());
            var path = Path.Combine(session.Folder, name);
            presentation.SaveAs(path);
            // Closed after saving so the test opens it again from the returned path.
            presentation.Close();
            return path;
        }
    }
}
