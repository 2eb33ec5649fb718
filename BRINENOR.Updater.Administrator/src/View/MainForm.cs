/*
 * Implements IProfilerView with a tree and a details list. Every menu command runs through Item
 * and Run, which raise the matching event and show any exception as a message box so it never
 * escapes. Tree nodes carry their full path as Name, and folders carry an isSpecial bool as Tag.
 * Find takes the first node with a given path anywhere in the tree. A profile node's Name is its
 * files folder, whose parent directory holds the file named by ProfileFolder.ProfileXmlFile.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.View.Events;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.Administrator.View
{
    /// <summary>
    /// The administrator's main window: the profiles and their folders in a tree, the selected
    /// folder's folders and files in a list, and a menu raising each of the view's commands. Nodes
    /// and list items are keyed by their full path.
    /// </summary>
    public class MainForm : BaseForm, IProfilerView
    {
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, LabelEdit = true, HideSelection = false };
        private readonly ListView details = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
        private readonly ToolStripStatusLabel registeredTo = new ToolStripStatusLabel();
        /// <summary>
        /// These items are kept so that ApplyActionFilter and IsPasteEnabled can enable or disable
        /// them later.
        /// </summary>
        private ToolStripMenuItem newProfileItem, copyProfileItem, copyProfileContentItem, pasteItem;

        public event EventHandler<RepositoryEventArgs> SelectedFolderChanged;
        public event EventHandler<RepositoryEventArgs> NewProfile;
        public event EventHandler<ChangeNameEventArgs> RenameProfile;
        public event EventHandler<RepositoryEventArgs> DeleteProfile;
        public event EventHandler<RepositoryEventArgs> CleanupProfile;
        public event EventHandler<RepositoryEventArgs> AddFolder;
        public event EventHandler<ChangeNameEventArgs> RenameFolder;
        public event EventHandler<RepositoryEventArgs> DeleteFolder;
        public event EventHandler<FilesChangedEventArgs> AddFiles;
        public event EventHandler<FilesChangedEventArgs> DeleteFile;
        public event EventHandler SaveProfiles;
        public event EventHandler<ProfileSettingsEventArgs> EditConnectionSettings;
        public event EventHandler<ImportEventArgs> ImportProfile;
        public event EventHandler<PublishEventArgs> PublishProfile;
        public event EventHandler<RepositoryEventArgs> TestRunProfile;
        public event EventHandler<ExportEventArgs> CreateInstaller;
        public event EventHandler<FilesChangedEventArgs> CutFiles;
        public event EventHandler<FilesChangedEventArgs> CopyFiles;
        public event EventHandler<RepositoryEventArgs> PasteFiles;
        public event EventHandler<RepositoryEventArgs> ShowDeploymentDetails;
        public event EventHandler<RepositoryEventArgs> CopyProfileContent;
        public event EventHandler<FolderSelectionEventArgs> SelectFolders;

        public MainForm()
        {
            this.Text = "Profile administrator";
            this.Size = new System.Drawing.Size(900, 600);
            this.details.Columns.Add("Name", 300);
            this.details.Columns.Add("Modified", 150);
            this.details.Columns.Add("Size", 100);

            var menu = new MenuStrip();
            var file = Menu(menu, "&File");
            // Each command raises its event only if something subscribed; with no listener the
            // menu item does nothing.
            Item(file, "&Save", () => SaveProfiles?.Invoke(this, EventArgs.Empty));
            // The event fires only when the user picks a file with OK, and Prompt disposes the
            // dialog either way.
            Item(file, "&Import profile...", () => Prompt(new OpenFileDialog(), d => ImportProfile?.Invoke(this, new ImportEventArgs(d.FileName))));
            Item(file, "E&xit", Close);
            var profile = Menu(menu, "&Profile");
            // A new profile is requested with an empty path. Copy profile raises the same event
            // with the selected profile's path, so the path is what tells the two apart.
            newProfileItem = Item(profile, "&New profile", () => NewProfile?.Invoke(this, new RepositoryEventArgs(string.Empty)));
            copyProfileItem = Item(profile, "C&opy profile", () => NewProfile?.Invoke(this, new RepositoryEventArgs(SelectedProfilePath)));
            copyProfileContentItem = Item(profile, "Copy profile &content", () => CopyProfileContent?.Invoke(this, new RepositoryEventArgs(SelectedProfilePath)));
            Item(profile, "&Rename", () => EditName(SelectedProfilePath));
            Item(profile, "&Delete", DeleteSelectedProfile);
            Item(profile, "Clea&n up empty folders", () => CleanupProfile?.Invoke(this, new RepositoryEventArgs(SelectedProfilePath)));
            // Unlike the other profile commands, a missing selection is sent here as an empty
            // string instead of null.
            Item(profile, "Connection &settings...", () => EditConnectionSettings?.Invoke(this, new ProfileSettingsEventArgs(SelectedProfilePath ?? string.Empty)));
            Item(profile, "&Publish to folder...", () => PromptFolder(PublishTo));
            Item(profile, "Create &installer...", () => PromptFolder(CreateInstallerIn));
            Item(profile, "&Test run", () => TestRunProfile?.Invoke(this, new RepositoryEventArgs(SelectedProfilePath)));
            Item(profile, "Deployment de&tails", () => ShowDeploymentDetails?.Invoke(this, new RepositoryEventArgs(SelectedProfilePath)));
            var folder = Menu(menu, "F&older");
            // The new folder goes under the selected node, which may be a profile or a folder.
            // With nothing selected the path is null.
            Item(folder, "&New folder", () => AddFolder?.Invoke(this, new RepositoryEventArgs(SelectedPath)));
            Item(folder, "Add &special folders...", AddSpecialFolders);
            Item(folder, "&Rename", () => EditName(SelectedPath));
            Item(folder, "&Delete", DeleteSelectedFolder);
            Item(folder, "Add &files...", () => Prompt(new OpenFileDialog { Multiselect = true }, d => AddFilesFrom(d.FileNames)));
            Item(folder, "Cu&t", () => CutFiles?.Invoke(this, new FilesChangedEventArgs(SelectedFiles)));
            Item(folder, "&Copy", () => CopyFiles?.Invoke(this, new FilesChangedEventArgs(SelectedFiles)));
            pasteItem = Item(folder, "&Paste", () => PasteFiles?.Invoke(this, new RepositoryEventArgs(SelectedPath)));
            Item(folder, "Delete fi&les", () => DeleteFile?.Invoke(this, new FilesChangedEventArgs(SelectedFiles)));

            // The selected node's path is handed on through Run, so an error while loading that
            // folder shows as a message.
            this.tree.AfterSelect += (s, e) => Run(() => SelectedFolderChanged?.Invoke(this, new RepositoryEventArgs(e.Node.Name)));
            // Special folders, whose Tag is true, cannot be renamed. Profile nodes have no Tag and
            // stay editable.
            this.tree.BeforeLabelEdit += (s, e) => e.CancelEdit = e.Node.Tag is bool && (bool)e.Node.Tag;
            this.tree.AfterLabelEdit += TreeAfterLabelEdit;

            // Size is set before SplitterDistance, so the 300-pixel distance fits the container
            // while it is built and gives the tree the left side.
            var split = new SplitContainer { Size = this.ClientSize, Dock = DockStyle.Fill, SplitterDistance = 300 };
            split.Panel1.Controls.Add(this.tree);
            split.Panel2.Controls.Add(this.details);
            var status = new StatusStrip();
            status.Items.Add(this.registeredTo);
            // The split container is added first, so the status strip and menu, added later, dock
            // first along the bottom and top and the split fills what remains.
            this.Controls.Add(split);
            this.Controls.Add(status);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
        }

        public bool IsPasteEnabled
        {
            get { return this.pasteItem.Enabled; }
            set { this.pasteItem.Enabled = value; }
        }

        public bool IsProfilePasteEnabled { get; set; }

        /// <summary>The files folder of the profile that holds the selected node.</summary>
        public string SelectedProfilePath
        {
            get
            {
                // Climbs from the selected node to its root, so any selected folder yields its
                // profile's path. The result is null when nothing is selected.
                TreeNode node = this.tree.SelectedNode;
                while (node != null && node.Parent != null)
                    node = node.Parent;
                return node?.Name;
            }
        }

        public string SelectedPath
        {
            get { return this.tree.SelectedNode?.Name; }
        }

        /// <summary>The full paths of the folders and files selected in the details list.</summary>
        public string[] SelectedFiles
        {
            // Item Names hold the full paths set by DisplayFolderDetails and DisplayFilesDetails,
            // and an empty selection gives an empty array.
            get { return this.details.SelectedItems.Cast<ListViewItem>().Select(item => item.Name).ToArray(); }
        }

        public TreeView Tree
        {
            get { return this.tree; }
        }

        public ListView Details
        {
            get { return this.details; }
        }

        public string RegisteredTo
        {
            get { return this.registeredTo.Text; }
        }

        public bool IsNewProfileEnabled
        {
            get { return this.newProfileItem.Enabled; }
        }

        public void SetRegisterTo(string registeredTo)
        {
            this.registeredTo.Text = registeredTo;
        }

        public void ApplyActionFilter(ViewActionsStatus status)
        {
            this.newProfileItem.Enabled = status.AllowNewProfile;
            // Copying a profile and copying its content share one permission.
            this.copyProfileItem.Enabled = this.copyProfileContentItem.Enabled = status.AllowCopyProfile;
        }

        public void DisplayProfile(string name, string profilePath, DateTime lastUpdate, DateTime lastExportDate, string lastExportFolder)
        {
            // The profile's path becomes the node's key and the name its label.
            var node = this.tree.Nodes.Add(profilePath, name);
            node.ToolTipText = string.Format("Last update: {0}\nLast export: {1} to {2}", lastUpdate, lastExportDate, lastExportFolder);
        }

        /// <summary>A special folder is read-only: it keeps its name. A folder shown already stays once.</summary>
        public void DisplayFolder(string parentPath, string name, string path, bool isSpecial, string localPath)
        {
            TreeNode parent = Find(parentPath);
            // A folder whose parent is not shown yet is dropped, so parents must be displayed
            // before their children. A path that is already shown is not added twice.
            if (parent != null && Find(path) == null)
                parent.Nodes.Add(path, name).Tag = isSpecial;
        }

        public void DisplayFolderDetails(string directoryName, string directoryFullPath, DateTime lastWriteTime, bool isSpecial)
        {
            // Folders leave the size column empty, and the full path goes into Name for
            // SelectedFiles.
            this.details.Items.Add(new ListViewItem(new[] { directoryName, lastWriteTime.ToString(), "" }) { Name = directoryFullPath });
        }

        public void DisplayFilesDetails(string fileName, string fileFullPath, DateTime lastWriteTime, long size)
        {
            // The size is shown as the raw number passed in, for example 2048 with no unit.
            this.details.Items.Add(new ListViewItem(new[] { fileName, lastWriteTime.ToString(), size.ToString() }) { Name = fileFullPath });
        }

        public void EditName(string path)
        {
            TreeNode node = Find(path);
            if (node != null)
            {
                // Selecting the node first raises AfterSelect, so the details switch to it before
                // its label becomes editable.
                this.tree.SelectedNode = node;
                node.BeginEdit();
            }
        }

        public void Select(string path)
        {
            // A path that is not found clears the selection, since Find returns null.
            this.tree.SelectedNode = Find(path);
        }

        /// <summary>
        /// Gives the node its new path; a profile is shown by its folder's name, a folder by its own.
        /// The selected node's new path is handed on as the selected folder.
        /// </summary>
        public void Rename(string oldName, string newName)
        {
            TreeNode node = Find(oldName);
            if (node != null)
            {
                node.Name = newName;
                // Example: a profile renamed to C:\Repo\Sales\Files shows "Sales", taken from the
                // directory above, while a folder C:\Repo\Sales\Files\Docs shows "Docs".
                node.Text = Path.GetFileName(node.Parent == null ? Path.GetDirectoryName(newName) : newName);
                // Only the selected node triggers a reload of the details, under its new path.
                if (node == this.tree.SelectedNode)
                    SelectedFolderChanged?.Invoke(this, new RepositoryEventArgs(newName));
            }
        }

        public void Clear()
        {
            this.tree.Nodes.Clear();
            ClearDetails();
        }

        /// <summary>Removes what is shown below the node; the repository shows it again.</summary>
        public void Clear(string path)
        {
            // Only the node's children are removed; the node itself stays, and a path that is not
            // found is ignored.
            Find(path)?.Nodes.Clear();
        }

        public void ClearDetails()
        {
            this.details.Items.Clear();
        }

        public bool ShowConnectionSettings(ClientConnection clientConnection)
        {
            // True means the dialog has already written the edits into clientConnection.
            using (var form = new EditProfileForm(clientConnection))
                return form.ShowDialog(this) == DialogResult.OK;
        }

        /// <summary>Publishes the selected profile, as saved in its profile.xml, to the folder.</summary>
        public void PublishTo(string destinationPath)
        {
            // The profile file sits in the parent directory of the profile's files folder. With no
            // selection, GetDirectoryName receives null and returns null, so Path.Combine throws,
            // and Run shows that as an error.
            ProfileFolder profile = Repository.LoadProfileData(Path.Combine(Path.GetDirectoryName(SelectedProfilePath), ProfileFolder.ProfileXmlFile));
            PublishProfile?.Invoke(this, new PublishEventArgs(profile, destinationPath));
        }

        public void CreateInstallerIn(string destinationPath)
        {
            CreateInstaller?.Invoke(this, new ExportEventArgs(SelectedProfilePath, destinationPath));
        }

        public void AddFilesFrom(string[] files)
        {
            AddFiles?.Invoke(this, new FilesChangedEventArgs(files));
        }

        public void DeleteSelectedFolder()
        {
            TreeNode node = this.tree.SelectedNode;
            // Root nodes are profiles, so only folders are deleted here. The event is raised
            // before the node is removed, and selecting the parent reloads its details.
            if (node != null && node.Parent != null)
            {
                DeleteFolder?.Invoke(this, new RepositoryEventArgs(node.Name));
                this.tree.SelectedNode = node.Parent;
                node.Remove();
            }
        }

        public void DeleteSelectedProfile()
        {
            string path = SelectedProfilePath;
            if (path != null)
            {
                DeleteProfile?.Invoke(this, new RepositoryEventArgs(path));
                // The node is removed and the details cleared whatever the listener did. An
                // exception from the listener skips both, because Run catches it.
                Find(path)?.Remove();
                ClearDetails();
            }
        }

        /// <summary>
        /// Adds the special folders the user picks to the selected profile's files folder.
        /// </summary>
        public void AddSpecialFolders()
        {
            var selection = new FolderSelectionEventArgs();
            // The listener fills the selection and may set Cancel. Each chosen folder is then
            // raised as its own AddFolder under the profile, not under the selected folder.
            SelectFolders?.Invoke(this, selection);
            if (!selection.Cancel)
            {
                string profilePath = SelectedProfilePath;
                foreach (string folder in selection.SelectedFolders)
                    AddFolder?.Invoke(this, new RepositoryEventArgs(profilePath, folder));
            }
        }

        private void TreeAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The edit is undone when the label is null or empty, unchanged, or the rename failed.
            // The order means RenameNode runs only for a real new name.
            e.CancelEdit = string.IsNullOrEmpty(e.Label) || e.Label == e.Node.Text || !RenameNode(e.Node, e.Label);
        }

        /// <summary>
        /// A profile is renamed by its path, a folder by its parent's path; the repository then
        /// renames the node. False when the rename failed.
        /// </summary>
        public bool RenameNode(TreeNode node, string newName)
        {
            // A root node is a profile, and its event carries the profile's own path. A folder's
            // event carries its parent's path instead, and both carry the old label and the new
            // name.
            if (node.Parent == null)
                return Run(() => RenameProfile?.Invoke(this, new ChangeNameEventArgs(node.Name, node.Text, newName)));
            return Run(() => RenameFolder?.Invoke(this, new ChangeNameEventArgs(node.Parent.Name, node.Text, newName)));
        }

        private TreeNode Find(string path)
        {
            // Searches every level by key and takes the first match, while a null or empty path
            // returns null without searching.
            return string.IsNullOrEmpty(path) ? null : this.tree.Nodes.Find(path, true).FirstOrDefault();
        }

        private void PromptFolder(Action<string> command)
        {
            using (var dialog = new FolderBrowserDialog())
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    command(dialog.SelectedPath);
        }

        private void Prompt(OpenFileDialog dialog, Action<OpenFileDialog> command)
        {
            // The dialog passed in is disposed here whether or not the user chose OK.
            using (dialog)
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    command(dialog);
        }

        /// <summary>Runs a command; what fails is shown to the user.</summary>
        private bool Run(Action command)
        {
            try
            {
                // Returns true only when the command finished without throwing; RenameNode relies
                // on this to undo a failed label edit.
                command();
                return true;
            }
            catch (Exception ex)
            {
                // Only the message is shown, and the exception goes no further.
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private static ToolStripMenuItem Menu(MenuStrip menu, string text)
        {
            var item = new ToolStripMenuItem(text);
            menu.Items.Add(item);
            return item;
        }

        private ToolStripMenuItem Item(ToolStripMenuItem menu, string text, Action command)
        {
            var item = new ToolStripMenuItem(text);
            // Every menu command goes through Run, so no exception from a listener reaches the
            // menu.
            item.Click += (s, e) => Run(command);
            menu.DropDownItems.Add(item);
            return item;
        }
    }
}
