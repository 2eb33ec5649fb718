/*
 * Works the administrator's main window through its tree and menus against a profile folder made
 * fresh for each test. The constructor saves a Demo profile with one file, a.dotm, under
 * files\Word\Startup. Each test selects nodes, clicks menu items through Click, and checks both
 * the window and the folders and profile.xml on disk. Any modal dialog a click opens is closed by
 * ClosingDialogs, and its captions tell the test which message appeared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.ProfileManager;
using BRINENOR.Updater.Administrator.View;
using BRINENOR.Updater.CommonLibrary.Profile;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// The administrator's jobs as its start joins them: the Profiler presenter on the main
    /// window, opened on a profile folder, commands given through the window's menu. No licence
    /// file exists.
    /// </summary>
    [Collection("Updater")]
    public class AdministratorTests : System.IDisposable
    {
        /// <summary>
        /// Profile folder of this test, holding profile.xml and the files folder; renaming the
        /// profile moves it away.
        /// </summary>
        private readonly string root;
        private readonly MainForm form;

        public AdministratorTests()
        {
            root = UpdaterSandbox.NewFolder("admin");
            var profile = new ProfileFolder("Demo") { RootPath = root };
            // The trailing slash makes the Uri name a folder, so paths resolved against it go
            // inside it instead of replacing its last segment.
            profile.Connection.DefaultConnectionSettings.Source = new System.Uri(UpdaterSandbox.NewFolder("admin-repository") + "/");
            Repository.Save(profile);
            UpdaterSandbox.Write(root, @"files\Word\Startup\a.dotm", "a");
            form = new MainForm();
            // Load fills the form from the profile folder before the window is shown.
            new Profiler(root, form).Load();
            form.Show();
        }

        public void Dispose()
        {
            // Only the form is disposed; root stays on disk.
            form.Dispose();
        }

        private string Files
        {
            get { return Path.Combine(root, "files"); }
        }

        /// <summary>Runs the action; the dialogs it opens meanwhile are closed and their captions returned.</summary>
        public static List<string> ClosingDialogs(System.Action action)
        {
            var captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread's message loop, and a modal dialog runs
            // its own loop, so the 200 ms ticks still arrive while action is blocked inside the
            // dialog.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the modal forms first, because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    captions.Add(dialog.Text);
                    dialog.Close();
                }
            };
            timer.Start();
            action();
            // The timer is disposed once action returns, so dialogs opened later are left alone;
            // an action that opens no dialog gives an empty list.
            timer.Dispose();
            return captions;
        }

        /// <summary>Clicks Menu > Item as the user does.</summary>
        private static List<string> Click(Form form, string menu, string item)
        {
            // Menu texts are compared without the & that marks a shortcut key, so Folder matches
            // &Folder; First throws if no menu or item has the text.
            var items = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(m => m.Text.Replace("&", "") == menu).DropDownItems;
            // The item is found and clicked inside ClosingDialogs, so any dialog the click opens
            // is closed and its caption returned.
            return ClosingDialogs(() => items.Cast<ToolStripItem>().First(i => i.Text.Replace("&", "") == item).PerformClick());
        }

        private void SelectFile(string name)
        {
            // The selected list item is what the following file commands act on.
            form.Details.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
        }

        [Fact]
        public void OpensTheProfileUnregistered()
        {
            // The profile is the tree's only root node, and its first child is Word, the single
            // folder inside files. With no licence, the window shows Unregistered and disables New
            // profile.
            TreeNode profile = form.Tree.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Demo", profile.Text);
            Assert.Equal("Word", profile.Nodes[0].Text);
            Assert.Equal("Unregistered", form.RegisteredTo);
            Assert.False(form.IsNewProfileEnabled);

            // Selecting the files folder lists its contents in the details view.
            form.Select(Files);
            Assert.Equal(new[] { "Word" }, form.Details.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void SpecialFoldersNeedALicence()
        {
            form.Select(Files);
            // The refusal shows as a dialog whose caption contains Unregistered, and no folder is
            // added beside Word.
            Assert.Contains("Unregistered", Click(form, "Folder", "Add special folders..."));
            Assert.Equal(new[] { "Word" }, Directory.GetDirectories(Files).Select(Path.GetFileName));
        }

        [Fact]
        public void FoldersAreAddedRenamedAndDeleted()
        {
            form.Select(Files);
            // New folder creates the folder on disk and selects its node.
            Click(form, "Folder", "New folder");
            Assert.True(Directory.Exists(Path.Combine(Files, "New folder")));
            TreeNode added = form.Tree.SelectedNode;
            Assert.Equal("New folder", added.Text);

            // RenameNode renames the folder on disk and stores the new full path in the node's
            // Name, which the later Select uses.
            Assert.True(form.RenameNode(added, "Templates"));
            Assert.True(Directory.Exists(Path.Combine(Files, "Templates")));
            Assert.False(Directory.Exists(Path.Combine(Files, "New folder")));
            Assert.Equal(Path.Combine(Files, "Templates"), added.Name);

            form.Select(added.Name);
            Click(form, "Folder", "Delete");
            Assert.False(Directory.Exists(Path.Combine(Files, "Templates")));
            // After the delete, Word is again the only folder under the profile.
            Assert.Equal(new[] { "Word" }, form.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void RenamedFolderTakesTheFiles()
        {
            form.Select(Files);
            Click(form, "Folder", "New folder");
            // Files added after the rename must land in Letters, so the selected node has to
            // follow the new path.
            Assert.True(form.RenameNode(form.Tree.SelectedNode, "Letters"));
            form.AddFilesFrom(new[] { UpdaterSandbox.Write(UpdaterSandbox.NewFolder("outside"), "c.txt", "c") });
            Assert.Equal("c", File.ReadAllText(Path.Combine(Files, "Letters", "c.txt")));
        }

        /// <summary>The profile folder is renamed beside itself, and a reload finds it there.</summary>
        [Fact]
        public void ProfileIsRenamed()
        {
            string renamed = Path.Combine(Path.GetDirectoryName(root), "Renamed profile");
            form.Select(Files);
            // Renaming the root node renames the profile folder itself without showing any dialog,
            // and profile.xml in the renamed folder carries the new name.
            Assert.Empty(ClosingDialogs(() => form.RenameNode(form.Tree.Nodes[0], "Renamed profile")));
            Assert.False(Directory.Exists(root));
            Assert.Equal("Renamed profile", Repository.LoadProfileData(Path.Combine(renamed, "profile.xml")).Name);

            // Startup still holds a.dotm, so cleaning up empty folders keeps it, and the tree
            // shows the renamed profile.
            Click(form, "Profile", "Clean up empty folders");
            Assert.Equal("Renamed profile", form.Tree.Nodes.Cast<TreeNode>().Single().Text);
            Assert.True(File.Exists(Path.Combine(renamed, "files", "Word", "Startup", "a.dotm")));
        }

        [Fact]
        public void FilesAreAddedCutPastedAndDeleted()
        {
            string startup = Path.Combine(Files, "Word", "Startup");
            string outside = UpdaterSandbox.Write(UpdaterSandbox.NewFolder("outside"), "b.dotm", "b");
            form.Select(startup);
            // AddFilesFrom copies into the selected folder: b.dotm lands in Startup and appears in
            // the details list.
            form.AddFilesFrom(new[] { outside });
            Assert.Equal("b", File.ReadAllText(Path.Combine(startup, "b.dotm")));
            Assert.Contains("b.dotm", form.Details.Items.Cast<ListViewItem>().Select(i => i.Text));

            SelectFile("b.dotm");
            // Cut in Startup followed by Paste on the files folder moves b.dotm rather than
            // copying it.
            Click(form, "Folder", "Cut");
            form.Select(Files);
            Click(form, "Folder", "Paste");
            Assert.False(File.Exists(Path.Combine(startup, "b.dotm")));
            Assert.True(File.Exists(Path.Combine(Files, "b.dotm")));

            SelectFile("b.dotm");
            // Delete files removes the selected file both on disk and from the list.
            Click(form, "Folder", "Delete files");
            Assert.False(File.Exists(Path.Combine(Files, "b.dotm")));
            Assert.DoesNotContain("b.dotm", form.Details.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void SaveWritesTheProfile()
        {
            // With profile.xml deleted, the Save menu item alone must write it again.
            File.Delete(Path.Combine(root, "profile.xml"));
            Click(form, "File", "Save");
            Assert.Equal("Demo", Repository.LoadProfileData(Path.Combine(root, "profile.xml")).Name);
        }

        [Fact]
        public void PublishesToAFolderAndRecordsIt()
        {
            string destination = UpdaterSandbox.NewFolder("published");
            form.Select(Files);
            // PublishTo copies the profile into a folder named after it, with the files and a
            // compiled settings\filelist.xml. It also records the destination as LastExportFolder
            // in profile.xml.
            form.PublishTo(destination);
            Assert.Equal("a", File.ReadAllText(Path.Combine(destination, "Demo", "files", "Word", "Startup", "a.dotm")));
            Assert.True(File.Exists(Path.Combine(destination, "Demo", "settings", "filelist.xml")));
            Assert.Equal(destination, Repository.LoadProfileData(Path.Combine(root, "profile.xml")).LastExportFolder);
        }

        [Fact]
        public void CreatesAnInstaller()
        {
            string destination = UpdaterSandbox.NewFolder("installer");
            form.Select(Files);
            // The installer folder must get SDUpdater.msi and a non-empty install.bat.
            form.CreateInstallerIn(destination);
            Assert.True(File.Exists(Path.Combine(destination, "SDUpdater.msi")));
            Assert.NotEmpty(File.ReadAllText(Path.Combine(destination, "install.bat")));
        }

        /// <summary>The file list is compiled; opening it needs the desktop's file handler.</summary>
        [Fact]
        public void DeploymentDetailsCompileTheFileList()
        {
            form.Select(Files);
            // Click closes whatever dialog this opens, so the test checks only the compiled list
            // under root\settings.
            Click(form, "Profile", "Deployment details");
            Assert.Contains("a.dotm", File.ReadAllText(Path.Combine(root, "settings", "filelist.xml")));
        }
    }
}
