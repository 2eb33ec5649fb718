namespace BRINENOR.Updater.Administrator
{
    /// <summary>
    /// The commands a view offers; the presenter allows new and copied profiles only with a licence.
    /// </summary>
    public class ViewActionsStatus
    {
        public bool AllowNewProfile { get; set; }

        public bool AllowCopyProfile { get; set; }
    }
}
