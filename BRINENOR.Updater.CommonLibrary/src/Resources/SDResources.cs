/*
 * Turns each text property into a lookup key: a getter calls Get with no argument, the compiler
 * supplies the property name, and Get prefixes the group's class name before asking the shared
 * SDResourceManager. CreateInstance builds all seven groups over one manager, so every group reads
 * from the same source. Nothing is cached here: every property read performs a fresh lookup
 * through the manager.
 */
using System.Runtime.CompilerServices;

namespace BRINENOR.Updater.CommonLibrary.Resources
{
    /// <summary>
    /// The updater's texts in seven groups, each looked up as "Group.Name" through SDResourceManager
    /// from localization.xml; a text found nowhere reads as its name.
    /// </summary>
    public class SDResources
    {
        /// <summary>
        /// The only code that fills the group properties, since their setters are private; an
        /// SDResources made with the implicit public constructor has all seven groups null. The
        /// manager is not checked here, so a null one only fails with a NullReferenceException on
        /// the first text read.
        /// </summary>
        public static SDResources CreateInstance(SDResourceManager manager)
        {
            return new SDResources { CleanUpResourceText = new CleanUpResourceText(manager), CommonResourceText = new CommonResourceText(manager), CustomInstallerResourceText = new CustomInstallerResourceText(manager), DeleteResourceText = new DeleteResourceText(manager), ProfileResourceText = new ProfileResourceText(manager), PublishResourceText = new PublishResourceText(manager), UpdateResourceText = new UpdateResourceText(manager) };
        }

        public CleanUpResourceText CleanUpResourceText { get; private set; }
        public CommonResourceText CommonResourceText { get; private set; }
        public CustomInstallerResourceText CustomInstallerResourceText { get; private set; }
        public DeleteResourceText DeleteResourceText { get; private set; }
        public ProfileResourceText ProfileResourceText { get; private set; }
        public PublishResourceText PublishResourceText { get; private set; }
        public UpdateResourceText UpdateResourceText { get; private set; }
    }

    /// <summary>
    /// Base of every group: it holds the manager and builds keys from the runtime class name, so a
    /// class derived from a group would read its texts under its own name rather than its parent's.
    /// </summary>
    public abstract class SDResourceGroup
    {
        private readonly SDResourceManager manager;

        protected SDResourceGroup(SDResourceManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// [CallerMemberName] makes the compiler pass the calling member's name when name is
        /// omitted, and inside a property getter that is the property name. For
        /// CleanUpResourceText.CleanupFailed the key becomes "CleanUpResourceText.CleanupFailed"
        /// and the bare "CleanupFailed" goes along as the second argument. An explicit null gives a
        /// key ending in a dot, since concatenating null adds nothing.
        /// </summary>
        protected string Get([CallerMemberName] string name = null)
        {
            return manager.Get(GetType().Name + "." + name, name);
        }
    }

    /// <summary>
    /// The prefix is the class name exactly as written, capital U included, so every key in this
    /// group begins "CleanUpResourceText.".
    /// </summary>
    public class CleanUpResourceText : SDResourceGroup
    {
        public CleanUpResourceText(SDResourceManager manager) : base(manager) { }

        /// <summary>
        /// Each getter is the whole pattern: adding a property that calls Get() makes a new text
        /// available. Keys follow property names character for character, so renaming a property
        /// here requires renaming its localization entry too.
        /// </summary>
        public string CannotFindContentFile { get { return Get(); } }
        public string CleanupFailed { get { return Get(); } }
        public string CleanupProfileConfirmationText { get { return Get(); } }
        public string CleanupSucceeded { get { return Get(); } }
        public string ConfirmCleanupTitleText { get { return Get(); } }
        public string DeletingInProcess { get { return Get(); } }
        public string DeletingLocalMachineContent { get { return Get(); } }
        public string DeletingUsersContent { get { return Get(); } }
        public string FileCannotBeDeleted { get { return Get(); } }
        public string FileDeletedWithParam { get { return Get(); } }
        public string NothingToClean { get { return Get(); } }
        public string SuccessFilesDeletedWithParam { get { return Get(); } }
        public string SuccessRegistriesDeletedWithParam { get { return Get(); } }
        /// <summary>
        /// Long names need no special handling; this one is read under the key
        /// CleanUpResourceText.UserIsNotAdminOnlyLocalCleanupWillHappen.
        /// </summary>
        public string UserIsNotAdminOnlyLocalCleanupWillHappen { get { return Get(); } }
    }

