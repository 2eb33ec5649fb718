/*
 * Drives the navigation pane and its search box inside real forms on the test thread, standing in
 * for the user by calling the controls' non-public On... handlers through reflection and pumping
 * the message loop until background work shows up. The constructor loads texts and configuration
 * for PowerPoint, and the slide test points the current user's registry value at a temporary
 * folder of generated presentations; Dispose removes both. During that test ControlContext sends
 * asynchronous continuations to the form's thread, and the collection definition keeps these tests
 * from running beside one another.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.UserInterface;
using BRINENOR.EngineComponents.UserInterface.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Microsoft.Win32;
using Tests.OpenXML;
using Xunit;
using SlideSizeValues = DocumentFormat.OpenXml.Presentation.SlideSizeValues;
using static Tests.ControlTree;

namespace Tests.UserInterface
{
    /// <summary>
    /// Posts to the thread of the given control. (Mono's own Windows Forms context sends every post to
    /// the thread that first used it, which in a test run may be another test's.)
    /// </summary>
    class ControlContext : System.Threading.SynchronizationContext
    {
        readonly Control control;
        public ControlContext(Control control) { this.control = control; }
        /// <summary>
        /// Post returns at once and Send waits until the callback has run; both need the control's
        /// handle to exist, which is why the form is created before this context is installed.
        /// </summary>
        public override void Post(System.Threading.SendOrPostCallback d, object state) { control.BeginInvoke(d, state); }
        public override void Send(System.Threading.SendOrPostCallback d, object state) { control.Invoke(d, state); }
    }

    /// <summary>The panes' shared settings and Windows Forms' one display: these tests run alone.</summary>
    [CollectionDefinition("Configurations", DisableParallelization = true)]
    public class ConfigurationsCollection
    {
    }

    /// <summary>
    /// The slide pane in a form, over a repository folder of presentations that the current user's
    /// registry value names, after the configuration and texts are loaded as the add-in's start does.
    /// </summary>
    [Collection("Configurations")]
    public class NavigationControlTests : IDisposable
    {
        /// <summary>
        /// A folder unique to each test instance, deleted in Dispose.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "navigation-" + Guid.NewGuid().ToString("N"));
        readonly string slideKey;

        public NavigationControlTests()
        {
            // Touched only so its getter runs before the configuration loads; the value itself is
            // discarded.
            _ = Tests.Updater.UpdaterSandbox.Root;
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            // Any leading backslash is trimmed because the registry calls take a subkey path
            // relative to CurrentUser.
            slideKey = ShopperType.Slide.ValroTorKey().TrimStart('\\');
            Language.LoadLanguage();
            Config.LoadConfig();
        }

        public void Dispose()
        {
            // Removes only the value the test wrote and keeps the key; key is null when the key
            // never existed, and false keeps a missing value from throwing.
            using (var key = Registry.CurrentUser.OpenSubKey(slideKey, true))
                key?.DeleteValue("Repository", false);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>Runs the message loop until done, as the host's loop would between user actions.</summary>
        static bool Pump(Func<bool> done, int seconds = 30)
        {
            // Polls every 20 ms until the limit and asks done once more at the end, so a condition
            // first met on the last pass still counts.
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>What Windows Forms does for the user's mouse or key: the control's own On... method.</summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            // Finds the non-public instance method whose one parameter is exactly e's runtime
            // type, e.g. OnKeyUp(KeyEventArgs), including protected ones declared on a base class;
            // if none matches, GetMethod returns null and the Invoke throws.
            control.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        static int Items(XtraTabPage page)
        {
            // Each page holds exactly one preview control; the item controls in its first flow
            // panel are the shown items, e.g. 2 for a presentation with two slides.
            var preview = page.Controls.OfType<PreviewIconsUserControl>().Single();
            return preview.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<ItemControl>().Count();
        }

        [Fact]
        public void The_slide_pane_shows_the_repository_tree_loads_a_presentation_searches_and_keeps_a_favourite()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Library", "Sales"));
            Directory.CreateDirectory(Path.Combine(folder, "Library", "Team"));
            // Each string array becomes one slide, so sales.pptx has two slides and team.pptx one.
            TestDocuments.Presentation(Path.Combine(folder, "Library", "Sales", "sales.pptx"), SlideSizeValues.Screen4x3,
                new[] { "Annual sales report", "Figures", "" }, new[] { "Travel", "Budget", "" });
            TestDocuments.Presentation(Path.Combine(folder, "Library", "Team", "team.pptx"), SlideSizeValues.Screen4x3,
                new[] { "Hiring plan", "People", "" });
            using (var key = Registry.CurrentUser.CreateSubKey(slideKey))
                key.SetValue("Repository", folder);

            // Remembered so the finally can put back the context the runner had.
            var previous = System.Threading.SynchronizationContext.Current;
            // Off so creating controls does not install Windows Forms' own context over the one
            // set below.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            using (var form = new Form { Width = 400, Height = 900 })
            try
            {
                // Forces the handle to exist so ControlContext's BeginInvoke works before the form
                // is shown.
                form.CreateControl();
                System.Threading.SynchronizationContext.SetSynchronizationContext(new ControlContext(form));
                var pane = new NavigationControl(ShopperType.Slide) { Dock = DockStyle.Fill };
                form.Controls.Add(pane);
                form.Show();
                Application.DoEvents();

                var tree = Find<TreeView>(pane);
                // Flattens three levels, roots, their children and grandchildren, which is the
                // depth of Library, Sales and sales.pptx.
                var nodes = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>().SelectMany(c => new[] { c }.Concat(c.Nodes.Cast<TreeNode>())))).ToList();
                // Backslashes in FullPath become slashes so GetFileName takes the last part on any
                // platform; ordinal order puts capitals before lower case, giving Library, Sales,
                // Team, then the two files.
                Assert.Equal(new[] { "Library", "Sales", "Team", "sales.pptx", "team.pptx" }, nodes.Select(n => Path.GetFileName(n.FullPath.Replace('\\', '/'))).OrderBy(n => n, StringComparer.Ordinal));

                var sales = nodes.Single(n => n.FullPath.EndsWith("sales.pptx"));
                tree.SelectedNode = sales;
                // Raised with ByMouse, the action a user's click reports, after the node is
                // selected.
                Raise(tree, "OnAfterSelect", new TreeViewEventArgs(sales, TreeViewAction.ByMouse));
                var tabs = Find<SdXtraTabControl>(pane);
                var previewPage = tabs.TabPages.Single(p => p.Name == "previewPage");
                Assert.Same(previewPage, tabs.SelectedTabPage);
                // Slides load in the background, so the loop is pumped until both slides of
                // sales.pptx show.
                Assert.True(Pump(() => Items(previewPage) == 2), "slides of the presentation");

                var search = Find<SearchControl>(pane);
                var box = Find<TextEdit>(search);
                box.Text = "Hiring";
                // Return in the box starts the search, which opens a new tab named from tab and
                // titled by its search text.
                Raise(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
                var result = tabs.SelectedTabPage;
                Assert.Equal("Hiring", result.Tooltip);
                Assert.StartsWith("tab", result.Name);
                // Waits for the one matching slide, Hiring plan in team.pptx, and for the search
                // to report that it has finished.
                Assert.True(Pump(() => Items(result) == 1 && !search.IsSearching), "search result");

                var star = Find<PictureBox>(previewPage, p => p.Name == "favoritePictureBox");
                // The star lives on the preview page; clicking it must put one item on the
                // favourites page.
                Raise(star, "OnClick", EventArgs.Empty);
                var favourites = tabs.TabPages.Single(p => p.Name == "favoritesPage");
                Assert.True(Pump(() => Items(favourites) == 1), "favourite");
            }
            finally
            {
                // Restored even when an assertion fails, so later tests on this thread get back
                // automatic installation and the runner's context.
                WindowsFormsSynchronizationContext.AutoInstall = true;
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void The_pane_s_tools_raise_the_events_the_add_in_handles()
        {
            using (var form = new Form())
            {
                var pane = new NavigationControl(ShopperType.Slide);
                form.Controls.Add(pane);
                var raised = new System.Collections.Generic.List<string>();
                pane.ActivateCrop += (sender, e) => raised.Add("crop");
                pane.FitImage += sender => raised.Add("fit");
                pane.CompressImage += sender => raised.Add("compress");
                pane.CheckForUpdates += (sender, e) => raised.Add("updates");
                pane.RevertToOriginal += (sender, e) => raised.Add("revert");
                form.Show();
                // Both turned on before the clicks, so the update and revert buttons are expected
                // to raise their events.
                pane.EnableUpdate = pane.EnableRevert = true;

                foreach (var name in new[] { "toolStripMenuItem_Crop", "toolStripMenuItem_Fit", "toolStripMenuItem_Compress" })
                    Find<MenuStrip>(pane).Items.Cast<ToolStripItem>().Single(i => i.Name == name).PerformClick();
                foreach (var name in new[] { "checkUpdatesButton", "revertOriginalButton" })
                    Find<SimpleButton>(pane, b => b.Name == name).PerformClick();

                // The events must arrive once each and in click order.
                Assert.Equal(new[] { "crop", "fit", "compress", "updates", "revert" }, raised);
            }
        }

        [Fact]
        public void The_search_box_refuses_a_one_character_search_with_a_warning()
        {
            using (var form = new Form())
            {
                var search = new SearchControl();
                form.Controls.Add(search);
                form.Show();
                bool started = false;
                search.StartSearch += (sender, e) => started = true;
                string warning = null;
                // While a warning form is open the timer keeps ticking in its message loop,
                // recording the title of each form other than the test's and closing it, so Raise
                // can return.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    foreach (var open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        warning = open.Text;
                        open.Close();
                    }
                };
                timer.Start();

                var box = Find<TextEdit>(search);
                box.Text = "a";
                // One character followed by Return.
                Raise(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
                timer.Stop();

                Assert.False(started);
                // The caption is the Manager text for the warning key, not a slide text, and the
                // search must never have started.
                Assert.Equal(Language.CurrentLanguage(ShopperType.Manager, "CMDialogs_Warning"), warning);
            }
        }
    }
}
