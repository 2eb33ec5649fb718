/*
 * Runs one operation on a profile folder or content-view file as a Windows Forms application
 * context. The caller sets the flag properties and uiSync, then calls Initialize, which creates
 * the cleaner and, unless nouiFlag is set, the ProgressForm. It then calls Run, which creates a
 * downloader or uploader client, wires its events and runs the first command whose flag is set, in
 * a fixed priority order. Commands that hand work to a client or a background thread mostly return
 * true, and synchronous ones return false. Client and cleaner events reach the form through the
 * Dispatch helpers, which marshal onto the UI thread, and ExitView decides at the end whether the
 * form closes or only shows as finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.ClientLibrary;
using BRINENOR.Updater.Administrator;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration;
using BRINENOR.Updater.Administrator.ProfileManager;
using BRINENOR.Updater.CommonLibrary.Product;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.Administrator.View.Events;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.Base;
using BRINENOR.Updater.CommonLibrary.Profile.ProfileContentManager;
using System.ComponentModel;
using License = BRINENOR.Updater.CommonLibrary.Product.License;
using ProfileConfiguration = BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration;
using ProfileManager = BRINENOR.Updater.CommonLibrary.Profile.ProfileManager;
namespace BRINENOR.Updater.ContentInitializer
{
    public class ContentInitRunner :ApplicationContext
    {
        #region Fields

        /// <summary>
        /// Stays null unless UpdateFlag, TestRunFlag or PublishFlag is set; see
        /// CreateClientInstance.
        /// </summary>
        ClientBaseSync clientApplication;
        /// <summary>
        /// Null in no-UI mode, and every Dispatch helper then does nothing.
        /// </summary>
        private ProgressForm view;
        /// <summary>
        /// Each flag selects a command or changes how one behaves. CommandDispatcher reads them in
        /// its own fixed order, not in the order they are declared here.
        /// </summary>
        private bool skipValidationFlag, autoexitFlag, updateFlag, cleanupFlag, signFlag, newProfileFlag, addFolderFlag, cleanFoldersFlag, publishFlag, createCustomInstallerFlag, connectionSettingsFlag,aboutFlag,markAsRepositoryFlag,unmarkAsRepositoryFlag, createCustomProfileViewFlag, deployFlag, doNotmergeWithLocalFlag, isPartialProfile,skipPreflightFlag,testRunFlag,nouiFlag;
        /// <summary>
        /// Lower and upper bound, in seconds, of the random delay UpdateCommand waits before it
        /// starts the client. A null value means no delay.
        /// </summary>
        private Tuple<int,int> waitBeforeStartingFlag;
        /// <summary>
        /// Passed to ProgressForm at construction and waited on before an update or a cleanup
        /// begins, so it must be assigned before Initialize.
        /// </summary>
        private ManualResetEvent uiSync;
        /// <summary>
        /// directory is the path as given, either a folder or a content-view file for deploy.
        /// sourcePath is its "files" subfolder and is set only when directory is a folder.
        /// </summary>
        private string directory, sourcePath;
        /// <summary>
        /// Set when the user cancels a running transfer, so that ExitView closes the form once the
        /// client reports that it has finished.
        /// </summary>
        private bool requestQuit;
        /// <summary>
        /// Created by InitCleaner, so CleanupCommand needs Initialize to have run first.
        /// </summary>
        private Cleaner contentCleaner;
        #endregion

        #region Properties
        public bool MarkAsRepositoryFlag
        {
            get { return markAsRepositoryFlag; }
            set { markAsRepositoryFlag = value; }
        }

        public bool UnmarkAsRepositoryFlag
        {
            get { return unmarkAsRepositoryFlag; }
            set { unmarkAsRepositoryFlag = value; }
        }
        public bool CreateCustomProfileViewFlag
        {
            get { return createCustomProfileViewFlag; }
            set { createCustomProfileViewFlag = value; }
        }

        public bool DeployFlag
        {
            get { return deployFlag; }
            set { deployFlag = value; }
        }
        public bool NouiFlag
        {
            get { return nouiFlag; }
            set { nouiFlag = value; }
        }
        public bool AutoExitFlag
        {
            get { return autoexitFlag; }
            set { autoexitFlag = value; }
        }
        public bool UpdateFlag
        {
            get { return updateFlag; }
            set { updateFlag = value; }
        }
        public bool DeleteFlag
        {
            get { return cleanupFlag; }
            set { cleanupFlag = value; }
        }

        public bool SignFlag
        {
            get { return signFlag; }
            set { signFlag = value; }
        }
        public bool NewProfileFlag
        {
            get { return newProfileFlag; }
            set { newProfileFlag = value; }
        }
        public bool SkipValidationFlag
        {
            get { return skipValidationFlag; }
            set { skipValidationFlag = value; }
        }
        public bool AddFolderFlag
        {
            get { return addFolderFlag; }
            set { addFolderFlag = value; }
        }

        public bool CleanFoldersFlag
        {
            get { return cleanFoldersFlag; }
            set { cleanFoldersFlag = value; }
        }

        public bool PublishFlag
        {
            get { return publishFlag; }
            set { publishFlag = value; }
        }
        public bool CreateCustomInstallerFlag
        {
            get { return createCustomInstallerFlag; }
            set { createCustomInstallerFlag = value; }
        }
        public bool ConnectionSettingsFlag
        {
            get { return connectionSettingsFlag; }
            set { connectionSettingsFlag = value; }
        }
        public bool AboutFlag
        {
            get { return aboutFlag; }
            set { aboutFlag = value; }
        }
        public bool SkipPreflightFlag
        {
            get {return skipPreflightFlag; }
            set { skipPreflightFlag = value; }
        }

        public bool TestRunFlag
        {
            get { return testRunFlag; }
            set { testRunFlag = value; }
        }

        /// <summary>
        /// Item1 and Item2 are the inclusive lower and exclusive upper bounds of the wait in
        /// seconds, because UpdateCommand passes them to Random.Next.
        /// </summary>
        public Tuple<int, int> WaitBeforeStartingFlag
        {
            get { return waitBeforeStartingFlag; }
            set { waitBeforeStartingFlag = value; }
        }

        public bool DoNotMergeWithLocalFlag
        {
            get { return doNotmergeWithLocalFlag; }
            set { doNotmergeWithLocalFlag = value; }
        }

        public bool IsPartialProfile
        {
            get { return isPartialProfile; }
            set { isPartialProfile = value; }
        }

        public ManualResetEvent UiSync
        {
            get { return uiSync; }
            set { uiSync = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the path. A file path leaves sourcePath null, which suits the deploy command
        /// because it reads directory as a file.
        /// </summary>
        public ContentInitRunner(string path)
        {
            directory = path;
            if (IsDirectory(path))
            {
                sourcePath = SDHelper.PathCombine(path, "files");
                
            }
        }

      

        #endregion

        #region Public methods

        /// <summary>
        /// Must run before Run. The cleanup command uses the cleaner created here, and the client
        /// events only reach a form if the view already exists when InitClientApplication wires
        /// them.
        /// </summary>
        public void Initialize()
        {
                InitCleaner();
            InitUI();
        }

        public void Dispose()
        {


        }
        /// <summary>
        /// Create the client, attach its events, then dispatch. The client must exist before
        /// InitClientApplication, or no handlers are attached.
        /// </summary>
        public bool Run()
        {
            try
            {
                CreateClientInstance();
               
                InitClientApplication();
                    return CommandDispatcher();
               
            }
            catch (ArgumentException ex)
            {
                SharedLogger.Instance.WriteError(ex);
                // An ArgumentException, such as the one CreateFolderSettings throws when there is
                // no "files" folder, is logged and passed on to the caller instead of being shown
                // on the form.
                throw;
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                // Any other failure is logged and shown as the result on the form, if there is
                // one, and Run returns false.
                DispatchResult(ex.Message);
               
            }
            return false;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// ClientDownloader takes priority when UpdateFlag or TestRunFlag is set together with
        /// PublishFlag. With none of the three set, the client stays null.
        /// </summary>
        private void CreateClientInstance()
        {
            if (UpdateFlag|| TestRunFlag)
            {
                clientApplication = new ClientDownloader();
            }
            else if (PublishFlag)
            {
                clientApplication = new ClientUploader();
            }
        }
        #region UIMethods

        private void InitCleaner()
        {
            contentCleaner = new Cleaner();
            contentCleaner.CleanupChanged += new EventHandler<CleanupEventArgs>(contentCleaner_CleanupChanged);
            contentCleaner.ProgressChanged += new ProgressChangedEventHandler(contentCleaner_ProgressChanged);
            contentCleaner.ResultReceived += new EventHandler<CleanupEventArgs>(contentCleaner_ResultReceived);
        }

        /// <summary>
        /// In no-UI mode MainForm stays unset, and the commands run without any form.
        /// </summary>
        private void InitUI()
        {
            if (!nouiFlag)
            {
                view = new ProgressForm(uiSync);
                view.RunCancelled += new CancelEventHandler(view_RunCancelled);
                MainForm = view;
            }
        }

        /// <summary>
        /// The progress handlers are attached only in UI mode. The plain UpdateFinished handler is
        /// attached in every mode, so with a form ExitView is reached from both finish handlers in
        /// the order they were subscribed.
        /// </summary>
        private void InitClientApplication()
        {
            if (clientApplication != null)
            {
                if (!nouiFlag)
                {
                    clientApplication.UpdateStarted += () => clientApplication_UpdateStarted();
                    clientApplication.UpdateFinished += new EventHandler<UpdateCompletedEventArgs>(clientApplication_UpdateFinishedView);
                    clientApplication.ProgressChanged += new EventHandler<TransferProgressEventArgs>(clientApplication_ProgressChanged);
                }
                clientApplication.UpdateFinished += new EventHandler<UpdateCompletedEventArgs>(clientApplication_UpdateFinished);
            }
        }
        /// <summary>
        /// Tells the form that the run has started, then blocks the thread that raised the event
        /// until uiSync is signalled, so the transfer cannot go ahead before the form releases it.
        /// </summary>
        void clientApplication_UpdateStarted()
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.RunStarted()));
                }
                else
                {
                    view.RunStarted();
                }
            }
            if (uiSync != null)
            {
                uiSync.WaitOne();//wait till a signal comes.
            }
        }

        /// <summary>
        /// Runs only the first command whose flag is set, in this order. For example, with both
        /// signFlag and publishFlag set, only SignCommand runs. If no flag matches, the update
        /// command is the fallback, so updateFlag itself is never tested here.
        /// </summary>
        private bool CommandDispatcher()
        {
            if (cleanupFlag)
            {
                return CleanupCommand();
            }
            else if (signFlag)
            {
                return SignCommand();
            }
            else if (aboutFlag)
            {
                return AboutCommand();
            }
            else if (newProfileFlag)
            {
                return NewProfileCommand();
            }
            else if (addFolderFlag)
            {
                return AddFolderCommand();
            }
            else if (cleanFoldersFlag)
            {
                return CleanFoldersCommand();
            }
            else if (createCustomInstallerFlag)
            {
                return CreateCustomInstallerCommand();
            }
            else if (connectionSettingsFlag)
            {
                return ConnectionSettingsCommand();
            }
            else if (markAsRepositoryFlag)
            {
                return MarkAsRepositoryCommand();
            }

            else if (unmarkAsRepositoryFlag)
            {
                return UnMarkAsRepositoryCommand();
            }

            else if (createCustomProfileViewFlag)
            {
                return CreateCustomProfileView();
            }
            else if (deployFlag)
            {
                return DeployCustomContentBlock();
                
            }
            else if (publishFlag)
                return PublishCommand();

            else if(testRunFlag)
            {
                return TestRunCommand();
            }
            return UpdateCommand();
        }

        /// <summary>
        /// Treats directory as the path of a content-view XML file and installs a copy under a new
        /// GUID-based name. It copies only after four checks pass: the file loads, its checksum is
        /// valid, the user accepts any clash with a name already deployed, and the current user is
        /// authorized. It returns false on every path.
        /// </summary>
        private bool DeployCustomContentBlock()
        {
            {
                bool retValue = false;
                StringBuilder deployBaseFileName = new StringBuilder();
                string deployFileName = deployBaseFileName.Append("profileContentcustomView").Append(Guid.NewGuid().ToString()).Append(".xml").ToString();
                // The target folder is the key of the first common location, and the GUID in the
                // file name keeps each deployment from reusing an earlier copy's name.
                string targetPath = Path.Combine(new ProfileContentViewConfigurationLocations().CommonLocations.First().Key, deployFileName);
                List<ProfileContentViewConfiguration> profileContentViewConfig = XmlUtil.LoadXmlFile<List<ProfileContentViewConfiguration>>(directory);
                if (profileContentViewConfig == null)
                {
                    MessageBox.Show(SDResourceProvider.Instance.PublishResourceText.ConfigurationFileIsNotAValidProfileContentViewConfig);
                    return retValue;
                }
                else if (ProfileContentViewConfigurationHelper.InvalidCheckSum(profileContentViewConfig))
                {
                    MessageBox.Show(SDResourceProvider.Instance.PublishResourceText.ProfileContentWasTemparedWith);
                    return retValue;
                }
                // If a configuration with the same display name is already installed, the copy
                // goes ahead only when the user answers OK. Cancel stops the deploy.
                if (IsProfileAlreadyDeployed(profileContentViewConfig) && !(MessageBox.Show(SDResourceProvider.Instance.PublishResourceText.ProfileWithSameNameAlreadyDeployedOnCurrentSystem, SDResourceProvider.Instance.PublishResourceText.ProfileWithSameNameTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK))
                {
                    return retValue;
                }

                if (IsUserAuthorizedForProfileContent(profileContentViewConfig))
                {
                    File.Copy(directory, targetPath);
                    MessageBox.Show(SDResourceProvider.Instance.PublishResourceText.FileDeployedSuccesfully);
                }
                else
                {
                    MessageBox.Show(SDResourceProvider.Instance.PublishResourceText.NotAuthorizedToDeploy);
                }
                return retValue;
            }
        }

        private bool CheckDomainAuthorization(List<ProfileContentViewConfiguration> profileContentViewConfig)
        {

            
            License license = License.Load();
            bool isSelfcontainedSupported = license.IsApplicationEnabled("{E303C21C-E5DD-4EBD-92B2-EF5B3A840AD1}");
            if (!isSelfcontainedSupported)
            {
                foreach (var profileContentItem in profileContentViewConfig)
                {
                    foreach (var contentItem in profileContentItem.RepositoryLocationAlternatePath)
                    {
                        if (contentItem.AuthorizedUsersClearText.Where(user => !user.Contains('\\')).Count() > 0)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Asks for a display name, prefilled from profile.xml when that file exists. An empty
        /// answer does nothing. Otherwise the profile is renamed, re-rooted to directory and saved,
        /// and directory is registered as a repository even when it has no profile.xml.
        /// </summary>
        private bool MarkAsRepositoryCommand()
        {
            try
            {
                ProfileFolder profile = LoadProfile();
           
                string profileName = string.Empty;
                if (profile != null)
                { 
                    profileName = profile.Name;
                }
                profileName = UIHelper.PromptUserForProfileName(profileName);
                if (!string.IsNullOrEmpty(profileName))
                {
                    if (profile != null)
                    {
                        profile.Name = profileName;
                        // RootPath is rewritten only when it differs, so that a folder moved to a
                        // new place is registered at its current location.
                        if (!string.Equals(profile.RootPath,directory))
                        {
                            profile.RootPath = directory;
                        }
                        XmlUtil.SaveXmlFile(profile.ProfileXmlPath, profile);
                    }
                    Repository.SaveRepositoryPath(new ProfileManager.ProfileLocation { DisplayName = profileName, Path = directory });
                    MessageBox.Show(SDResourceProvider.Instance.ProfileResourceText.MarkedAsRepositoryText, SDResourceProvider.Instance.CommonResourceText.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SDResourceProvider.Instance.CommonResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }

        /// <summary>
        /// Removes directory from the registered repositories. Errors are shown to the user and
        /// never rethrown.
        /// </summary>
        private bool UnMarkAsRepositoryCommand()
        {
            try
            {
                Repository.RemoveRepositoryPath(directory);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SDResourceProvider.Instance.CommonResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }
        private bool AboutCommand()
        {
            UIHelper.ShowAboutForm(MainForm);
            return false;
        }

        /// <summary>
        /// Opens the connection settings editor for the "files" folder through a profile view
        /// loaded from directory.
        /// </summary>
        private bool ConnectionSettingsCommand()
        {
              AdminLiteProfileView profilerView = InitProfilerWithProfileView();
              profilerView.OnConnectionSettingsEditing(sourcePath);
               return false;
        }

        /// <summary>
        /// Picks a name for the local connection in a fixed order: the connection name of the
        /// profile's default connection, then the profile name, then the folder name. For example,
        /// a folder with no profile.xml at D:\Data\Site yields "Site".
        /// </summary>
        private string GetDownloadConnectionName(DirectoryInfo di)
        {
            ProfileFolder profile = LoadProfile(di.FullName);
            if (profile != null)
            {
                string connectionName = profile.Connection.DefaultConnectionSettings.ConnectionName;
                if (!string.IsNullOrWhiteSpace(connectionName))
                    return connectionName;

                string profileName = profile.Name;
                if (!string.IsNullOrWhiteSpace(profileName))
                    return profileName;
            }
            return di.Name;
        }

        private ProfileFolder LoadProfile()
        {
           return LoadProfile(directory);
        }

        /// <summary>
        /// Looks only in profileFolder itself and returns null when profile.xml is not there.
        /// LoadProfileFromParent searches the folders above instead.
        /// </summary>
        private ProfileFolder LoadProfile(string profileFolder)
        {
            string profilePath = Path.Combine(profileFolder, "profile.xml");
            if (File.Exists(profilePath))
            {
                return Repository.LoadProfileData(profilePath);
            }
            return null;
        }


        /// <summary>
        /// Builds an installer from the "files" folder into a folder the user picks. The new
        /// TopMost form given as owner keeps the confirmation dialog in front of other windows.
        /// </summary>
        private bool CreateCustomInstallerCommand()
        {

            AdminLiteProfileView profilerView = InitProfilerWithProfileView();
            string exportInstallerPath = UIHelper.PromptUserForSelectedPath("");
            try
            {
                profilerView.OnCreateInstaller(SDHelper.PathCombine(directory, "files"),exportInstallerPath);
                MessageBox.Show(new Form { TopMost = true }, SDResourceProvider.Instance.CustomInstallerResourceText.CreateCustomInstallerText, SDResourceProvider.Instance.CustomInstallerResourceText.CreateCustomInstallerTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SDResourceProvider.Instance.CommonResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }

        /// <summary>
        /// Takes the profile from directory or, failing that, from the nearest ancestor that holds
        /// one. With no connection settings, it publishes synchronously to a folder the user picks
        /// and returns false. Otherwise it starts a background publish and upload and returns true.
        /// </summary>
        private bool PublishCommand()
        {
            AdminLiteProfileView profilerView = InitProfilerWithProfileView();
            IsPartialProfile = false;
            ProfileFolder profile = LoadProfile();
            if (profile == null)
            {
                profile = LoadProfileFromParent();
            }
            if (profile == null)
            {
                // Thrown outside the try, so this error reaches Run's general handler and appears
                // as the result on the form instead of in a message box.
                throw new Exception("Profile was not found");
            }
            try
            {
                if (profile.Connection.ConnectionSettingsCount == 0)
                {
                    PublishUserSelectePath(profilerView, sourcePath, profile);
                }
                else
                {
                    return PublishTempLocalAndUpload(profilerView, profile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SDResourceProvider.Instance.CommonResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }

        /// <summary>
        /// Asks for a display name and a list of authorized users, then writes a content-view file
        /// for directory, which points into the profile found above it, and opens the folder that
        /// contains the file. Cancelling either prompt returns without doing anything. The method
        /// returns false on every path.
        /// </summary>
        private bool CreateCustomProfileView()
        {
            bool retValue = false;
            string contentDisplayName = UIHelper.PromptUserForProfileName("");
            if (string.IsNullOrEmpty(contentDisplayName))
            {
                return retValue;
            }
            var authorizedUserInfo = UIHelper.PromptUserForAuthorizationList();
            // Item1 tells whether the user confirmed the authorization prompt, and Item2 holds the
            // entered user names.
            if (!authorizedUserInfo.Item1)
            {
                return retValue;
            }
            ProfileFolder profile = LoadProfileFromParent();
            if (profile == null)
            {
                MessageBox.Show(SDResourceProvider.Instance.ProfileResourceText.ValidProfileWasNotFound);
                return false;
            }
            string contentViewConfigFilePath = CreateProfileContentCustomView(profile, authorizedUserInfo.Item2, contentDisplayName);
            if (!string.IsNullOrEmpty(contentViewConfigFilePath))
            {
                // The path can be set even when the user declined to overwrite an existing file,
                // so the check for existence also covers that case, and the folder opens on the
                // file that was kept.
                if (File.Exists(contentViewConfigFilePath))
                    Process.Start(Path.GetDirectoryName(contentViewConfigFilePath));
            }
            else
            {
                MessageBox.Show(SDResourceProvider.Instance.ProfileResourceText.UnableToGenerateCustomProfileView);
            }
            return retValue;
         }

        /// <summary>
        /// Returns true even when no test run was started, for example when the client is not a
        /// ClientDownloader.
        /// </summary>
        public bool TestRunCommand()
        {
            ExecuteTestRun();
            return true;
        }
        /// <summary>
        /// Cleans the profile's "files" folder through the profile view, but only after the user
        /// confirms with Yes.
        /// </summary>
        private bool CleanFoldersCommand()
        {
            if (MessageBox.Show(SDResourceProvider.Instance.CleanUpResourceText.CleanupProfileConfirmationText, SDResourceProvider.Instance.CleanUpResourceText.ConfirmCleanupTitleText, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                AdminLiteProfileView profilerView = InitProfilerWithProfileView();
                string fileDirectory = Path.Combine(directory, "files");
                profilerView.OnProfileCleanup(fileDirectory);
            }
            return false;
        }

        /// <summary>
        /// The profile view fills in the selection arguments. Each chosen folder is then added
        /// under "files" one at a time, and a cancelled selection adds nothing.
        /// </summary>
        private bool AddFolderCommand()
        {

            AdminLiteProfileView profilerView = InitProfilerWithProfileView();
            string fileDirectory = Path.Combine(directory, "files");
            try
            {
                FolderSelectionEventArgs e = new FolderSelectionEventArgs();
                profilerView.OnSelectFolders(e);
                if (!e.Cancel)
                {
                    foreach (var folder in e.SelectedFolders)
                    {
                        profilerView.OnFolderAdded(fileDirectory, folder);
                    }
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SDResourceProvider.Instance.CommonResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }

        private bool NewProfileCommand()
        {
            AdminLiteProfileView profilerView = InitProfilerWithProfileView();
            profilerView.OnNewProfile(string.Empty);
            return false;
        }

        /// <summary>
        /// Builds settings from the nearest folder at or above directory that has a "files" child,
        /// applies the no-merge and skip-preflight flags, waits the optional random delay, and
        /// starts the client. It returns true whenever settings were built, whether or not a client
        /// exists.
        /// </summary>
        private bool UpdateCommand()
        {
            string parentDirectory = GetParentDirectoryContainingFilesFolder();
            ApplicationSettings settings = CreateSettings(parentDirectory);
            if (settings != null)
            {
                settings.NoMerge = doNotmergeWithLocalFlag;
                settings.SkipPreflight = skipPreflightFlag;
                if (this.clientApplication != null)
                {
                    if (waitBeforeStartingFlag != null)
                    {
                        // Random.Next excludes the upper bound, so a range of (10, 60) gives a
                        // delay of 10 to 59 seconds, and Thread.Sleep then receives 10000 to 59000
                        // ms.
                        int waitTime = new Random().Next(waitBeforeStartingFlag.Item1, waitBeforeStartingFlag.Item2); //in seconds
                        Thread.Sleep(waitTime*1000);//in ms
                    }

                    this.clientApplication.StartUpdater(settings);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts at directory itself and moves upward. For example, from C:\p\files\docs it checks
        /// C:\p\files\docs, then C:\p\files, then C:\p, and returns C:\p, the first folder with a
        /// "files" child. It throws when the search goes past the root.
        /// </summary>
        private string GetParentDirectoryContainingFilesFolder()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            while (directoryInfo != null && directoryInfo.GetDirectories("files", SearchOption.TopDirectoryOnly).Count() == 0)
            {
                directoryInfo = directoryInfo.Parent;
            }
            if (directoryInfo != null)
            {
                return directoryInfo.FullName;
            }
            throw new System.Exception(string.Format(SDResourceProvider.Instance.UpdateResourceText.InvalidDirectoryWithParam, directory));
        }

        /// <summary>
        /// With a form, the cleanup runs on a thread-pool thread once uiSync is signalled, so the
        /// form can show first, and the method returns true. Without a form it runs synchronously
        /// and returns false.
        /// </summary>
        private bool CleanupCommand()
        {
            if (view != null)
            {
                ThreadPool.QueueUserWorkItem((_) =>
                {
                    if(uiSync != null)
                    {
                        Console.WriteLine("Waiting");
                        uiSync.WaitOne();
                        Console.WriteLine("Passed");
                    }
                    contentCleaner.CleanAll();
                });
                return true;
            }
            else
            {
                 contentCleaner.CleanAll();
            }
            return false;
        }

        /// <summary>
        /// Writes the signature for the "files" folder. It returns false because the work has
        /// already finished when it returns.
        /// </summary>
        private bool SignCommand()
        {
                CreateSignature();
            return false;
        }

        /// <summary>
        /// Adds a local connection at the profile root to the profile's existing connections and
        /// turns off signing. It then restricts the download to the partial profile's selected path
        /// on the default connection before the downloader starts.
        /// </summary>
        private void ExecuteTestRun()
        {
            ProfileFolder profileFolder = LoadProfileFromParent();
            // The trailing separator makes the Uri refer to a folder, so that paths resolved
            // against it stay under the profile root.
            ConnectionSettings localConnection = new ConnectionSettings() { Source = new Uri(profileFolder.RootPath + Path.DirectorySeparatorChar), UseLocalConnection = true };
            ClientConnection originalClientConnection = profileFolder.Connection;
            List<ConnectionSettings> lstConnections = originalClientConnection.Connections.ToList();
            lstConnections.Add(localConnection);
            ClientConnection currentClientConnection = new ClientConnection(lstConnections, originalClientConnection.ClientSetting);
            ApplicationSettings applicationSettings = ApplicationSettings.Load(currentClientConnection);
            applicationSettings.ApplySourceToFiles = true;
            applicationSettings.SigningRequired = false;
            if (clientApplication != null)
            {
                if (clientApplication is ClientDownloader)
                {
                    ((ClientDownloader)clientApplication).FileListFilter = new FileListFilter() { SelectedPath = profileFolder.PartialProfileSelectedPath, ConnectionToFilter = profileFolder.Connection.DefaultConnectionSettings };
                    clientApplication.StartUpdater(applicationSettings);
                }
            }
        }
        /// <summary>
        /// Starts at the parent of directory, so a profile.xml inside directory itself is ignored.
        /// Nothing is loaded when directory has no grandparent. For example, C:\p has parent C:\
        /// and no grandparent, so it returns null even if C:\ holds a profile.xml.
        /// </summary>
        private ProfileFolder LoadProfileFromParent()
        {
            DirectoryInfo parentDirInfo = Directory.GetParent(directory);
            while (parentDirInfo != null && parentDirInfo.GetFiles("profile.xml", SearchOption.TopDirectoryOnly).Count() == 0)
            {
                parentDirInfo = parentDirInfo.Parent;
            }
            if (parentDirInfo != null && Directory.GetParent(directory).Parent != null)
            {
                var files = parentDirInfo.GetFiles("profile.xml", SearchOption.TopDirectoryOnly);
                if (files.Count() > 0)
                {
                    return Repository.LoadProfileData(files.First().FullName);
                }
            }
            return null;
        }

        /// <summary>
        /// Starts the folder prompt at the last export folder. An empty answer publishes nothing
        /// and shows no message.
        /// </summary>
        private static void PublishUserSelectePath(AdminLiteProfileView adminliteProfileView, string sourcePath, ProfileFolder profile)
        {
            string publishPath = UIHelper.PromptUserForSelectedPath(profile.LastExportFolder);
            if (!string.IsNullOrEmpty(publishPath))
            {
                adminliteProfileView.OnPublishProfile(profile, publishPath);
                MessageBox.Show(new Form { TopMost = true }, SDResourceProvider.Instance.PublishResourceText.PublishSuccesText, SDResourceProvider.Instance.PublishResourceText.PublishResultTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Returns true at once while a Task does the work. The Task publishes the profile into a
        /// fresh temporary folder, points RootPath at the published copy, shows the location on the
        /// form, builds the profile configuration for the uploader, and starts the upload.
        /// </summary>
        private bool PublishTempLocalAndUpload(AdminLiteProfileView adminliteProfileView, ProfileFolder profile)
        {
            Task task = new Task((() =>
            {
                try
                {
                    string publishPath = SDHelper.PathCombine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    if (!Directory.Exists(publishPath))
                    {
                        Directory.CreateDirectory(publishPath);
                    }
                    // The original root is captured before RootPath is rewritten, because for a
                    // partial profile the form must show that original selected folder instead of
                    // the temporary one.
                    string partialProfileSelectedPath = profile.RootPath;
                    DispatchMessage(SDResourceProvider.Instance.PublishResourceText.Publishing, TransferProgressLevel.Fine);
                    adminliteProfileView.OnPublishProfile(profile, publishPath);
                    SharedLogger.Instance.WriteInfo(string.Format("Profile published to: {0}", publishPath));
                    // The published copy sits in a subfolder named after the profile, so the
                    // uploader reads from publishPath\Name.
                    profile.RootPath = SDHelper.PathCombine(publishPath, profile.Name);
                    SetPublishLocation(publishPath);
                    if (profile.ProfileFolderType == ProfileConfiguration.ProfileType.Partial && Directory.Exists(partialProfileSelectedPath))
                    {
                        SetPublishLocation(partialProfileSelectedPath);
                        this.IsPartialProfile = true;
                    }
                    ProfileConfigFactory profileConfigFactory = new ProfileConfigFactory(profile);
                    var profileConfig = profileConfigFactory.CreateProfileConfig(profile.PartialProfileSelectedPath);
                    ((ClientUploader)clientApplication).ProfileConfig = profileConfig;
                    // The cast assumes CreateClientInstance made a ClientUploader, which is the
                    // case when PublishFlag is set without UpdateFlag or TestRunFlag.
                    clientApplication.StartUpdater(profile);
                    SharedLogger.Instance.WriteInfo(string.Format("Profile upload started from: {0} to {1}", publishPath, profile.Connection.UploadConnectionSettings.SourceURL));
                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteError(ex);
                    // The error is shown on the form, and the rethrow that follows faults the
                    // Task. Nothing in this class waits on that Task.
                    DispatchResult(string.Format("{0}: {1}", SDResourceProvider.Instance.CommonResourceText.Error, ex.Message));
                    throw;
                }
            }));
            task.Start();
            return true;
        }

        /// <summary>
        /// Builds a content view with a single item that points at directory's place inside the
        /// repository, then saves it as a one-item list. The returned path is empty when the URI
        /// cannot be built or the user cancels the folder prompt.
        /// </summary>
        private string CreateProfileContentCustomView(ProfileFolder profile, List<string> authorizedUserList, string displayName)
        {
            ProfileContentViewConfiguration contentViewConfig = new ProfileContentViewConfiguration();
            contentViewConfig.RepositoryConnection = profile.Connection;
            string contentViewConfigFile = string.Empty;
            // Turns the absolute folder into a path relative to the profile root. For example,
            // RootPath C:\repo\prof and directory C:\repo\prof\files\docs give "files\docs" once
            // the leading backslash is removed. That backslash would otherwise make the Uri
            // combination resolve against the root of the source.
            string relativePath = this.directory.Replace(profile.RootPath, string.Empty);
            if (relativePath.StartsWith("\\"))
                relativePath = relativePath.Remove(0, 1);
            Uri repoistoryPathUri;
            if (Uri.TryCreate(profile.Connection.DefaultConnectionSettings.Source, relativePath, out repoistoryPathUri))
            {
                ProfileContentViewConfiguration.RepositorySubItem content = new ProfileContentViewConfiguration.RepositorySubItem
                {
                    Name = displayName,
                    Path = repoistoryPathUri.AbsoluteUri,
                    AuthorizedUsersClearText = authorizedUserList
                };
                contentViewConfig.RepositoryLocationAlternatePath = new List<ProfileContentViewConfiguration.RepositorySubItem> { content };
                contentViewConfigFile = GetSavePathForContentCustomView(displayName);
                // Saves only when a path was chosen and either no file exists there or the user
                // confirms the overwrite with OK.
                if (!string.IsNullOrEmpty(contentViewConfigFile) && !(File.Exists(contentViewConfigFile) && !(MessageBox.Show(SDResourceProvider.Instance.PublishResourceText.XSDPFileAlreadyExists, SDResourceProvider.Instance.PublishResourceText.XSDPFileAlreadyExistsTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)))
                {
                    ClientConnectionHelper.EncryptUserData(contentViewConfig.RepositoryConnection);
                    using (MemoryStream stream = new MemoryStream())
                    {
                        HelperFunctions.SaveToStreamDataContractSerializer<ProfileContentViewConfiguration>(contentViewConfig, stream);
                        // The checksum is computed from the serialized configuration after the
                        // user data is encrypted and while CheckSum still holds its previous
                        // value. Deploy relies on this same value when it checks for changes.
                        contentViewConfig.CheckSum = HelperFunctions.CheckSum(stream);
                    }
                    XmlUtil.SaveXmlFile<List<ProfileContentViewConfiguration>>(contentViewConfigFile, new List<ProfileContentViewConfiguration> { contentViewConfig });
                }
            }
            else
            {
                SharedLogger.Instance.WriteInfo(string.Format("Could not create partial profile url, SourceBasePath: {0}, SelectedRelativePath: {1}, Current directory(this.directory): {2} ", profile.Connection.DefaultConnectionSettings.Source.AbsoluteUri, relativePath, this.directory));
            }
            return contentViewConfigFile;
        }

        /// <summary>
        /// Starts the folder prompt at the user's application data folder and names the file after
        /// the display name with the .xsdp extension. An empty answer returns an empty path.
        /// </summary>
        private static string GetSavePathForContentCustomView(string displayName)
        {
            string exportPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            exportPath = UIHelper.PromptUserForSelectedPath(exportPath);
            if (string.IsNullOrEmpty(exportPath))
            {
                return string.Empty;
            }
            return Path.Combine(exportPath, displayName + ".xsdp");
        }

        /// <summary>
        /// Profiler.Load fills the returned view from directory, so the view's On... commands act
        /// on that profile. A view that skipped Load would have nothing loaded.
        /// </summary>
        private AdminLiteProfileView InitProfilerWithProfileView()
        {
            AdminLiteProfileView view = new AdminLiteProfileView();
            Profiler profiler = new Profiler(directory, view);
            profiler.Load();
            return view;
        }

        /// <summary>
        /// Compiles the file list of the "files" folder, passing a trailing separator, and saves
        /// its combined checksum at the signature path under directory. The signature's folder is
        /// created first because the save needs it to exist.
        /// </summary>
        private void CreateSignature()
        {
            ProfileCompiler compiler = new ProfileCompiler();
            FileListWrapper globalFileList = compiler.Compile(SDHelper.PathCombine(directory, "files" + System.IO.Path.DirectorySeparatorChar), true);
            string sourceSignaturePath = SDHelper.PathCombine(directory, ApplicationSettings.SourceSignaturePath);
            if (!Directory.Exists(Path.GetDirectoryName(sourceSignaturePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sourceSignaturePath));
            }
            Compressor.Default.Save(new Signature() { HashValue = globalFileList.GetLocalChecksum() }, sourceSignaturePath);
        }


        
        /// <summary>
        /// Requires a "files" child folder and otherwise throws an ArgumentException, which Run
        /// passes on to its caller. The local connection is merged with the online connections, and
        /// signing is required unless skipValidationFlag is set.
        /// </summary>
        private ApplicationSettings CreateFolderSettings(DirectoryInfo di)
        {
            if (di.EnumerateDirectories("files", SearchOption.TopDirectoryOnly).FirstOrDefault() != null)
            {
                ConnectionSettings localConnection = new ConnectionSettings() { UseLocalConnection = true, Source = new Uri(di.FullName + Path.DirectorySeparatorChar), ConnectionName = GetDownloadConnectionName(di), IsLocalConnection = true };

                ClientConnection currentClientConnection = ClientConnectionHelper.MergeLocalAndOnlineConnections(di, localConnection);
                ApplicationSettings settings = ApplicationSettings.Load(currentClientConnection);
               
                settings.ApplySourceToFiles = true;
                settings.UseDynamicFileList = true;

                settings.SigningRequired = !skipValidationFlag;
                return settings;

            }

            throw new ArgumentException(di.FullName + " is not a valid file/folder.");
        }
        /// <summary>
        /// Returns null for a path that is not a directory, which makes UpdateCommand return false
        /// without starting anything.
        /// </summary>
        private ApplicationSettings CreateSettings(string path)
        {
            if (IsDirectory(path))
                return CreateFolderSettings(new DirectoryInfo(path));
            return null;
        }
        private bool IsDirectory(string path)
        {
           return FileManager.IsDirectory(path);
        }

        /// <summary>
        /// Like every Dispatch helper below, it does nothing without a form and uses Invoke when
        /// called off the form's thread, because client and cleaner events can arrive from worker
        /// threads.
        /// </summary>
        private void SetPublishLocation(string publishedPath)
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.SetPublishLocation(publishedPath)));
                }
                else
                {
                    view.SetPublishLocation(publishedPath);
                }
            }
        }
        /// <summary>
        /// update is passed on to the form unchanged together with the message and its level.
        /// </summary>
        private void DispatchMessage(string message, TransferProgressLevel level, bool update=false)
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.SetDetailMessage(message, level, update)));
                }
                else
                {
                    view.SetDetailMessage(message, level, update);
                }
            }
        }

        private void DispatchMaxProgress(int maxValue)
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.SetMaxProgress(maxValue)));
                }
                else
                {
                    view.SetMaxProgress(maxValue);
                }
            }
        }
        private void DispatchProgress(int maxValue)
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.SetProgress(maxValue)));
                }
                else
                {
                    view.SetProgress(maxValue);
                }
            }
        }
        /// <summary>
        /// Shown in the form's result area. Run's error handler and the finish handlers both send
        /// their final status here.
        /// </summary>
        private void DispatchResult(string result)
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.SetResult(result)));
                }
                else
                {
                    view.SetResult(result);
                }
            }
        }
        private void CallRunFinishedInView()
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.RunFinished()));
                }
                else
                {
                    view.RunFinished();
                }
            }
        }
        /// <summary>
        /// Closes the form when auto-exit is set or the user cancelled a running transfer, and ends
        /// the message loop directly when there is no form. In every other case it only marks the
        /// run finished, so the form stays open for the user.
        /// </summary>
        private void ExitView()
        {
            if ((autoexitFlag || requestQuit))
            {
                if (view != null)
                {
                    if (view.InvokeRequired)
                    {
                        view.Invoke(new Action(() => view.Close()));
                    }
                    else
                    {
                        view.Close();
                    }
                }
                else
                {
                    ExitThread();
                }
            }
            else
            {
                CallRunFinishedInView();
            }
        }

        /// <summary>
        /// Asks the form to close after a delay. This is used only after a successful cleanup or
        /// update.
        /// </summary>
        private void DispatchDelayedCloseCommandForUI()
        {
            if (view != null)
            {
                if (view.InvokeRequired)
                {
                    view.Invoke(new Action(() => view.DelayClose()));
                }
                else
                {
                    view.DelayClose();
                }
            }
        }


        /// <summary>
        /// Returns true when any display name in the given configurations matches an item name in
        /// the configurations already installed on this system. The names are compared exactly, and
        /// the provider is queried again for each item.
        /// </summary>
        private bool IsProfileAlreadyDeployed(List<ProfileContentViewConfiguration> profileContentConfigList)
        {
            foreach (var profileContensViewItem in profileContentConfigList)
            {

                foreach (var profileContentSubItem in profileContensViewItem.RepositoryLocationAlternatePath)
                {
                    var displayName = profileContentSubItem.Name;
                    ProfileContentViewConfigurationProvider configurationProvider = new ProfileContentViewConfigurationProvider();
                    var contentViewConfigurationList = configurationProvider.GetProfileContentViewConfiguration();
                    if (contentViewConfigurationList.Find(item => item.RepositoryLocationAlternatePath.Find(profileItem => string.Equals(profileItem.Name, displayName)) != null) != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A single item that passes its own authorization check is enough, so the result is true.
        /// An empty list, or items with no sub-items, returns false.
        /// </summary>
        private bool IsUserAuthorizedForProfileContent(List<ProfileContentViewConfiguration> contentViewConfigurationList)
        {
            foreach (var profileContentViewConfigItem in contentViewConfigurationList)
            {
                foreach (var profileContentSubItem in profileContentViewConfigItem.RepositoryLocationAlternatePath)
                {
                    if (profileContentSubItem.CheckAuthorization())
                    {
                        return true;
                    }
                } 
            }
            return false;
        }


        /// <summary>
        /// Any result other than the cleanup-failed text schedules a delayed close. The comparison
        /// is made on the localized message text itself.
        /// </summary>
        private void contentCleaner_ResultReceived(object sender, CleanupEventArgs e)
        {
            DispatchResult(e.Message);
            if (!string.Equals(e.Message, SDResourceProvider.Instance.CleanUpResourceText.CleanupFailed))
            {
                DispatchDelayedCloseCommandForUI();
            }
        }

        /// <summary>
        /// UserState carries the new maximum and ProgressPercentage the current value. A negative
        /// value in either leaves that part of the form unchanged.
        /// </summary>
        private void contentCleaner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if ((int)e.UserState >= 0)
            {
                DispatchMaxProgress((int)e.UserState);
            }
            if (e.ProgressPercentage >= 0)
            {
                DispatchProgress(e.ProgressPercentage);
            }
        }

        private void contentCleaner_CleanupChanged(object sender, CleanupEventArgs e)
        {
            DispatchMessage(e.Message, e.Level, e.Update);
        }

        /// <summary>
        /// While a transfer is running, the close is cancelled and the update is stopped instead,
        /// and requestQuit lets ExitView close the form once the client reports that it has
        /// finished. When no transfer is running, the form closes normally.
        /// </summary>
        private void view_RunCancelled(object sender, CancelEventArgs e)
        {
            if (clientApplication != null && clientApplication.IsRunning)
            {
                clientApplication.CancelUpdate();
                e.Cancel = true;
                requestQuit = true;
            }
        }

        /// <summary>
        /// A negative Maximum or Value leaves the form unchanged. The message is forwarded in every
        /// case.
        /// </summary>
        private void clientApplication_ProgressChanged(object sender, TransferProgressEventArgs e)
        {
            if (e.Maximum >= 0)
            {
                DispatchMaxProgress(e.Maximum);
            }
            if (e.Value >= 0)
            {
                DispatchProgress(e.Value);
            }
            DispatchMessage(e.Message, e.Level, e.Update);
        }

        /// <summary>
        /// A cancelled run only reports that it was cancelled. Success shows the result, or an
        /// incomplete notice when the result is null, and schedules a delayed close. An error shows
        /// the failure text and the error message at Critical level.
        /// </summary>
        private void clientApplication_UpdateFinishedView(object sender, UpdateCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                DispatchResult(SDResourceProvider.Instance.UpdateResourceText.OperationCancelled);
            }
            else if (e.Error == null)
            {
                DispatchResult((e.Result != null) ? e.Result.ToString() : SDResourceProvider.Instance.UpdateResourceText.OperationIncomplete);
                DispatchDelayedCloseCommandForUI();
            }
            else
            {
                DispatchResult(SDResourceProvider.Instance.UpdateResourceText.UpdateFailedDetails);
                DispatchMessage(e.Error.Message, TransferProgressLevel.Critical);
            }
            ExitView();
        }
        /// <summary>
        /// Attached in every mode, so in no-UI mode this is what ends the message loop when
        /// autoexitFlag is set.
        /// </summary>
        private void clientApplication_UpdateFinished(object sender, UpdateCompletedEventArgs e)
        {
            ExitView();
        }

        #endregion

        #endregion
    }
}
