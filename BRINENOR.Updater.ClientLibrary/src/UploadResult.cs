namespace BRINENOR.Updater.ClientLibrary
{
    /// <summary>
    /// What a publish did: whether it ran to its end, and how many files and registry entries it
    /// uploaded and deleted.
    /// </summary>
    public class UploadResult
    {
        public bool Result { get; set; }
        public int UploadedFiles { get; set; }
        public int UploadedRegistryEntries { get; set; }
        public int DeletedFiles { get; set; }
        public int DeletedRegistryEntries { get; set; }
    }
}
