/*
 * Watches two values under HKLM SOFTWARE\ValroTor\SDUP and raises a single event when either one
 * changes. The constructor builds one RegistryValueWatcher per value, subscribes to it and starts
 * it straight away, so watching begins on construction. Each watcher notification is re-raised as
 * RedirectValroTorValueChanged, with this object as sender and the original EventArrivedEventArgs.
 * Dispose releases every watcher.
 */
using System;
using System.Collections.Generic;
using System.Management;

using Microsoft.Win32;

using BRINENOR.Updater.CommonLibrary.Profile.RegistryManager;

namespace BRINENOR.Updater.CommonLibrary.RegistryManager
{
    /// <summary>
    /// This class uses the RegistryValueWatcher class to track value changes made to registry settings in the BRINENOR product profile
    /// </summary>
    public class RegValroTorWatcher : IDisposable
    {
        private List<RegistryValueWatcher> registryWatcherList;

        /// <summary>
        /// Both watched values share this delegate, and the sender is always this object, so
        /// handlers cannot tell from the sender which value changed.
        /// </summary>
        private EventHandler redirectValroTorValueChanged;

        private bool disposed;

        public event EventHandler RedirectValroTorValueChanged
        {
            add { redirectValroTorValueChanged += value; }
            remove { redirectValroTorValueChanged -= value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RegValroTorWatcher()
        {
            registryWatcherList = new List<RegistryValueWatcher>();
            List<Tuple<RegistryKey, string, string>> registryLocations = new List<Tuple<RegistryKey, string, string>>();

            //////////////////////////
            // Registry values to watch for changes
            //////////////////////////
            registryLocations.Add(new Tuple<RegistryKey, string, string>(Registry.LocalMachine, "SOFTWARE\\ValroTor\\SDUP", "RedirectValroTorContent"));
            registryLocations.Add(new Tuple<RegistryKey, string, string>(Registry.LocalMachine, "SOFTWARE\\ValroTor\\SDUP", "RedirectSDUPFolder"));

            // Watchers are already running when the constructor returns, and a change that arrives
            // before anyone subscribes finds a null delegate and is dropped.
            AddKeysToMonitor(registryLocations);
        }

        private void AddKeysToMonitor(List<Tuple<RegistryKey, string, string>> registryLocations)
        {
            foreach (Tuple<RegistryKey, string, string> registryLocation in registryLocations)
            {
                registryWatcherList.Add(CreateRegistryWatcher(registryLocation.Item1, registryLocation.Item2, registryLocation.Item3));
            }
        }

        private RegistryValueWatcher CreateRegistryWatcher(RegistryKey registryKey, string keyPath, string valueName)
        {
            RegistryValueWatcher registryWatcher = new RegistryValueWatcher(registryKey, keyPath, valueName);
            registryWatcher.RegistryKeyChanged += registryWatcher_RegistryKeyChanged;
            // Start is called only after the handler is attached, so no notification from this
            // watcher is missed.
            registryWatcher.Start();
            return registryWatcher;
        }

        private void registryWatcher_RegistryKeyChanged(object sender, EventArrivedEventArgs e)
        {
            OnRedirectValroTorValueChange(e);
        }

        private void OnRedirectValroTorValueChange(EventArrivedEventArgs e)
        {
            if (redirectValroTorValueChanged != null)
            {
                redirectValroTorValueChanged(this, e);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The watchers are disposed only on the explicit Dispose path. Nulling the list
                // and setting the disposed flag make repeated calls do nothing.
                if (disposing && registryWatcherList != null)
                {
                    registryWatcherList.ForEach(regWatcherItem => { regWatcherItem.Dispose(); });
                    registryWatcherList = null;
                }

                disposed = true;
            }
        }

        ~RegValroTorWatcher()
        {
            // The finalizer passes false, so it only sets the disposed flag and leaves the
            // watchers untouched.
            Dispose(false);
        }

        #endregion IDisposable Members
    }
}
