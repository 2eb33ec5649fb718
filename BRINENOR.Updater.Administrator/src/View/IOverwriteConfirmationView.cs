using System;

namespace BRINENOR.Updater.Administrator.View
{
    /// <summary>
    /// Asks whether files that already stand in the destination may be overwritten.
    /// </summary>
    public interface IOverwriteConfirmationView : IDisposable
    {
        /// <summary>True when the user allows the overwrite.</summary>
        bool Show();
    }
}
