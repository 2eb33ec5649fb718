/*
 * Provides one process-wide logger that writes to a rolling text file under GalranoPathProvider's
 * SDUPFolder, in Logs\sdupdater.log. The private constructor builds an Enterprise Library
 * LogWriter once. It uses an Error and an Information category source that share a single file
 * listener, and adds a filter that keeps only Error entries when the logLevel app setting is
 * "Error". The Write methods build LogEntry objects in those categories and first check that
 * logging is enabled. LogPath exposes the resolved file path.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.IO;
using BRINENOR.Updater.CommonLibrary.DestinationTranslator;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;


namespace BRINENOR.Updater.CommonLibrary.Logging
{
    public class SharedLogger
    {
        private const string GeneralCategory = "General";
        private const string ErrorCategory = "Error";
        private const string InformationCategory = "Information";
        private String logPath;

        #region Singleton
        private static readonly SharedLogger Loader = new SharedLogger();

        /// <summary>
        /// An explicit static constructor, even an empty one, removes beforefieldinit, so Loader is
        /// created when the type is first used rather than at a point the runtime chooses.
        /// </summary>
        static SharedLogger()
        {
        }

        private SharedLogger()
        {
            this.CreateManualWriter();
        }

        private void CreateManualWriter()
        {
            var galranoPathProvider = new GalranoPathProvider();
            string logPath = Path.Combine(galranoPathProvider.SDUPFolder, @"Logs\sdupdater.log");
            this.logPath = logPath;

            // Each entry is written as five lines: local timestamp, message, category, machine and
            // app domain. Extended properties have no placeholder in this template.
            TextFormatter formatter
            = new TextFormatter("Timestamp: {timestamp(local)} {newline}"
            + "Message: {message}{newline}"
            + "Category: {category}{newline}"
            + "Machine: {localMachine}{newline}"
            + "App Domain: {localAppDomain}{newline}");

            // The listener has no header or footer and rolls the file once it reaches 100 KB. A
            // name clash gets an incremented suffix, there is no time-based rolling, and at most 5
            // archives are kept.
            Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollingFlatFileTraceListener roloutListener = new Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollingFlatFileTraceListener(logPath, string.Empty, string.Empty, formatter, 100,
                string.Empty, Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollFileExistsBehavior.Increment,
                Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollInterval.None, 5);

            LogSource errorCatSource = new LogSource(ErrorCategory, SourceLevels.All);
            errorCatSource.Listeners.Add(roloutListener);
            LogSource infoCatSource = new LogSource(InformationCategory, SourceLevels.All);
            infoCatSource.Listeners.Add(roloutListener);
            // "Empty" has no listeners, so anything routed only to it, in the two slots where it
            // is passed below, is not written.
            LogSource dummySource = new LogSource("Empty");
            LogSource noLogSource = new LogSource("none");

            Dictionary<string, LogSource> traceSources = new Dictionary<string, LogSource>();

            traceSources.Add(ErrorCategory, errorCatSource);
            traceSources.Add(InformationCategory, infoCatSource);

            var filters = new List<ILogFilter>();
            NameValueCollection settings = ConfigurationManager.AppSettings;
            string logLevelConfig = settings.Get("logLevel");
            //Log only erros messages
            var categoryFilter = new CategoryFilter("Only Errors", new List<string>() { ErrorCategory }, CategoryFilterMode.DenyAllExceptAllowed);
            // The filter is added only when logLevel equals "Error" exactly, compared ordinally
            // and with case. A missing setting, an empty one or a value such as "error" leaves
            // every category logged.
            if (!string.IsNullOrEmpty(logLevelConfig))
            {
                if (string.Equals(logLevelConfig,ErrorCategory))
                {
                    filters.Add(categoryFilter);
                }
            }

            this.LogWriter =
            new LogWriterImpl
            (
                filters,
                traceSources,
                errorCatSource,
                dummySource,
                dummySource,
                GeneralCategory,
                false,
                false
            );
        }

        public static SharedLogger Instance
        {
            get
            {
                return Loader;
            }
        }
        #endregion

        private LogWriter LogWriter { get; set; }

        public void WriteInfo(String message)
        {
            // When the writer reports logging disabled, no entry is built.
            if (this.LogWriter.IsLoggingEnabled())
            {
                LogEntry infoLogEntry = new LogEntry() { Severity = TraceEventType.Information, Message = message };
                infoLogEntry.Categories.Add(InformationCategory);
                this.LogWriter.Write(infoLogEntry);
            }
        }

        public void WriteError(String message)
        {
            if (this.LogWriter.IsLoggingEnabled())
            {
                LogEntry errorLogEntry = new LogEntry() { Severity = TraceEventType.Error, Message = message };
                errorLogEntry.Categories.Add(ErrorCategory);
                // Frame 1 is the method that called WriteError, recorded as "Type.Method" in the
                // Stack extended property; the text template does not print that property.
                StackFrame stackFrame = new StackFrame(1);
                string stack = stackFrame.GetMethod().ReflectedType + "." + stackFrame.GetMethod().Name;
                errorLogEntry.ExtendedProperties.Add("Stack", stack);
                this.LogWriter.Write(errorLogEntry);
            }
        }

        public void WriteError(Exception ex)
        {
            string assemplyName  = Assembly.GetExecutingAssembly().FullName;
            // A null exception logs nothing, so a TransferResult without an error adds only the
            // info line in WriteError(IEnumerable).
            if (ex != null && this.LogWriter.IsLoggingEnabled())
            {
                string exceptionMessage = string.Format("ErrorType {0}, ErrorMessage: {1}, Stacktrace {2}",
                    ex.GetType().ToString(),
                    ex.Message,
                    ex.StackTrace);

                // Only the first inner exception is added, and it is appended straight after the
                // outer stack trace with no separator.
                if (ex.InnerException != null)
                {
                    exceptionMessage += string.Format("InnerErrorMessage: {0}, InnerStacktrace {1}",
                        ex.InnerException.Message,
                        ex.InnerException.StackTrace);
                }

                LogEntry exceptionLogEntry = new LogEntry() { Severity = TraceEventType.Error, Message = exceptionMessage };
                exceptionLogEntry.Categories.Add(ErrorCategory);
                this.LogWriter.Write(exceptionLogEntry);
            }
        }

        /// <summary>
        /// For each result, the Error is logged first (nothing if it is null), then an Information
        /// line naming the file. Under the Error-only filter, that file line is dropped.
        /// </summary>
        public void WriteError(IEnumerable<TransferResult> transferResults)
        {
            foreach (TransferResult res in transferResults)
            {
                this.WriteError(res.Error);
                this.WriteInfo(string.Format("Error occured with file {0}", res.File));
            }
        }

        public string LogPath
        {
            get
            {
                return this.logPath;
            }
        }
    }
}
