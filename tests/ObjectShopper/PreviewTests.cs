/*
 * Drives the preview pipeline from end to end on the test's own thread. PaneTests swaps in a fresh
 * cache folder, turns thumbnails on and sets a synchronization context bound to a hidden form, and
 * Dispose restores each of these. Pump spins the form's message loop so work posted by the
 * managers can run. Each PreviewTests case writes .docx files into its folder, then parses or
 * queues them. It starts GeneratorManager directly or through LoaderManager or SearchQueueManager,
 * and pumps until a Completed event arrives. The tests then check the listed titles, the preview
 * files reported by ProgressChanged, and how a cancel cuts a run short.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.OpenXML.Factory;
using Tests.OpenXML;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace Tests.ObjectShopper
{
    /// <summary>
    /// A pane's managers on a form of the test's thread, whose loop the test runs; the current
    /// cache in a new folder, thumbnails shown.
    /// </summary>
    public abstract class PaneTests : IDisposable
    {
        /// <summary>
        /// These initializers run before the constructor body overwrites the shared settings, so
        /// Dispose can put back exactly the values this test found.
        /// </summary>
        readonly object application = Settings.Instance.Application;
        readonly Cache cache = Settings.Instance.CurrentCache;
        readonly bool thumbnails = UserSettings.Instance.ShowThumbnails;
        readonly bool imageThumbnails = UserSettings.Instance.ShowImageThumbnails;
        /// <summary>
        /// This is null when the runner gives the thread no context, and Dispose restores it either
        /// way.
        /// </summary>
        readonly SynchronizationContext context = SynchronizationContext.Current;
        protected readonly string folder = Tests.Updater.UpdaterSandbox.NewFolder("previews");
        /// <summary>
        /// The form is never shown; it only supplies a window handle and a message target for the
        /// managers and the context.
        /// </summary>
        protected readonly Form form = new Form();
        protected readonly FlowLayoutPanel panel = new FlowLayoutPanel();

        protected PaneTests(OfficeApplication officeApplication)
        {
            Settings.Instance.OfficeApplication = officeApplication;
            Language.LoadLanguage();
            Config.LoadConfig();
            // The cache points at an empty folder, so the cancel test's count of files in it
            // counts only previews made during that test.
            Settings.Instance.CurrentCache = new Cache { CachePath = Tests.Updater.UpdaterSandbox.NewFolder("cache") };
            // Both switches are on so the pipeline renders previews at all.
            UserSettings.Instance.ShowThumbnails = UserSettings.Instance.ShowImageThumbnails = true;
            form.Controls.Add(panel);
            // Reading Handle forces the window handle to be created now, on this thread, so
            // messages posted to the form have a target even though it is never shown.
            _ = form.Handle;
            // This stops WinForms from installing its own context when controls create handles,
            // which would replace the context set on the next line.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new Tests.UserInterface.ControlContext(form));
        }

        public void Dispose()
        {
            // Undoes the constructor: first the context and auto-install, then the form, then the
            // shared settings.
            SynchronizationContext.SetSynchronizationContext(context);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            form.Dispose();
            Settings.Instance.Application = application;
            Settings.Instance.CurrentCache = cache;
            UserSettings.Instance.ShowThumbnails = thumbnails;
            UserSettings.Instance.ShowImageThumbnails = imageThumbnails;
        }

        /// <summary>Runs the form's message loop until done, as the host's loop would.</summary>
        protected static bool Pump(Func<bool> done, int seconds = 60)
        {
            // Uses wall-clock time, so with the default of 60 seconds a run that never finishes
            // returns false after about a minute instead of hanging the test.
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < until)
            {
                // DoEvents processes the queued window messages, which is where posted callbacks
                // and the tests' event handlers get to run; the 20 ms sleep keeps the loop from
                // spinning.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // done is checked once more, so a result that arrived during the last sleep still
            // counts as success.
            return done();
        }
    }

    /// <summary>
    /// The document pane's parts as its control joins them: a repository's documents loaded, their
    /// missing previews rendered from the Word stand-in's first page into the current cache, and the
    /// search results' previews queued one by one.
    /// </summary>
    [Collection("Configurations")]
    public class PreviewTests : PaneTests
    {
        /// <summary>
        /// Passes Word to the base, then puts a new Word application into the shared settings; the
        /// base saved the previous one and restores it on dispose.
        /// </summary>
        public PreviewTests() : base(OfficeApplication.Word)
        {
            Settings.Instance.Application = new Word.Application();
        }

        /// <summary>
        /// Writes one .docx per text and names it by the text's first word in lower case; for
        /// example, "Agenda of the board" becomes agenda.docx, so two texts sharing a first word
        /// would write to the same file.
        /// </summary>
        string[] Documents(params string[] texts)
        {
            return texts.Select(text =>
            {
                string path = Path.Combine(folder, text.Split(' ')[0].ToLowerInvariant() + ".docx");
                TestDocuments.Document(path, text, text);
                return path;
            }).ToArray();
        }

        /// <summary>The first page as the generator saved it: a page-shaped image with the text in black.</summary>
        static void AssertPreview(string path)
        {
            // The path is the assertion message, so a missing preview names its file.
            Assert.True(File.Exists(path), path);
            using (var image = new Bitmap(path))
            {
                // A height-to-width ratio between 1.3 and 1.5 accepts a portrait page; for
                // example, 800 by 1131 pixels gives 1.41, while a landscape image gives under 1
                // and fails.
                Assert.InRange(image.Height / (double)image.Width, 1.3, 1.5);
                bool ink = false;
                // Scans every second column and row of the top quarter and stops at the first
                // pixel darker than 0.5 brightness, so a blank white page leaves ink false.
                for (int x = 0; x < image.Width && !ink; x += 2)
                    for (int y = 0; y < image.Height / 4 && !ink; y += 2)
                        ink = image.GetPixel(x, y).GetBrightness() < 0.5;
                Assert.True(ink, "text on the page");
            }
        }

        [Fact]
        public void A_document_repository_is_listed_and_its_missing_previews_are_rendered()
        {
            // The cache folder is new, so neither document has a preview yet and both must be
            // generated.
            Documents("Budget 2024", "Agenda of the board");
            var parser = ParserFactory.CreateInstance(folder, null);
            parser.Parse();
            var generator = new GeneratorManager(form, null, ShopperType.Document);
            var previews = new ConcurrentQueue<string>();
            AsyncCompletedEventArgs completed = null;
            // Entries are only read after Pump returns, and the concurrent queue copes with the
            // event being raised on another thread.
            generator.ProgressChanged += (sender, e) => previews.Enqueue(e.PreviewFile);
            generator.Completed += (sender, e) => completed = e;
            var loader = new LoaderManager(ShopperType.Document, panel, null, generator);

            // StartLoading returns before the work is done, so every assertion after it waits on
            // Pump.
            loader.StartLoading(parser, null, new RepositoryItem { Path = folder });

            Assert.True(Pump(() => completed != null), "previews rendered");
            Assert.False(completed.Cancelled);
            // The titles are the lowercased first words from the file names, listed agenda then
            // budget, not in the order the files were written.
            Assert.Equal(new[] { "agenda", "budget" }, panel.Controls.OfType<ItemControl>().Select(item => item.Title));
            Assert.Equal(2, previews.Count);
            foreach (var preview in previews) AssertPreview(preview);
        }

        [Fact]
        public void The_search_results_previews_are_rendered_one_document_after_another()
        {
            // Nothing is parsed here, because the queue is given the source paths directly.
            var documents = Documents("Minutes of March", "Offer for a client", "Report on sales");
            var generator = new GeneratorManager(form, null, ShopperType.Document);
            var previews = new ConcurrentQueue<string>();
            generator.ProgressChanged += (sender, e) => previews.Enqueue(e.PreviewFile);
            var queue = new SearchQueueManager(generator);
            int completed = 0;
            queue.Completed += (sender, e) => completed++;
            // As the pane does while previews show: each new item starts the loop unless it runs.
            queue.Enqueued += (sender, e) => queue.StartDequeueLoop();

            // Each Enqueue raises Enqueued, which calls StartDequeueLoop again. The single
            // Completed checked at the end shows that the repeated calls share one loop instead of
            // starting more.
            foreach (var document in documents) queue.Enqueue(new QueueItem { Source = document });

            Assert.True(Pump(() => completed > 0), "queue done");
            Assert.True(queue.IsEmpty());
            Assert.Equal(3, previews.Count);
            // Three distinct paths show that each document got its own preview file, rather than
            // one file overwritten three times.
            Assert.Equal(3, previews.Distinct().Count());
            foreach (var preview in previews) AssertPreview(preview);
            // There is exactly one Completed for three items, because the loop ran once over the
            // whole queue.
            Assert.Equal(1, completed);
        }

        [Fact]
        public void A_cancelled_generator_stops_before_the_rest_of_the_repository()
        {
            // Eight documents give the generator enough work that a cancel issued right after the
            // start lands before every preview exists.
            Documents("One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight");
            var parser = ParserFactory.CreateInstance(folder, null);
            parser.Parse();
            var generator = new GeneratorManager(form, null, ShopperType.Document);
            AsyncCompletedEventArgs completed = null;
            generator.Completed += (sender, e) => completed = e;

            generator.StartPreviewGenerator(parser, null, null);
            // The cancel is requested at once, on the same thread, before Pump lets any posted
            // work run.
            generator.CallCancelActions();

            Assert.True(Pump(() => completed != null), "generator completed");
            Assert.True(completed.Cancelled);
            // Fewer than eight files in the fresh cache folder shows that the run stopped before
            // rendering every document.
            Assert.True(Directory.GetFiles(Settings.Instance.CurrentCache.CachePath).Length < 8);
            // After Completed, the generator reports that it is idle rather than still mid-run.
            Assert.False(generator.IsRunning);
        }

        [Fact]
        public void A_cancel_drops_the_requests_waiting_for_the_generator()
        {
            Documents("One", "Two", "Three", "Four");
            var parser = ParserFactory.CreateInstance(folder, null);
            parser.Parse();
            var generator = new GeneratorManager(form, null, ShopperType.Document);
            AsyncCompletedEventArgs completed = null;
            generator.Completed += (sender, e) => completed = e;

            generator.StartPreviewGenerator(parser, null, null);
            // The second start is issued while the first is still pending, and the single cancel
            // that follows must still end with Cancelled set.
            generator.StartPreviewGenerator(parser, null, null);
            generator.CallCancelActions();

            Assert.True(Pump(() => completed != null), "generator completed");
            Assert.True(completed.Cancelled);
        }
    }
}
