/*
 * The contract between the profile administrator's window and the code that drives it. The view
 * raises one event per user command, carrying the paths, names or files involved. Its methods show
 * profiles, folders and details, select, rename, edit or clear nodes, and enable pasting.
 * ShowConnectionSettings opens the connection dialog and reports whether the user confirmed it.
 */
using System;
using BRINENOR.Updater.Administrator.View.Events;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.Administrator
{
    /// <summary>
    /// The view the Profiler presenter drives: it raises the user's commands as events and shows
    /// the repository's profiles, folders and the selected folder's details.
    /// </summary>
    public interface IProfilerView
    {
        event EventHandler<RepositoryEventArgs> SelectedFolderChanged;
        event EventHandler<RepositoryEventArgs> NewProfile;
        event EventHandler<ChangeNameEventArgs> RenameProfile;
        event EventHandler<RepositoryEventArgs> DeleteProfile;
        event EventHandler<RepositoryEventArgs> CleanupProfile;
        event EventHandler<RepositoryEventArgs> AddFolder;
        event EventHandler<ChangeNameEventArgs> RenameFolder;
        event EventHandler<RepositoryEventArgs> DeleteFolder;
        event EventHandler<FilesChangedEventArgs> AddFiles;
        event EventHandler<FilesChangedEventArgs> DeleteFile;
        event EventHandler SaveProfiles;
        event EventHandler<ProfileSettingsEventArgs> EditConnectionSettings;
        event EventHandler<ImportEventArgs> ImportProfile;
        event EventHandler<PublishEventArgs> PublishProfile;
        event EventHandler<RepositoryEventArgs> TestRunProfile;
        event EventHandler<ExportEventArgs> CreateInstaller;
        event EventHandler<FilesChangedEventArgs> CutFiles;
        event EventHandler<FilesChangedEventArgs> CopyFiles;
        event EventHandler<RepositoryEventArgs> PasteFiles;
        event EventHandler<RepositoryEventArgs> ShowDeploymentDetails;
        event EventHandler<RepositoryEventArgs> CopyProfileContent;
        event EventHandler<FolderSelectionEventArgs> SelectFolders;

        /// <summary>
        /// Whether pasting files and pasting profiles are offered, as set by the caller.
        /// </summary>
        bool IsPasteEnabled { get; set; }
        bool IsProfilePasteEnabled { get; set; }

        void SetRegisterTo(string registeredTo);
        void ApplyActionFilter(ViewActionsStatus status);
        /// <summary>
        /// Profiles and folders are identified by their paths, and parentPath names the node a
        /// folder goes under.
        /// </summary>
        void DisplayProfile(string name, string profilePath, DateTime lastUpdate, DateTime lastExportDate, string lastExportFolder);
        void DisplayFolder(string parentPath, string name, string path, bool isSpecial, string localPath);
        void DisplayFolderDetails(string directoryName, string directoryFullPath, DateTime lastWriteTime, bool isSpecial);
        void DisplayFilesDetails(string fileName, string fileFullPath, DateTime lastWriteTime, long size);
        void EditName(string path);
        void Select(string path);
        void Rename(string oldName, string newName);
        void Clear();
        /// <summary>
        /// The parameterless Clear empties everything, while this overload clears only what lies
        /// under one path.
        /// </summary>
        void Clear(string path);
        void ClearDetails();
        /// <summary>
        /// True when the user confirmed the connection settings dialog.
        /// </summary>
        bool ShowConnectionSettings(ClientConnection clientConnection);
    }
}