    /// <summary>
    /// Shared texts used across operations; with this prefix, Ok is looked up as
    /// CommonResourceText.Ok and Cancel as CommonResourceText.Cancel.
    /// </summary>
    public class CommonResourceText : SDResourceGroup
    {
        public CommonResourceText(SDResourceManager manager) : base(manager) { }

        public string Add { get { return Get(); } }
        public string Cancel { get { return Get(); } }
        public string Cancelled { get { return Get(); } }
        public string Done { get { return Get(); } }
        public string Error { get { return Get(); } }
        public string Failed { get { return Get(); } }
        public string FuIsAlreadyRunning { get { return Get(); } }
        public string NoChanges { get { return Get(); } }
        public string Ok { get { return Get(); } }
        public string Success { get { return Get(); } }
    }

    /// <summary>
    /// A two-entry group whose keys are CustomInstallerResourceText.CreateCustomInstallerText and
    /// CustomInstallerResourceText.CreateCustomInstallerTitle.
    /// </summary>
    public class CustomInstallerResourceText : SDResourceGroup
    {
        public CustomInstallerResourceText(SDResourceManager manager) : base(manager) { }

        public string CreateCustomInstallerText { get { return Get(); } }
        public string CreateCustomInstallerTitle { get { return Get(); } }
    }

    /// <summary>
    /// Keys begin "DeleteResourceText.", so a property of the same name in another group reads a
    /// separate entry; the group prefix keeps equal names from colliding.
    /// </summary>
    public class DeleteResourceText : SDResourceGroup
    {
        public DeleteResourceText(SDResourceManager manager) : base(manager) { }

        public string DeleteingRegistryKeyNameWithParam { get { return Get(); } }
        public string DeletingFolderWithParam { get { return Get(); } }
        public string DeletingWithParam { get { return Get(); } }
        public string FileDeleted { get { return Get(); } }
        public string FolderDeleted { get { return Get(); } }
        public string RegistryDeleted { get { return Get(); } }
    }

    /// <summary>
    /// Keys here begin "ProfileResourceText.", for example
    /// ProfileResourceText.AuthorizedUsersListSample for the sample text.
    /// </summary>
    public class ProfileResourceText : SDResourceGroup
    {
        public ProfileResourceText(SDResourceManager manager) : base(manager) { }

        public string AddFoldersTitle { get { return Get(); } }
        public string AuthorizedUsersList { get { return Get(); } }
        public string AuthorizedUsersListSample { get { return Get(); } }
        public string MarkedAsRepositoryText { get { return Get(); } }
        public string SelectFolders { get { return Get(); } }
        public string UnableToGenerateCustomProfileView { get { return Get(); } }
        public string ValidProfileWasNotFound { get { return Get(); } }
    }

    /// <summary>
    /// The largest group; like the others it registers nothing, because each key is built when the
    /// property is read.
    /// </summary>
    public class PublishResourceText : SDResourceGroup
    {
        public PublishResourceText(SDResourceManager manager) : base(manager) { }

