/*
 * Drives the slide pane through the entry points PowerPoint would use: ribbon callbacks such as
 * taskPaneBtn_Click and singleTagButton_Click, and the controls' protected On... methods, which
 * Raise calls by reflection. Most tests first call Repository, which saves a three-slide
 * sales.pptx under a Library folder and points the user's registry value at that folder's parent.
 * OpenPane then docks the ribbon's NavigationControl in a shown Form. Dialogs are answered in
 * session.Run callbacks, and background thumbnail loading is waited out with session.Wait. Dispose
 * removes the registry value, so each test starts without a repository.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Win32;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.UserInterface;
using BRINENOR.EngineComponents.UserInterface.Controls;
using BRINENOR.EngineComponents.UserInterface.Dialogs;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using static Tests.ControlTree;

namespace Tests.PresentationEngine
{
    /// <summary>
    /// The slide pane's jobs, from the ribbon's button and context menu as PowerPoint calls them,
    /// over a repository folder (the user's registry value names its parent) with one presentation.
    /// </summary>
    [Collection("Configurations")]
    public class SlidePaneTests : IDisposable
    {
        /// <summary>The pane's controls keep the session's window-thread context (Mono's own posts to another test's thread).</summary>
        public SlidePaneTests() => WindowsFormsSynchronizationContext.AutoInstall = false;

        /// <summary>
        /// Runs after every test, whether it passed or not, and undoes both the constructor's
        /// switch and the registry write that Repository makes.
        /// </summary>
        public void Dispose()
        {
            WindowsFormsSynchronizationContext.AutoInstall = true;
            // Opens the same subkey path Repository writes, with the leading backslash stripped so
            // the path is relative to HKEY_CURRENT_USER. key?. covers a test that never created
            // the subkey, and false keeps DeleteValue quiet when the value is absent.
            using (var key = Registry.CurrentUser.OpenSubKey(ShopperType.Slide.ValroTorKey().TrimStart('\\'), true))
                key?.DeleteValue("Repository", false);
        }

        [Fact]
        public void SlideShopperButtonOpensOneSlidePaneInTheActiveWindow()
        {
            using (var session = new AddInSession())
            {
                // Clicking twice checks that a second press neither adds another pane nor hides
                // the first one.
                session.Ribbon.taskPaneBtn_Click(session.Control("slideShopperBtn"));
                session.Ribbon.taskPaneBtn_Click(session.Control("slideShopperBtn"));

                // Single fails on zero panes as well as on two, so this also proves that the first
                // click created one.
                var pane = session.AddIn.CustomTaskPanes.Single();
                Assert.True(pane.Visible);
                // The pane hosts the very control the ribbon exposes, which the other tests reach
                // through SlideNavigationControl.
                Assert.Same(session.Ribbon.SlideNavigationControl, pane.Control);
            }
        }

        [Fact]
        public void SelectingAPresentationOfTheRepositoryShowsItsSlides()
        {
            using (var session = new AddInSession())
            using (var window = new Form())
            {
                Repository(session);
                var pane = OpenPane(session, window);

                // SelectPresentation has already waited until three items exist, so the titles can
                // be compared at once.
                var preview = SelectPresentation(session, pane);

                // Titles come in the deck's slide order, and Trim leaves only the text that
                // Repository wrote.
                Assert.Equal(new[] { "Annual sales", "Sales by region", "Hiring plan" }, Items(preview).Select(i => i.DescriptionOnly.Trim()));
                // Thumbnails load after the items appear, so they get up to 20000 ms; the
                // assertion after the wait is what fails if some never arrive.
                session.Wait(20000, () => Items(preview).All(i => i.HasImage));
                Assert.All(Items(preview), i => Assert.True(i.HasImage));
            }
        }

        [Fact]
        public void InsertingASlideAddsItWithItsTagsAfterTheSelectedSlide()
        {
            using (var session = new AddInSession())
            using (var window = new Form())
            {
                // The active deck now has two slides with slide 1 selected, and the pane shows the
                // three repository slides.
                var preview = SalesBesideTwoSlides(session, window);

                // Both options are on, so the inserted slide should carry the tags that keeping
                // source formatting and linking to the source add.
                Find<CheckBox>(preview, c => c.Name == "keepSourceCheckBox").Checked = true;
                Find<CheckBox>(preview, c => c.Name == "linkToSourceCheckBox").Checked = true;
                var item = Items(preview).First();
                // The click makes the item current and the double click inserts it, the same order
                // a user's double click produces.
                Raise(item, "OnClick", EventArgs.Empty);
                Raise(item, "OnDoubleClick", EventArgs.Empty);

                // Inserting must not leave the source presentation open beside the active one.
                Assert.Equal(1, session.App.Presentations.Count);
                Assert.Equal(3, session.Presentation.Slides.Count);
                // The new slide lands at index 2, right after the selected slide 1; the blank
                // slide moves to index 3.
                var inserted = session.Presentation.Slides[2];
                Assert.Equal("Annual sales", inserted.Shapes[1].TextFrame.TextRange.Text);
                // The source slide's name carried its tags followed by its ID, and the inserted
                // slide keeps those tags in its own name.
                Assert.Contains("#[Finance] #[Sales]", inserted.Name);
                // Owner is the custom tag that Repository put on the source's first slide, so
                // slide tags travel with the inserted slide.
                Assert.Equal("Finance team", inserted.Tags["Owner"]);
                Assert.NotEmpty(inserted.Tags["GuidProperty"]);
                Assert.NotEmpty(inserted.Tags["KeepSourceFormatting"]);
            }
        }

        [Fact]
        public void ReplacingPutsTheChosenSlideInPlaceOfTheSelectedOne()
        {
            using (var session = new AddInSession())
            using (var window = new Form())
            {
                var preview = SalesBesideTwoSlides(session, window);

                // The second item is "Sales by region", and clicking it makes it the slide to put
                // in place.
                Raise(Items(preview).ElementAt(1), "OnClick", EventArgs.Empty);
                // The replace item acts on the slide selected in the active deck, which is slide
                // 1.
                Find<MenuStrip>(preview, m => m.Name == "handleMenuStrip").Items["replaceObjectMenuItem"].PerformClick();

                // Replacing keeps the count at two, because the selected slide is swapped rather
                // than added beside.
                Assert.Equal(2, session.Presentation.Slides.Count);
                Assert.Equal("Sales by region", session.Presentation.Slides[1].Shapes[1].TextFrame.TextRange.Text);
            }
        }

        [Fact]
        public void TheTreesEntriesCopyAPresentationToTheActiveOneAndOpenACopyOfIt()
        {
            using (var session = new AddInSession())
            using (var window = new Form())
            {
                var source = Repository(session);
                var tree = Find<TreeView>(OpenPane(session, window));
                // Nodes flattens the whole tree, so the file is found whatever folder node it sits
                // under.
                var node = Nodes(tree.Nodes).Single(n => n.Text == "sales.pptx");
                // A right click on the node is raised first, as a user does before using the
                // node's context menu.
                Raise(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0));
                // The copied slides are expected after the selected slide, so slide 1 is selected
                // before copying.
                session.Presentation.Slides[1].Select();

                node.ContextMenuStrip.Items["copyToActivePresentationMenuItem"].PerformClick();
                // Skip(1) passes over the deck's own first slide; the three copied slides follow
                // it in source order.
                Assert.Equal(new[] { "Annual sales", "Sales by region", "Hiring plan" },
                    session.Presentation.Slides.Cast<PowerPoint.Slide>().Skip(1).Select(s => s.Shapes[1].TextFrame.TextRange.Text));

                // Opening as a copy must not open the repository file itself, so the active
                // presentation's path differs from source while its slide count matches.
                node.ContextMenuStrip.Items["openAsCopyMenuItem"].PerformClick();
                var copy = session.App.ActivePresentation;
                Assert.NotEqual(source, copy.FullName);
                Assert.Equal(3, copy.Slides.Count);
            }
        }

        [Fact]
        public void ATaggedSelectionAndAnAdminMetaPresentationShowTheirNotices()
        {
            using (var session = new AddInSession())
            {
                // The repository is set up so the pane has content when the tag notice opens its
                // tags tab.
                Repository(session);
                var slide = session.Presentation.Slides[1];
                // Uses the same name layout as Repository: a leading space, the tags, then the
                // slide ID.
                slide.Name = " #[Sales] " + slide.SlideID;
                slide.Select();

                // the tag notice's search opens the pane's tags tab
                Find<Button>(Application.OpenForms.OfType<TagNotificationDialog>().Last(), b => b.Name == "searchByTagBtn").PerformClick();
                // The notice's search button switches the pane to its tags page, which
                // SelectedTabPage names.
                Assert.Equal("tagsPage", Find<SdXtraTabControl>(session.Ribbon.SlideNavigationControl).SelectedTabPage.Name);

                var admin = session.App.Presentations.Add();
                // This tag marks the presentation as an admin meta presentation. The file is
                // saved, closed and opened again, so the add-in sees it being opened.
                admin.Tags.Add("AdminMetaPresentation", "1");
                admin.SaveAs(Path.Combine(session.Folder, "admin.pptx"));
                admin.Close();
                session.App.Presentations.Open(Path.Combine(session.Folder, "admin.pptx"));
                // Single asserts that exactly one notification form is open.
                var bar = Application.OpenForms.OfType<PowerAdminNotification>().Single();
                Assert.True(bar.Visible);
                // Disposing the form keeps it out of Application.OpenForms for later tests.
                bar.Dispose();
            }
        }

        [Fact]
        public void TheTagNoticeSaysWhetherTheSlideOrTheShapeCarriesTheTags()
        {
            using (var session = new AddInSession())
            {
                var slide = session.Presentation.Slides[1];
                slide.Name = " #[Sales] " + slide.SlideID;
                slide.Select();
                // Selecting a tagged slide shows the notice with the slide wording.
                Assert.Equal("This slide contains tags. Search button to find relevant slides.", Notice());

                var shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 40);
                // A tag in the shape's name, laid out like slide names, switches the notice to the
                // shape wording once the shape is selected.
                shape.Name = " #[Logo] Picture";
                shape.Select();
                Assert.Equal("This shape contains tags. Search button to find relevant images.", Notice());
            }

            // Reads the newest notice, because Last picks the TagNotificationDialog opened most
            // recently.
            string Notice() => Find<Control>(Application.OpenForms.OfType<TagNotificationDialog>().Last(), c => c.Name == "messageLabel").Text;
        }

        [Fact]
        public void ARepositoryAddedInThePaneCanBeDeletedThere()
        {
            using (var session = new AddInSession())
            using (var window = new Form())
            {
                Repository(session);
                // Creates a separate folder with one presentation, so the added repository differs
                // from the one in the registry.
                var folder = Tests.Updater.UpdaterSandbox.NewFolder("customers");
                session.SavePresentation(Path.Combine(folder, "customers.pptx"), "Customer deck");
                var pane = OpenPane(session, window);
                // The name typed here is what the repository combo box should show after the add.
                Find<HintTextBox>(pane, b => b.Name == "repositoryNameBox").Text = "Customers";

                // the folder is chosen in the folder dialog and confirmed
                session.Run(() => Find<SimpleButton>(pane, b => b.Name == "addRepositoryBtn").PerformClick(), dialog =>
                {
                    ((FolderBrowserDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).SelectedPath = folder;
                    // OK confirms the folder set just above. The dialog form's private field owner
                    // holds the FolderBrowserDialog; Run's callback receives the form, not that
                    // component, so SelectedPath is reached by reflection, which throws if the
                    // field is absent.
                    Find<Button>(dialog, b => b.Text == "OK").PerformClick();
                });
                // The new repository becomes the current one and is shown under the typed name.
                Assert.Equal("Customers", Find<ComboBox>(pane, c => c.Name == "repositoryComboBox").Text);
                var delete = Find<SimpleButton>(pane, b => b.Name == "deleteRepositoryBtn");
                // The delete button is enabled for the repository just added.
                Assert.True(delete.Enabled);

                session.Run(() => delete.PerformClick());
                // After the delete, no entry of Settings.Instance.CustomRepositories may point at
                // the folder.
                Assert.DoesNotContain(BRINENOR.EngineComponents.Configurations.Models.Settings.Instance.CustomRepositories, r => r.Path == folder);
            }
        }

        [Fact]
        public void SearchingATagFromTheContextMenuOpensTheTagsTabWithItsSlides()
        {
            using (var session = new AddInSession())
            {
                // The Repository deck holds the tagged slides that the search is expected to list.
                Repository(session);
                var slide = session.Presentation.Slides[1];
                slide.Name = " #[Sales] " + slide.SlideID;
                slide.Select();

                // GetTagsMenuContent returns the XML of a dynamic ribbon menu. Each element's
                // label is a tag of the selected slide, and its id and tag attributes are what the
                // ribbon passes back on a click.
                var menu = XElement.Parse(session.Ribbon.GetTagsMenuContent(session.Control("SearchTag1", "Slide")));
                var sales = menu.Elements().Single(e => (string)e.Attribute("label") == "Sales");
                // With a tagged slide selected, the context-menu entry reports itself enabled.
                Assert.True(session.Ribbon.GetContextMenuEnabled(session.Control("SearchTag1", "Slide")));
                // The click callback gets a control built from the element's own id and tag, as
                // the ribbon would build it.
                session.Ribbon.singleTagButton_Click(session.Control((string)sales.Attribute("id"), (string)sales.Attribute("tag")));

                var tabs = Find<SdXtraTabControl>(session.Ribbon.SlideNavigationControl);
                Assert.Equal("tagsPage", tabs.SelectedTabPage.Name);
                var result = tabs.SelectedTabPage.Controls.OfType<PreviewIconsUserControl>().Single();
                // every slide of the deck that carries the tag
                session.Wait(20000, () => Items(result).Count() == 2);
                Assert.Equal(new[] { "Annual sales", "Sales by region" }, Items(result).Select(i => i.DescriptionOnly.Trim()));
            }
        }

        [Fact]
        public void CheckForUpdatesOffersAChangedLinkedSlideAndRevertPutsTheSourceBack()
        {
            using (var session = new AddInSession())
            using (var window = new Form())
            {
                // source is the full path of sales.pptx, recorded below as the linked slide's
                // source.
                var source = Repository(session);
                var linked = session.Presentation.Slides[1];
                // The stored checksum is a plain string rather than the source slide's own, so the
                // check sees the source as changed. 256 is the ID of the source slide that revert
                // brings back, whose text is "Annual sales".
                linked.Tags.Add("GuidProperty", session.Presentation.AddSourceProperty(source, 256, linked.SlideID, "checksum when inserted"));
                // The deck is saved and reopened, so from here on deck, not session.Presentation,
                // is the presentation the steps work on.
                session.Presentation.SaveAs(Path.Combine(session.Folder, "linked.pptx"));
                session.Presentation.Close();
                var deck = session.App.Presentations.Open(Path.Combine(session.Folder, "linked.pptx"));
                var slide = deck.Slides[1];
                var pane = OpenPane(session, window);

                // Set inside the dialog callback to the title of the update dialog, the only
                // dialog type handled there.
                string offered = null;
                var messages = session.Run(() => Find<SimpleButton>(pane, b => b.Name == "checkUpdatesButton").PerformClick(), dialog =>
                {
                    // Any other dialog is left for Run to handle.
                    if (!(dialog is UpdateSlideDialogBox)) return;
                    offered = dialog.Text;
                    // Skip declines the update, so the slide stays as it is for the revert below.
                    Find<MenuStrip>(dialog).Items.Cast<ToolStripItem>().Single(i => i.Name == "skipToolStripMenuItem").PerformClick();
                });
                // The dialog is titled with the linked slide's title, as SlideTitle reads it.
                Assert.Equal(slide.SlideTitle(), offered);
                // Run's result holds exactly one entry.
                Assert.Single(messages);

                // Mono leaves the other windows disabled when a dialog ends by disposing itself; Windows enables them again.
                window.Enabled = true;
                // Revert acts on the selected slide, so slide 1 is selected again after the
                // dialog.
                slide.Select();
                Find<SimpleButton>(pane, b => b.Name == "revertOriginalButton").PerformClick();

                // The revert must not leave the source presentation open.
                Assert.Equal(1, session.App.Presentations.Count);
                var reverted = deck.Slides[1];
                // The slide shows the source slide's text again and stays linked through its
                // GuidProperty tag.
                Assert.Equal("Annual sales", reverted.Shapes[1].TextFrame.TextRange.Text);
                Assert.NotEmpty(reverted.Tags["GuidProperty"]);
                session.Wait(600); // the slides are redrawn after the revert
            }
        }

        /// <summary>The repository folder "Library" with sales.pptx: three slides, two tagged Sales.</summary>
        private static string Repository(AddInSession session)
        {
            // FullName gives the folder's absolute path, which the saved file path is built on.
            var library = Directory.CreateDirectory(Path.Combine(session.Folder, "Library")).FullName;
            var path = Path.Combine(library, "sales.pptx");
            var presentation = session.App.Presentations.Add();
            // Each entry is "title|tags" and is split into slide[0] and slide[1]; for example,
            // "Sales by region|#[Sales]" gives the title "Sales by region" and the tags
            // "#[Sales]".
            foreach (var slide in new[] { "Annual sales|#[Finance] #[Sales]", "Sales by region|#[Sales]", "Hiring plan|#[People]" }.Select(s => s.Split('|')))
            {
                // Slides.Count + 1 appends each slide after the previous one, keeping the listed
                // order.
                var added = presentation.Slides.Add(presentation.Slides.Count + 1, PowerPoint.PpSlideLayout.ppLayoutText);
                added.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 40).TextFrame.TextRange.Text = slide[0];
                // Slide names take the form of a space, the tags, a space and the slide ID; the ID
                // keeps names distinct when two slides share tags.
                added.Name = " " + slide[1] + " " + added.SlideID;
                ((PowerPoint.SlideClass)added).Notes = slide[0] + " " + slide[1] + "\r";
            }
            // Only the first slide gets Owner, which the insert test expects to be carried over.
            presentation.Slides[1].Tags.Add("Owner", "Finance team");
            presentation.SaveAs(path);
            presentation.Close();
            // Adding the presentation made it the active one, so the session's window is activated
            // again; the tests treat session.Presentation as the active deck.
            session.Presentation.Windows[1].Activate();
            // The value names session.Folder, the parent of Library, so the pane's tree shows
            // Library with sales.pptx under it.
            using (var key = Registry.CurrentUser.CreateSubKey(ShopperType.Slide.ValroTorKey().TrimStart('\\')))
                key.SetValue("Repository", session.Folder);
            // Returns the full path of sales.pptx for tests that compare against the source file.
            return path;
        }

        /// <summary>The slide pane opened by its button, shown docked in the presentation's window.</summary>
        private static NavigationControl OpenPane(AddInSession session, Form window)
        {
            // Calls the same ribbon callback the button uses, so the ribbon creates its own pane
            // control.
            session.Ribbon.taskPaneBtn_Click(session.Control("slideShopperBtn"));
            var pane = session.Ribbon.SlideNavigationControl;
            // Docked in a shown form, so the pane's controls are created and laid out as they
            // would be in a task pane.
            pane.Dock = DockStyle.Fill;
            window.Controls.Add(pane);
            window.Show();
            return pane;
        }

        /// <summary>Clicks sales.pptx in the repository tree; its slides come on the preview tab.</summary>
        /// <summary>The pane shows sales.pptx's slides; the active presentation has two slides and the first is selected.</summary>
        private static PreviewIconsUserControl SalesBesideTwoSlides(AddInSession session, Form window)
        {
            // SelectPresentation runs before the blank slide is added, so the pane already shows
            // the three slides of sales.pptx.
            Repository(session);
            var preview = SelectPresentation(session, OpenPane(session, window));
            // Inserts a blank slide at position 2, after the session deck's first slide.
            session.Presentation.Slides.Add(2, PowerPoint.PpSlideLayout.ppLayoutBlank);
            // Selecting slide 1 makes it the target of insert and replace.
            session.Presentation.Slides[1].Select();
            return preview;
        }

        private static PreviewIconsUserControl SelectPresentation(AddInSession session, NavigationControl pane)
        {
            var tree = Find<TreeView>(pane);
            var node = Nodes(tree.Nodes).Single(n => n.Text == "sales.pptx");
            // SelectedNode is set and OnAfterSelect is raised with ByMouse, the action a user's
            // click reports, so the pane handles it as a user's choice.
            tree.SelectedNode = node;
            Raise(tree, "OnAfterSelect", new TreeViewEventArgs(node, TreeViewAction.ByMouse));
            // Selecting a presentation switches the tab control to the page that holds the preview
            // control; Single fails if that page has none or several.
            var preview = Find<SdXtraTabControl>(pane).SelectedTabPage.Controls.OfType<PreviewIconsUserControl>().Single();
            // Waits up to 20000 ms for three items, one for each slide of sales.pptx.
            session.Wait(20000, () => Items(preview).Count() == 3);
            return preview;
        }

        /// <summary>
        /// Yields only the ItemControl children of the first flow panel, in the order the pane
        /// shows them.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<ItemControl> Items(PreviewIconsUserControl preview) =>
            preview.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<ItemControl>();

        /// <summary>
        /// Flattens the tree depth-first with each parent before its children; for example, Library
        /// with the child sales.pptx yields Library, then sales.pptx.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary>What Windows Forms does for the user's mouse: the control's own On... method.</summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            // GetMethod looks for a non-public instance method whose single parameter has exactly
            // e's runtime type, so OnNodeMouseClick is found through TreeNodeMouseClickEventArgs.
            // If no such method exists, GetMethod returns null and the Invoke call throws.
            try
            {
                control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
            }
            catch (TargetInvocationException invocation)
            {
                // Rethrows the handler's own exception with its stack trace, so an assertion or
                // error inside the handler surfaces as itself rather than wrapped in
                // TargetInvocationException.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(invocation.InnerException).Throw();
            }
        }
    }
}
