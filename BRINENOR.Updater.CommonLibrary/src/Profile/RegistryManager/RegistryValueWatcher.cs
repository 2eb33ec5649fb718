/*
 * Watches one registry value under HKEY_LOCAL_MACHINE through WMI and raises RegistryKeyChanged
 * when it changes. The constructor builds a RegistryValueChangeEvent query only when the key
 * passed in is the HKEY_LOCAL_MACHINE root itself; for any other key the query stays null and
 * Start only logs and returns. Start creates a ManagementEventWatcher for the query, routes its
 * events to OnRegistryKeyChanged and starts it, logging a start failure instead of throwing. Stop
 * disposes the instance, which also clears the query, so the same instance cannot be started
 * again.
 */
using System;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Profile.RegistryManager
{
    public class RegistryValueWatcher : IDisposable
    {
        private const string PATH_SEPARATOR = "\\";
        private const string PATH_DOUBLE_SEPARATOR = "\\\\";
        private WqlEventQuery wqlQuery;
        private ManagementEventWatcher watcher;
        private bool disposed;

        /// <summary>
        /// Occurs when the watched registry value changes.
        /// </summary>
        public event EventArrivedEventHandler RegistryKeyChanged;

        public RegistryValueWatcher(RegistryKey key, string path, string valueName)
        {
            // RegistryKey.Name holds the full key path, so a subkey opened from HKEY_LOCAL_MACHINE
            // has a longer name and does not match.
            if (key.Name.Equals(Registry.LocalMachine.Name))
            {
                // HKLM + specific valuename
                wqlQuery = this.GetWqlQueryHKLM(path, valueName);
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            if (wqlQuery == null)
            {
                SharedLogger.Instance.WriteInfo("RegistryWatcher: wql query is not defined");
                return;
            }

            watcher = new ManagementEventWatcher(wqlQuery);
            SharedLogger.Instance.WriteInfo("Waiting for an event...");
            watcher.EventArrived += new EventArrivedEventHandler(watcher_EventArrived);

            try
            {
                watcher.Start();
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            if (watcher != null)
            {
                watcher.Stop();
            }

            // Dispose stops the watcher as well, so after Stop the instance is always disposed.
            this.Dispose();
        }

        /// <summary>
        /// Handles the EventArrived event of the watcher control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Management.EventArrivedEventArgs" /> instance containing the event data.</param>
        private void watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            this.OnRegistryKeyChanged(e);
        }

        private WqlEventQuery GetWqlQueryHKLM(string path, string valueName)
        {
            // An empty path gives no query, which leaves the watcher inactive.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of each quote is not doubled again.
            path = EscapeWqlLiteral(this.ChangePathToWqlPath(path));

            // The query ends up like KeyPath = 'Software\\Vendor' AND ValueName = 'Version'; a
            // null valueName becomes an empty literal, because concatenating null adds nothing.
            return new WqlEventQuery(
                "SELECT * FROM " +
                "RegistryValueChangeEvent WHERE " +
                "Hive = 'HKEY_LOCAL_MACHINE' " +
                "AND KeyPath = '" + path + "'" +
                " AND ValueName = '" + EscapeWqlLiteral(valueName) + "'");
        }

        /// <summary>
        /// Builds a tree-change query on HKEY_USERS whose RootPath begins with the current user's
        /// SID, e.g. &lt;SID&gt;\\Software\\Vendor, so changes anywhere below that key are
        /// reported.
        /// </summary>
        private WqlEventQuery GetWqlQueryHKCU(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            path = EscapeWqlLiteral(this.ChangePathToWqlPath(path));

            var user = WindowsIdentity.GetCurrent();
            return new WqlEventQuery(
                "SELECT * FROM " +
                "RegistryTreeChangeEvent WHERE " +
                "Hive = 'HKEY_USERS' " +
                "AND RootPath = '" + user.User.Value + PATH_DOUBLE_SEPARATOR + path + "'");
        }

        private static string EscapeWqlLiteral(string value)
        {
            // Puts a backslash before each single quote so the value cannot close the quoted WQL
            // literal, e.g. it's becomes it\'s.
            return value == null ? null : value.Replace("'", "\\'");
        }

        private string ChangePathToWqlPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // WQL literals need doubled backslashes, so Software\Vendor becomes Software\\Vendor;
            // a path that already has any doubled backslash, or none at all, is returned
            // unchanged.
            if (path.Contains(PATH_SEPARATOR) && !path.Contains(PATH_DOUBLE_SEPARATOR))
            {
                return path.Replace(PATH_SEPARATOR, PATH_DOUBLE_SEPARATOR);
            }

            return path;
        }

        /// <summary>
        /// Called when the watched registry value changes.
        /// </summary>
        /// <param name="e">The instance containing the event data.</param>
        protected virtual void OnRegistryKeyChanged(EventArrivedEventArgs e)
        {
            if (this.RegistryKeyChanged != null)
            {
                // Subscribers receive this watcher as sender, not the underlying
                // ManagementEventWatcher.
                this.RegistryKeyChanged(this, e);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Only the disposing path touches the watcher; the finalizer path just marks the
                // instance disposed, because other managed objects may already have been
                // finalized.
                if (disposing)
                {
                    if (watcher != null)
                    {
                        this.watcher.Stop();
                        this.watcher.Dispose();
                        this.watcher = null;
                    }

                    if (wqlQuery != null)
                    {
                        this.wqlQuery = null;
                    }
                }

                this.disposed = true;
            }
        }

        ~RegistryValueWatcher()
        {
            this.Dispose(false);
        }
    }
}