        /// <summary>
        /// Read under PublishResourceText.ConfigurationFileIsNotAValidProfileContentViewConfig, the
        /// full property name after the group prefix.
        /// </summary>
        public string ConfigurationFileIsNotAValidProfileContentViewConfig { get { return Get(); } }
        public string DeletingFileFromWithParam { get { return Get(); } }
        public string DeletingFileNbOfTotalWithTwoParams { get { return Get(); } }
        public string DeletingObsoleteFilesFromServer { get { return Get(); } }
        public string DomainAuthorizationNotAllowed { get { return Get(); } }
        public string FailedTUploadFileWithParam { get { return Get(); } }
        public string FailedToDeleteFileWithParam { get { return Get(); } }
        public string FileDeployedSuccesfully { get { return Get(); } }
        public string FileSuccessfullyDeletedFromWithParam { get { return Get(); } }
        public string FileSuccessfullyUploadedWithParam { get { return Get(); } }
        public string NoChangesNothingUploaded { get { return Get(); } }
        public string NoMappingWasFoundForWithParam { get { return Get(); } }
        public string NotAuthorizedToDeploy { get { return Get(); } }
        public string PartialRepositoryPathIsInvalid { get { return Get(); } }
        public string ProfileContentWasTemparedWith { get { return Get(); } }
        public string ProfileWithSameNameAlreadyDeployedOnCurrentSystem { get { return Get(); } }
        public string ProfileWithSameNameTitle { get { return Get(); } }
        public string PublishResultTitle { get { return Get(); } }
        public string PublishSuccesText { get { return Get(); } }
        public string Publishing { get { return Get(); } }
        public string UploadedingFileWithParam { get { return Get(); } }
        public string UploadingFileNbOfTotalWithTwoParams { get { return Get(); } }
        public string UploadingFiles { get { return Get(); } }
        public string XSDPFileAlreadyExists { get { return Get(); } }
        public string XSDPFileAlreadyExistsTitle { get { return Get(); } }
    }

    /// <summary>
    /// Keys begin "UpdateResourceText."; for example NothingToUpdate reads
    /// UpdateResourceText.NothingToUpdate.
    /// </summary>
    public class UpdateResourceText : SDResourceGroup
    {
        public UpdateResourceText(SDResourceManager manager) : base(manager) { }

        public string CheckingFileSourceTargetWithParam { get { return Get(); } }
        public string CheckingPrerequisites { get { return Get(); } }
        public string ConnectedToServerWithParam { get { return Get(); } }
        public string ConnectingToRepositoryWithParam { get { return Get(); } }
        public string ConnectingToServerWithParam { get { return Get(); } }
        public string DefaultUpdateErrorMessage { get { return Get(); } }
        public string DeletingObsoleteFileNbOfTotalWithTwoParams { get { return Get(); } }
        public string DeletingObsoleteFiles { get { return Get(); } }
        public string DownloadingFileFromToWithParam { get { return Get(); } }
        public string FailedToDownloadFileWithParam { get { return Get(); } }
        public string FailedToValidatePrerequisite { get { return Get(); } }
        public string FailedToValidatePrerequisiteWithParam { get { return Get(); } }
        public string FileSuccessfullyDownloadedWithParam { get { return Get(); } }
        public string Initializing { get { return Get(); } }
        public string InvalidDirectoryWithParam { get { return Get(); } }
        public string NothingToUpdate { get { return Get(); } }
        public string OperationCancelled { get { return Get(); } }
        public string OperationIncomplete { get { return Get(); } }
        public string PowerPointOpenErrorMessage { get { return Get(); } }
        public string PreFlightStarted { get { return Get(); } }
        public string ReceivingUpdate { get { return Get(); } }
        public string ReceivingUpdateWithParam { get { return Get(); } }
        public string SkipConnectingToRepositoryWithParam { get { return Get(); } }
        public string SynchronizedFileNbOfTotalWithTwoParams { get { return Get(); } }
        public string Synchronizing { get { return Get(); } }
        public string TransferingFileNbOfTotalWithTwoParams { get { return Get(); } }
        public string UpdateCompletedSuccessfully { get { return Get(); } }
        public string UpdateFailedDetails { get { return Get(); } }
        public string UpdateInitialized { get { return Get(); } }
        public string ValidatingWithParam { get { return Get(); } }
        public string WordOpenErrorMessage { get { return Get(); } }
        /// <summary>
        /// The digits are part of the property name and so of the key, for example
        /// UpdateResourceText.SP2010EndPointWithParam.
        /// </summary>
        public string SP2010EndPointWithParam { get { return Get(); } }
        public string SP2010FileSourceWithParam { get { return Get(); } }
        public string SP2010ResultWithParam { get { return Get(); } }
        public string SP2010FileSizeWithParam { get { return Get(); } }
    }
}
