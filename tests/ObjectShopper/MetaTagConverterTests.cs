/*
 * Tests the folder batch conversion that tags presentations as admin meta presentations. Convert
 * subscribes to progress and completion, then starts ConvertAsync while InlineContext is the
 * current synchronization context, so posted events run at once on the posting thread. It then
 * waits up to 10 seconds for Completed and requires the converter to be idle. Each test sets its
 * own PowerPoint application in Settings and restores the previous one in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags.EventArgs;
using Microsoft.Office.Core;
using Tests.Updater;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.ObjectShopper
{
    /// <summary>
    /// The batch conversion of a folder's presentations into admin meta presentations.
    /// </summary>
    [Collection("Configurations")]
    public class MetaTagConverterTests
    {
        /// <summary>Runs what the converter posts at once, on the thread that posts it.</summary>
        internal sealed class InlineContext : SynchronizationContext
        {
            /// <summary>
            /// Runs the callback synchronously instead of queueing it, so no message loop is needed
            /// for progress or completion to arrive.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }

        private static (List<string> progress, ConverterAsyncCompletedEventArgs completed) Convert(string path, bool cancelOnProgress, MetaTagConverter converter = null)
        {
            // A converter can be passed in so the caller can dispose it after the run.
            converter = converter ?? new MetaTagConverter();
            var progress = new List<string>();
            ConverterAsyncCompletedEventArgs completed = null;
            using (var done = new ManualResetEventSlim())
            {
                converter.ProgressChanged += (s, e) =>
                {
                    progress.Add(e.ProgressPercentage + " " + e.Message);
                    // With cancelOnProgress, cancellation is requested from the first progress
                    // report. The first test shows this stops the run after "0 Found 2
                    // presentation(s)".
                    if (cancelOnProgress) converter.CancelAsync();
                };
                converter.Completed += (s, e) => { completed = e; done.Set(); };
                var previous = SynchronizationContext.Current;
                // The inline context is current only during the ConvertAsync call. The previous
                // context comes back even if the call throws.
                SynchronizationContext.SetSynchronizationContext(new InlineContext());
                try { converter.ConvertAsync(path, false); }
                finally { SynchronizationContext.SetSynchronizationContext(previous); }
                // Completed must fire within 10 seconds, or the test fails here.
                Assert.True(done.Wait(10000));
            }
            Assert.False(converter.IsBusy);
            return (progress, completed);
        }

        [Fact]
        public void A_folder_conversion_tags_the_presentations_below_it_and_stops_when_cancelled()
        {
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            Language.LoadLanguage();
            var previousApplication = Settings.Instance.Application;
            var application = new PowerPoint.Application();
            Settings.Instance.Application = application;
            try
            {
                string folder = UpdaterSandbox.NewFolder("convert");
                // The nested 2024 folder and the text file show the search goes into subfolders
                // and counts only .pptx files: two presentations are found, not three.
                Directory.CreateDirectory(Path.Combine(folder, "2024"));
                foreach (var name in new[] { "sales.pptx", Path.Combine("2024", "plan.pptx") })
                {
                    var presentation = application.Presentations.Add(MsoTriState.msoFalse);
                    presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                    presentation.SaveAs(Path.Combine(folder, name));
                    presentation.Close();
                }
                string notes = UpdaterSandbox.Write(folder, "notes.txt", "not a presentation");

                var (progress, completed) = Convert(folder, true);
                Assert.Equal(new[] { "0 Found 2 presentation(s)" }, progress);
                Assert.True(completed.Cancelled);
                Assert.Contains("Total presentations: 2 ( Marked as final: 0 )", completed.Message);
                Assert.Contains("Succeeded: 0", completed.Message);
                // A cancelled run leaves no presentation open.
                Assert.Equal(0, application.Presentations.Count);

                (progress, completed) = Convert(folder, false);
                // One "Found" report, then one per file at done/total percent: 1/2 gives 50 and
                // 2/2 gives 100.
                Assert.Equal(3, progress.Count);
                Assert.StartsWith("50 " + folder, progress[1]);
                Assert.StartsWith("100 " + folder, progress[2]);
                Assert.All(progress.Skip(1), p => Assert.EndsWith(".pptx.........Succeeded", p));
                Assert.Contains("Succeeded: 2", completed.Message);
                // After a successful run, both converted presentations stay open in the
                // application, each tagged as an admin meta presentation with a MetaTag on its
                // slide.
                Assert.Equal(2, application.Presentations.Count);
                foreach (PowerPoint.Presentation converted in application.Presentations)
                {
                    Assert.Equal("AdminMetaPresentation", converted.Tags["AdminMetaPresentation"]);
                    Assert.NotEmpty(converted.Slides[1].Tags["MetaTag"]);
                }

                (progress, completed) = Convert(notes, false);
                // A path to a single non-presentation file finds nothing and completes without
                // being cancelled.
                Assert.Equal(new[] { "0 Found 0 presentation(s)" }, progress);
                Assert.False(completed.Cancelled);
                Assert.Contains("Total presentations: 0", completed.Message);
            }
            finally
            {
                Settings.Instance.Application = previousApplication;
            }
        }

        [Fact]
        public void A_presentation_marked_as_final_is_skipped_and_closed_with_the_converter()
        {
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            Language.LoadLanguage();
            var previousApplication = Settings.Instance.Application;
            var application = new PowerPoint.Application();
            Settings.Instance.Application = application;
            try
            {
                string folder = UpdaterSandbox.NewFolder("final");
                var presentation = application.Presentations.Add(MsoTriState.msoFalse);
                presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                // Marking the file as final is what makes the converter report it as skipped.
                presentation.Final = true;
                presentation.SaveAs(Path.Combine(folder, "final.pptx"));
                presentation.Close();
                // The user's own presentation, in the active window, stays open.
                var own = application.Presentations.Add(MsoTriState.msoTrue);

                var converter = new MetaTagConverter();
                var (_, completed) = Convert(folder, false, converter);
                Assert.Contains("Skipped: 1", completed.Message);
                // After Dispose, only the user's own presentation is left open, so the one the
                // converter opened is closed with it.
                converter.Dispose();
                Assert.Same(own, application.Presentations.Cast<PowerPoint.Presentation>().Single());
            }
            finally
            {
                Settings.Instance.Application = previousApplication;
            }
        }
    }
}
