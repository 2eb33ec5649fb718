using System;
using System.Security.Principal;
using System.Threading;
using System.Security.AccessControl;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Util
{
    /// <summary>
    /// Wraps a named mutex with the Global\ prefix, so processes in different user sessions contend
    /// for the same lock.
    /// </summary>
    public class SDMutexHelper : IDisposable
    {
        private const string SingleApplicationMutexName = @"Global\AAValroTorSingleInstance";

        public const int DefaultMillisecondsTimeout = 1000;
        private Mutex mutex;

        /// <summary>
        /// Subclasses can override this to guard a different named lock.
        /// </summary>
        protected virtual string MutexName
        {
            get 
            {
                return SingleApplicationMutexName;
            }
        }

        /// <summary>
        /// Waits a certain number of miliseconds until it successfully acquires the mutex
        /// This is done, so that two instances of the application do not happen to collide
        /// executing the same function at the same time
        /// </summary>
        /// <param name="millisecondsTimeout">Miliseconds to wait until the application should stop waiting for mutex</param>
        /// <returns>A bool indicating that the lock was acquired</returns>
        public bool WaitToAcquireMutex(int millisecondsTimeout)
        {
            bool createdNew;
            // Returns false when the mutex could neither be opened nor created.
            TryGetExistingMutex(out createdNew);

            if(mutex == null) 
            {
                return false;
            }

            try
            {
                if (mutex.WaitOne(millisecondsTimeout))
                {
                    SharedLogger.Instance.WriteInfo("Mutex acquired");
                    return true;
                }
                SharedLogger.Instance.WriteInfo("Failed to acquire mutex");
                return false;
            }
            catch (AbandonedMutexException)
            {
                // The wait still hands ownership to this thread after an abandon, so this counts
                // as acquired.
                SharedLogger.Instance.WriteInfo("Mutex was abandoned");
                return true;
            }
        }

        /// <summary>
        /// Releases a lock on the mutex, if possible
        /// </summary>
        public bool ReleaseMutex()
        {
            bool createdNew;
            // createdNew is true only when this call had to create the handle. On a helper already
            // used for waiting it stays false, so the release goes ahead.
            TryGetExistingMutex(out createdNew);

            if(mutex == null) 
            {
                SharedLogger.Instance.WriteInfo("Mutex couldn't be retrieved or created");
                return true;
            }

            try
            {
                if (!createdNew)
                {
                    mutex.ReleaseMutex();
                    SharedLogger.Instance.WriteInfo("Mutex released");
                }
                else
                {
                    SharedLogger.Instance.WriteInfo("New mutex created, nothing to release");
                }
            }
            catch (ApplicationException)
            {
                SharedLogger.Instance.WriteInfo("Failed to release mutex");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the existing mutex if there is one, if not it creates it
        /// </summary>
        private void TryGetExistingMutex(out bool createdNew)
        {
            // The handle is created once per helper and reused. With initiallyOwned false,
            // creating it takes no ownership. Failures are logged, not thrown, and leave mutex
            // null.
            createdNew = false;
            try
            {
                MutexSecurity security = GetMutexSecurity();
                lock (new Object())
                {
                    if (mutex == null)
                    {
                        mutex = new Mutex(false, MutexName, out createdNew, security);
                    }
                }
            }
            catch (System.UnauthorizedAccessException ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            catch (WaitHandleCannotBeOpenedException ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            catch (ArgumentException ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
        }

        /// <summary>
        /// Gets the security for the mutex, allowing access from other user
        /// </summary>
        private MutexSecurity GetMutexSecurity()
        {
            MutexSecurity securitySetting = new MutexSecurity();
            // Grants the World SID full control, so processes of other users can open the
            // same-named mutex. The account name is obtained by translation rather than written
            // out.
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            NTAccount account = securityIdentifier.Translate(typeof(NTAccount)) as NTAccount;
            string accountName = account.ToString();

            MutexAccessRule rule = new MutexAccessRule(accountName, MutexRights.FullControl, AccessControlType.Allow);
            securitySetting.AddAccessRule(rule);

            return securitySetting;
        }

        /// <summary>
        /// Disposes the mutex instance
        /// </summary>
        public void Dispose()
        {
            // Closes the handle only; ReleaseMutex is not called here.
            if (mutex != null)
            {
               mutex.Dispose();
               mutex = null;
            }
        }
    }
}
