/*
 * Adapts the profile-editing view contract for a lightweight host that shows no profile tree or
 * details, so most display, clear, rename and selection calls do nothing and the paste flags are
 * fixed. The only interactive piece is the connection-settings dialog, which is shown modally and
 * reports whether the user confirmed it. Other code in the same assembly drives the presenter by
 * calling the internal On methods, which turn plain arguments into event-argument objects and
 * raise the matching view events. Since a C# event can only be raised by its declaring class, only
 * the events that have an On method here can ever fire.
 */
using System;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator;
using BRINENOR.Updater.Administrator.View.Events;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.View;

namespace BRINENOR.Updater.ContentInitializer
{
    public class AdminLiteProfileView : IProfilerView
    {
        /// <summary>
        /// Presenter code subscribes to these; each is raised only through one of the internal On
        /// methods further down.
        /// </summary>
        public event EventHandler<RepositoryEventArgs> SelectedFolderChanged;
        public event EventHandler<RepositoryEventArgs> NewProfile;
        public event EventHandler<ChangeNameEventArgs> RenameProfile;
        public event EventHandler<RepositoryEventArgs> DeleteProfile;
        public event EventHandler<RepositoryEventArgs> CleanupProfile;
        public event EventHandler<RepositoryEventArgs> AddFolder;
        public event EventHandler<ChangeNameEventArgs> RenameFolder;
        public event EventHandler<RepositoryEventArgs> DeleteFolder;
        public event EventHandler<FilesChangedEventArgs> AddFiles;
        public event EventHandler<RepositoryEventArgs> RefreshFolder;
        public event EventHandler<FilesChangedEventArgs> DeleteFile;
        public event EventHandler SaveProfiles;
        public event EventHandler<ProfileSettingsEventArgs> EditConnectionSettings;

        public event EventHandler<ExportEventArgs> ExportProfile;
        public event EventHandler<ImportEventArgs> ImportProfile;
        public event EventHandler<PublishEventArgs> PublishProfile;
        public event EventHandler<RepositoryEventArgs> TestRunProfile;
        public event EventHandler<ExportEventArgs> CreateInstaller;
        public event EventHandler<FilesChangedEventArgs> CutFiles;
        public event EventHandler<FilesChangedEventArgs> CopyFiles;
        public event EventHandler<RepositoryEventArgs> PasteFiles;
        public event EventHandler<RepositoryEventArgs> ShowDeploymentDetails;
        public event EventHandler<RepositoryEventArgs> CopyProfileContent;
        public event EventHandler<RepositoryEventArgs> PasteAddProfileContent;
        public event EventHandler<RepositoryEventArgs> PasteClearProfileContent;
        public event EventHandler<FolderSelectionEventArgs> SelectFolders;
        public event EventHandler<UploadEventArgs> UploadPublishedProfile;

        /// <summary>
        /// Always reports false, and the setter throws the assigned value away, so nothing can
        /// switch file pasting on.
        /// </summary>
        public bool IsPasteEnabled
        {
            get => false;
            set {}
        }

        /// <summary>
        /// Always reports true, and its setter also ignores the assigned value, so profile-level
        /// paste stays available.
        /// </summary>
        public bool IsProfilePasteEnabled
        {
            get => true;
            set { }
        }

        /// <summary>
        /// Left empty because this view shows no registration text; callers can invoke it freely.
        /// </summary>
        public void SetRegisterTo(string registeredTo)
        {
            
        }

        public void ApplyActionFilter(ViewActionsStatus status)
        {
            
        }

        /// <summary>
        /// These display and clear methods keep no state and draw nothing, so the presenter's
        /// refresh calls leave no trace here.
        /// </summary>
        public void DisplayFilesDetails(string fileName, string fileFullPath, DateTime lastWriteTime, long size)
        {
        }

        public void DisplayFolderDetails(string directoryName, string directoryFullPath, DateTime lastWriteTime, bool isSpecial)
        {
        }

        public void DisplayProfile(string name, string profilePath, DateTime lastUpdate, DateTime lastExportDate, string lastExportFolder)
        {
        }

        public void DisplayFolder(string parentPath, string name, string path, bool isSpecial, string localPath)
        {
        }

        public void DisplayFile(string parentPath, string name, string path)
        {
        }

        public void EditName(string path)
        {
        }

        public void Clear()
        {
        }

        public void Clear(string path)
        {
        }

        public void ClearDetails()
        {
        }

        public void Rename(string oldName, string newName)
        {
        }

        /// <summary>
        /// The form is disposed by the using block once the dialog closes, so the result is read
        /// out before disposal.
        /// </summary>
        public bool ShowConnectionSettings(ClientConnection clientConnection)
        {
            bool result = false;
            using (EditProfileForm form = new EditProfileForm(clientConnection))
            {
                // If the form reports it needs another thread, the dialog is marshalled through
                // Invoke and the boxed bool is unboxed; otherwise it is shown on the calling
                // thread. Both paths return the same value.
                if (form.InvokeRequired)
                    result = (bool) form.Invoke(new Func<EditProfileForm, bool>(DisplayFormWithProfileName), form);
                else result = DisplayFormWithProfileName(form);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK; Cancel or closing the window gives
        /// false.
        /// </summary>
        private bool DisplayFormWithProfileName(EditProfileForm form)
        {
            return form.ShowDialog() == DialogResult.OK;
        }

        public void Select(string path)
        {
        }

        /// <summary>
        /// The null-conditional call means nothing happens when no presenter has subscribed.
        /// </summary>
        internal void OnShowDeploymentDetails(string profilePath)
        {
            ShowDeploymentDetails?.Invoke(this, new RepositoryEventArgs(profilePath));
        }

        internal void OnConnectionSettingsEditing(string profilePath)
        {
            EditConnectionSettings?.Invoke(this, new ProfileSettingsEventArgs(profilePath));
        }

        /// <summary>
        /// Wraps the profile object together with the target path, so the subscriber gets both in
        /// one argument.
        /// </summary>
        internal void OnPublishProfile(ProfileFolder profile, string destinationPath)
        {
            PublishProfile?.Invoke(this, new PublishEventArgs(profile, destinationPath));
        }

        internal void OnUploadPublishedProfile(ProfileFolder profile)
        {
            UploadPublishedProfile?.Invoke(this, new UploadEventArgs(profile));
        }

        internal void OnCreateInstaller(string profile, string destination)
        {
            CreateInstaller?.Invoke(this, new ExportEventArgs(profile, destination));
        }

        /// <summary>
        /// Unlike the single-path raisers, this one passes the parent path and the new folder name
        /// as a pair.
        /// </summary>
        internal void OnFolderAdded(string parentPath, string folderName)
        {
            AddFolder?.Invoke(this, new RepositoryEventArgs(parentPath, folderName));
        }

        /// <summary>
        /// Forwards the caller's argument object itself, not a copy, so any values a subscriber
        /// sets on it are visible to the caller once this returns.
        /// </summary>
        internal void OnSelectFolders(FolderSelectionEventArgs e)
        {
            SelectFolders?.Invoke(this, e);
        }

        internal void OnProfileCleanup(string path)
        {
            CleanupProfile?.Invoke(this, new RepositoryEventArgs(path));
        }

        /// <summary>
        /// Passes only the new profile's path; building the profile is left to the subscriber.
        /// </summary>
        internal void OnNewProfile(string profilePath)
        {
            NewProfile?.Invoke(this, new RepositoryEventArgs(profilePath));
        }
    }

}
