/*
 * Connects an IProfilerView to a profile Repository in both directions. Each view event goes to a
 * handler that calls the repository, and the repository's events come back as view updates that
 * display, rename or clear nodes. The folder picked in the view is kept in currentDirectory.
 * Adding, deleting and pasting files act on that folder, and RefreshSelectedDetails lists its
 * contents. Cut and copy store paths in a small clipboard until a paste. The license loaded at
 * construction controls new profiles, profile copying and special-folder selection; without a
 * license, those actions open the license dialog instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.View.Events;
using BRINENOR.Updater.Administrator.View;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Events;

namespace BRINENOR.Updater.Administrator.ProfileManager
{
    public class Profiler
    {
        /// <summary>
        /// States of the file and profile clipboards; None disables the matching paste command in
        /// the view.
        /// </summary>
        private enum FileOperation
        {
            None,
            Cut,
            Copy
        }

        /// <summary>
        /// Null means unregistered. ValidateLicense checks it, and the constructor uses it to build
        /// the action filter.
        /// </summary>
        private CommonLibrary.Product.License license;

        private IProfilerView view;

        /// <summary>
        /// Path of the folder last selected in the view, and the target for adding, deleting and
        /// pasting files. It stays null until the first selection.
        /// </summary>
        private string currentDirectory;

        private FileOperation pendingOperation;
        private FileOperation profilePendingOperation;

        /// <summary>
        /// Paths captured by the last cut or copy. They are kept after a copy is pasted so it can
        /// be pasted again, and cleared after a cut is pasted.
        /// </summary>
        private string[] pendingFiles;

        /// <summary>
        /// Path of the profile whose content was marked for copying.
        /// </summary>
        private string pendingCopiedProfile;

        private Repository repository;

        /// <summary>
        /// Loads the license and creates the repository. The other constructors chain here, so both
        /// fields exist before any handler is subscribed.
        /// </summary>
        public Profiler()
        {
            license = CommonLibrary.Product.License.Load();
            repository = new Repository();
        }

        /// <summary>
        /// The root directory is assigned only after the chained constructor has subscribed to the
        /// repository events.
        /// </summary>
        public Profiler(string rootDirectory, IProfilerView view)
            : this(view)
        {
            repository.RootDirectory = rootDirectory;
        }

        public Profiler(IProfilerView view)
            : this()
        {
            this.view = view;
            this.view.NewProfile += ViewNewProfile;
            this.view.RenameProfile += ViewRenameProfile;
            this.view.DeleteProfile += ViewDeleteProfile;
            this.view.CleanupProfile += ViewCleanupProfile;
            this.view.AddFolder += ViewAddFolder;
            this.view.DeleteFolder += ViewDeleteFolder;
            this.view.RenameFolder += ViewRenameFolder;
            this.view.SelectedFolderChanged += ViewSelectedFolderChanged;
            this.view.AddFiles += ViewAddFiles;
            this.view.SaveProfiles += ViewSaveProfile;
            this.view.EditConnectionSettings += ViewEditConnectionSettings;
            this.view.DeleteFile += ViewDeleteFile;
            this.view.PublishProfile += ViewPublishProfile;
            this.view.TestRunProfile += ViewTestRunProfile;
            this.view.ImportProfile += ViewImportProfile;
            this.view.CreateInstaller += ViewCreateInstaller;
            this.view.CopyFiles += ViewCopyFiles;
            this.view.CutFiles += ViewCutFiles;
            this.view.PasteFiles += ViewPasteFiles;
            this.view.CopyProfileContent += ViewCopyProfileContent;
            this.view.ShowDeploymentDetails += ViewShowDeploymentDetails;
            this.view.SelectFolders += view_SelectFolders;

            this.repository.FolderAdded += RepositoryFolderAdded;
            this.repository.FolderContentRemoved += RepositoryFolderContentRemoved;
            this.repository.ProfileAdded += RepositoryProfileAdded;
            this.repository.ProfileRemoved += RepositoryProfileRemoved;
            this.repository.ProfileRenamed += RepositoryProfileRenamed;
            this.repository.RepositoryCleared += RepositoryRepositoryCleared;
            this.repository.FolderRenamed += RepositoryFolderRenamed;
            this.repository.FolderContentChanged += RepositoryFolderContentChanged;
            this.repository.OverwriteFiles += RepositoryOverwriteFiles;

            // These go through the properties rather than the fields so that both paste commands
            // in the view start disabled.
            this.PendingOperation = FileOperation.None;
            this.ProfilePendingOperation = FileOperation.None;

            this.view.SetRegisterTo(this.license == null
                                        ? "Unregistered"
                                        : string.Format("Registered to {0}", this.license.Company));           

            // Only creating and copying profiles depend on the license here.
            var actions = new ViewActionsStatus
            {
                AllowCopyProfile = this.license != null,
                AllowNewProfile = this.license != null
            };
            this.view.ApplyActionFilter(actions);
        }

        /// <summary>
        /// Reloads the repository, whose content reaches the view through the repository event
        /// handlers. It then resets both clipboards, which also disables paste through the property
        /// setters.
        /// </summary>
        public void Load()
        {
            this.repository.Load();
            
            PendingOperation = FileOperation.None;
            ProfilePendingOperation = FileOperation.None;
        }

        /// <summary>
        /// After the cleanup the whole repository is reloaded, and the profile is selected again in
        /// the view.
        /// </summary>
        void ViewCleanupProfile(object sender, RepositoryEventArgs e)
        {
            this.repository.CleanupProfile(e.Path);
            this.repository.Load();
            this.view.Select(e.Path);
        }

        /// <summary>
        /// Setting e.Cancel tells the view to drop the request. The dialog's chosen folders are
        /// appended to e.SelectedFolders even when the dialog is cancelled, so Cancel must be
        /// checked first.
        /// </summary>
        void view_SelectFolders(object sender, FolderSelectionEventArgs e)
        {
            if (!ValidateLicense())
            {
                e.Cancel = true;
                return;
            }

            using (AddSpecialFolderForm form = new AddSpecialFolderForm())
            {
                form.Folders = license.AvailableFinalFolders;
                e.Cancel = form.ShowDialog() != DialogResult.OK;
                e.SelectedFolders.AddRange(form.SelectedFolders);
            }
        }

        /// <summary>
        /// The setter keeps the view's paste command in step: any value other than None enables it.
        /// </summary>
        private FileOperation PendingOperation
        {
            get
            {
                return this.pendingOperation;
            }
            set
            {
                this.pendingOperation = value;
                this.view.IsPasteEnabled = value != FileOperation.None;
            }
        }

        /// <summary>
        /// Same as PendingOperation, but for the profile-level paste command.
        /// </summary>
        private FileOperation ProfilePendingOperation
        {
            get
            {
                return this.profilePendingOperation;
            }
            set
            {
                this.profilePendingOperation = value;
                this.view.IsProfilePasteEnabled = value != FileOperation.None;
            }
        }

        #region Repository

        /// <summary>
        /// Sorts the clashing files by full path and then shows only their names, so files are
        /// grouped by folder first. For example, C:\a\z.txt and C:\b\a.txt are shown as z.txt,
        /// a.txt. Declining the dialog cancels the overwrite. The local view hides the field of the
        /// same name.
        /// </summary>
        void RepositoryOverwriteFiles(object sender, OverwriteFileEventArgs e)
        {
            var files = e.Files.OrderBy(file => file).Select(file => Path.GetFileName(file));
            using (IOverwriteConfirmationView view = new OverwriteConfirmationForm(files.ToList()))
                e.Cancel = !view.Show();
        }

        /// <summary>
        /// Refreshes only when the changed folder is the one being shown; the string comparison is
        /// exact and case-sensitive.
        /// </summary>
        void RepositoryFolderContentChanged(object sender, FolderEventArgs e)
        {
            if (this.currentDirectory == e.CurrentFolder.Path)
            {
                this.RefreshSelectedDetails();
            }
        }

        /// <summary>
        /// Besides renaming the node, this refreshes the detail list, which may include the renamed
        /// folder.
        /// </summary>
        void RepositoryFolderRenamed(object sender, FolderRenamedEventArgs e)
        {
            this.view.Rename(e.CurrentFolder.Path, e.NewName);
            this.RefreshSelectedDetails();
        }

        void RepositoryRepositoryCleared(object sender, EventArgs e)
        {
            this.view.Clear();
        }

        void RepositoryProfileRenamed(object sender, ProfileRenamedEventArgs e)
        {
            this.view.Rename(e.Profile.Path, e.NewPath);
        }

        void RepositoryProfileRemoved(object sender, ProfileEventArgs e)
        {
            this.view.Clear(e.Profile.Path);
        }

        void RepositoryProfileAdded(object sender, ProfileEventArgs e)
        {
            this.view.DisplayProfile(e.Profile.Name, e.Profile.Path, e.Profile.LastUpdate, e.Profile.LastExportDate, e.Profile.LastExportFolder);
        }

        void RepositoryFolderContentRemoved(object sender, FolderEventArgs e)
        {
            this.view.Clear(e.CurrentFolder.Path);
        }

        void RepositoryFolderAdded(object sender, FolderEventArgs e)
        {
            this.view.DisplayFolder(e.CurrentFolder.ParentFolder, e.CurrentFolder.Name, e.CurrentFolder.Path, e.CurrentFolder.IsReadOnly, e.LocalDestinationPath);
        }

        #endregion

        #region View

        /// <summary>
        /// Compiles the profile before opening its FileListPath with the program Windows associates
        /// with that file.
        /// </summary>
        void ViewShowDeploymentDetails(object sender, RepositoryEventArgs e)
        {
            ProfileFolder folder = repository[e.Path];
            Repository.Compile(folder);
            System.Diagnostics.Process.Start(folder.FileListPath);
        }

        /// <summary>
        /// Only records the profile path and enables the profile paste command; nothing is copied
        /// at this point.
        /// </summary>
        void ViewCopyProfileContent(object sender, RepositoryEventArgs e)
        {
            if (!ValidateLicense())
                return;

            this.ProfilePendingOperation = FileOperation.Copy;
            this.pendingCopiedProfile = e.Path;
        }

        /// <summary>
        /// Every selected path is checked before anything is recorded. A single special folder
        /// rejects the whole cut with an InvalidOperationException and leaves the previous
        /// clipboard as it was.
        /// </summary>
        void ViewCutFiles(object sender, FilesChangedEventArgs e)
        {
            foreach (string path in e.SelectedFiles)
            {
                if (this.repository.IsSpecialFolder(path))
                    throw new InvalidOperationException("You are not allowed to move default folders.");
            }

            this.pendingFiles = e.SelectedFiles;
            this.PendingOperation = FileOperation.Cut;
        }

        /// <summary>
        /// Pastes into currentDirectory. A copy leaves the clipboard filled so it can be pasted
        /// again. A cut moves the files once, then empties the clipboard and disables paste. If
        /// paths remain but PendingOperation is None, as after Load, nothing is pasted, but the
        /// details are still refreshed.
        /// </summary>
        void ViewPasteFiles(object sender, RepositoryEventArgs e)
        {
            if (this.pendingFiles != null && this.pendingFiles.Count() > 0)
            {
                switch (this.PendingOperation)
                {
                    case FileOperation.Copy:
                        this.repository.AddFiles(this.pendingFiles, this.currentDirectory);
                        break;

                    case FileOperation.Cut:
                        this.repository.MoveFiles(this.pendingFiles, this.currentDirectory);
                        this.pendingFiles = null;
                        this.PendingOperation = FileOperation.None;
                        break;
                }

                this.RefreshSelectedDetails();
            }
        }

        /// <summary>
        /// Unlike a cut, a copy does not check for special folders.
        /// </summary>
        void ViewCopyFiles(object sender, FilesChangedEventArgs e)
        {
            this.pendingFiles = e.SelectedFiles;
            this.PendingOperation = FileOperation.Copy;
        }

        void ViewImportProfile(object sender, ImportEventArgs e)
        {
        }

        void ViewPublishProfile(object sender, PublishEventArgs e)
        {
            this.repository.Publish(e.ProfileInfo, e.DestinationPath);
        }

        void ViewTestRunProfile(object sender, RepositoryEventArgs e)
        {
          if(!String.IsNullOrEmpty(e.Path ))
            {   
                ProfileFolder info = repository[e.Path];
                if (info != null)
                {
                    System.Threading.ManualResetEvent wait = new System.Threading.ManualResetEvent(false);
                }
            }
        }

        void ViewCreateInstaller(object sender, ExportEventArgs e)
        {
            this.repository.ExportInstaller(e.ProfilePath, e.DestinationPath);
        }

        void ViewDeleteFile(object sender, FilesChangedEventArgs e)
        {
            this.repository.DeleteFiles(e.SelectedFiles, this.currentDirectory);
        }

        /// <summary>
        /// If no profile exists at the path, a new one is created and configured. The name is
        /// copied into the connection before the dialog opens so it can be edited there. It is
        /// copied back and saved only when the dialog is confirmed.
        /// </summary>
        void ViewEditConnectionSettings(object sender, ProfileSettingsEventArgs e)
        {
            ProfileFolder folder = this.repository[e.ProfilePath];

            if (folder == null)
                folder = this.repository.Create();

            folder.Connection.ProfileName = folder.Name;
            if (this.view.ShowConnectionSettings(folder.Connection))
            {
                folder.Name = folder.Connection.ProfileName;
                Repository.Save(folder);
            }
        }

        void ViewSaveProfile(object sender, EventArgs e)
        {
            this.repository.Save();
        }

        void ViewAddFiles(object sender, FilesChangedEventArgs e)
        {
            this.repository.AddFiles(e.SelectedFiles, this.currentDirectory);                              
            
        }

        /// <summary>
        /// The selected path becomes the target of later file operations.
        /// </summary>
        void ViewSelectedFolderChanged(object sender, RepositoryEventArgs e)
        {
            this.currentDirectory = e.Path;
            this.RefreshSelectedDetails();
        }

        /// <summary>
        /// Does nothing when currentDirectory is null or does not exist, so the old details stay on
        /// screen. Otherwise it lists the folder's immediate subfolders, marking special ones, and
        /// then its non-hidden files with their sizes.
        /// </summary>
        private void RefreshSelectedDetails()
        {
            if (Directory.Exists(this.currentDirectory))
            {
                DirectoryInfo info = new DirectoryInfo(this.currentDirectory);

                this.view.ClearDetails();
                foreach(DirectoryInfo folder in info.EnumerateDirectories("*", SearchOption.TopDirectoryOnly))
                    this.view.DisplayFolderDetails(folder.Name, folder.FullName, folder.LastWriteTime, this.repository.IsSpecialFolder(folder.FullName));
                

                var files = info.EnumerateFiles().Where(s => !s.Attributes.HasFlag(FileAttributes.Hidden));
                foreach (FileInfo file in files) 
                    this.view.DisplayFilesDetails(file.Name, file.FullName, file.LastWriteTime, file.Length);
            }
        }

        void ViewRenameFolder(object sender, ChangeNameEventArgs e)
        {
            this.repository.RenameFolder(e.Path, e.OldName, e.NewName);
        }

        void ViewDeleteFolder(object sender, RepositoryEventArgs e)
        {
            this.repository.DeleteFolder(e.Path);
        }

        /// <summary>
        /// When no name was given, the view is put into name editing on the new folder.
        /// </summary>
        void ViewAddFolder(object sender, RepositoryEventArgs e)
        {
            var newFolder = this.repository.AddFolder(e.Path, e.Name);
            if (String.IsNullOrEmpty(e.Name))
                this.view.EditName(newFolder.Path);
        }

        void ViewDeleteProfile(object sender, RepositoryEventArgs e)
        {
            this.repository.DeleteProfile(e.Path);
        }

        void ViewRenameProfile(object sender, ChangeNameEventArgs e)
        {
            this.repository.RenameProfile(e.Path, e.NewName);
        }

        /// <summary>
        /// An empty path creates a blank profile; otherwise the new profile is created from the
        /// profile at that path. In both cases the view then starts name editing on it.
        /// </summary>
        void ViewNewProfile(object sender, RepositoryEventArgs e)
        {
            if (!ValidateLicense())
                return;

            ProfileFolder newProfile = null;
            if (string.IsNullOrEmpty(e.Path))
            {
                newProfile = this.repository.Create();
            }
            else
            {
                newProfile = this.repository.Create(this.repository[e.Path]);
            }

            this.view.EditName(newProfile.Path);
        }

        /// <summary>
        /// The result is fixed before the license dialog is shown, so registering in that dialog
        /// does not unlock the current action.
        /// </summary>
        private bool ValidateLicense()
        {
            var result = this.license != null;
            if (!result)
                using (LicenseForm form = new LicenseForm())
                    form.ShowDialog();
            return result;
        }
        #endregion
    }
}
