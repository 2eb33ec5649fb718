using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.CommonLibrary.Profile.Events;
using BRINENOR.Updater.CommonLibrary.Profile.RegistryManager;

namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    /// <summary>
    /// Raises RepositoryChanged when watched connection files appear, disappear or are renamed.
    /// Owns its watchers and disposes them.
    /// </summary>
    public class ConnectionMonitor : IDisposable
    {

        #region Fields

        private List<FileSystemWatcher> fileSystemXmlWatchers;
        private List<RegistryValueWatcher> registryWatcher;

        private bool disposed;

        #endregion

        #region Events
        public delegate void RepositoryChangeEventHandler(object sender, ConnectionChangeEventArgs e);

        public event RepositoryChangeEventHandler RepositoryChanged;
        #endregion

        #region Constructors

        public ConnectionMonitor()
        {
            this.fileSystemXmlWatchers = new List<FileSystemWatcher>();
            this.registryWatcher = new List<RegistryValueWatcher>();
        }

        /// <summary>
        /// Each entry is a directory path and a file filter, with one watcher per pair. The
        /// FileSystemWatcher.Path setter throws ArgumentException for a directory that does not
        /// exist.
        /// </summary>
        public ConnectionMonitor(Dictionary<string, string> pathsToMonitor, Dictionary<RegistryKey, string> registryKeysToMonitor): this()
        {
            if (pathsToMonitor != null)
            {
                //For each combination of path+filter
                foreach (var pathFilter in pathsToMonitor)
                {
                    this.fileSystemXmlWatchers.Add(CreateFileSystemWatcher(pathFilter.Key, pathFilter.Value));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The create file system watcher.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <returns>
        /// The <see cref="FileSystemWatcher"/>.
        /// </returns>
        private FileSystemWatcher CreateFileSystemWatcher(string path, string filter)
        {
            // Create a new FileSystemWatcher and set its properties.
            FileSystemWatcher watcher = new FileSystemWatcher();

            // Watch for changes in LastAccess and LastWrite times, and 
            // the renaming of files or directories.
            watcher.NotifyFilter = NotifyFilters.FileName
                | NotifyFilters.LastWrite
                | NotifyFilters.LastAccess;

            // Only Created, Deleted and Renamed are handled below. With no Changed handler, edits
            // to an existing file raise nothing, despite the LastWrite and LastAccess filters.
            watcher.Path = path;
            watcher.Filter = filter;

            // Add event handlers.
            watcher.Created += connectionXmlWatcherWatchEvent;
            watcher.Deleted += connectionXmlWatcherWatchEvent;
            watcher.Renamed += connectionXmlWatcherWatchEvent;
            // Errors such as an internal buffer overflow are only logged. No change event is
            // raised for them, so changes lost that way go unreported.
            watcher.Error += connectionXmlWatcher_Error;
            // Begin watching.
            watcher.EnableRaisingEvents = true;
            return watcher;
        }

        /// <summary>
        /// The create registry watcher.
        /// </summary>
        /// <param name="registryKey">
        /// The registry key.
        /// </param>
        /// <param name="keyPath">
        /// The key path.
        /// </param>
        /// <param name="valueName">
        /// The value name.
        /// </param>
        /// <returns>
        /// The <see cref="RegistryValueWatcher"/>.
        /// </returns>
        private RegistryValueWatcher CreateRegistryWatcher(RegistryKey registryKey, string keyPath,  string valueName)
        {
            // The handler is attached before Start so the first notification cannot arrive
            // unhandled.
            var regWatcher = new RegistryValueWatcher(registryKey, keyPath, valueName);

            regWatcher.RegistryKeyChanged += registryWatcher_RegistryKeyChanged;
            regWatcher.Start();
                return regWatcher;
        }
        
        /// <summary>
        /// The connection xml watcher_ error.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void connectionXmlWatcher_Error(object sender, ErrorEventArgs e)
        {
            SharedLogger.Instance.WriteError(e.GetException());
        }

        /// <summary>
        /// The registry watcher_ registry key changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void registryWatcher_RegistryKeyChanged(object sender, EventArrivedEventArgs e)
        {
                // Runs on the watcher's thread, not the caller's. Subscribers must marshal any UI
                // work themselves.
                OnRepositoryChange(new ConnectionChangeEventArgs{ChangeType = ConnectionChangeType.Registry});    
        }

        // Define the event handlers. 
        /// <summary>
        /// The connection xml watcher watch event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void connectionXmlWatcherWatchEvent(object sender, FileSystemEventArgs e)
        {
                // File name and change kind are discarded. Subscribers learn only that some
                // watched file changed.
                OnRepositoryChange(new ConnectionChangeEventArgs { ChangeType = ConnectionChangeType.File});
        }

        /// <summary>
        /// The on repository change.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected virtual void OnRepositoryChange(ConnectionChangeEventArgs e)
        {
            lock (new object())
            {
                using (SDMutexHelper sharedMutex = new SDMutexHelper())
                {
                    // A zero timeout means no wait. When the mutex cannot be taken at once, this
                    // notification is dropped, not retried. It is released before the handler
                    // runs, so the handler never runs while holding it.
                    var done = sharedMutex.WaitToAcquireMutex(0);
                    if (done)
                    {
                        sharedMutex.ReleaseMutex();
                        // Copied to a local so an unsubscribe between the null check and the call
                        // cannot cause a NullReferenceException.
                        var handler = RepositoryChanged;
                        if (handler != null)
                            handler(this, e);
                    }
                }
            }
        }
        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            {
                // Repeated calls do nothing after the first.
                if (!this.disposed)
                {
                  
                    // The watchers are managed objects. They are touched only on the Dispose path,
                    // because during finalization they may already have been finalized.
                    if (disposing)
                    {
                        if (this.registryWatcher != null)
                        {
                            this.registryWatcher.ForEach(regWatcherItem => regWatcherItem.Dispose());
                            // Nulling the lists guards against disposing the watchers twice.
                            this.registryWatcher = null;    
                        }
                        
                        if (this.fileSystemXmlWatchers != null)
                        {
                            this.fileSystemXmlWatchers.ForEach(fileSystemWatcher => fileSystemWatcher.Dispose());
                            this.fileSystemXmlWatchers = null;
                        }
                    }

                    // Indicate that the instance has been disposed.
                    this.disposed = true;
                }
            }
        }

        #endregion

        #region Destructor

        /// <summary>
        /// The ~connection monitor.
        /// </summary>
        ~ConnectionMonitor()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
