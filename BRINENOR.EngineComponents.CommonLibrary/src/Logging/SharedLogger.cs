/*
 * Builds a single Enterprise Library LogWriter when the type is first used. Error and Information
 * entries are sent through one rolling flat-file listener in the logs folder. The writer is
 * created in the static constructor, so the registry and the folder are read at that moment.
 * WriteInfo and the two WriteError overloads each build a LogEntry with its severity and category,
 * and they write it only while logging is enabled.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace BRINENOR.EngineComponents.CommonLibrary.Logging
{
    
    public class SharedLogger
    {       
        private const string GeneralCategory = "General";
        private const string ErrorCategory = "Error";
        private const string InformationCategory = "Information";

        private string logPath;

        private static readonly SharedLogger instance;

        /// <summary>
        /// The static constructor runs once, before the first use of Instance. If the writer setup
        /// throws here, every later access to the type throws a TypeInitializationException.
        /// </summary>
        static SharedLogger()
        {            
            instance = new SharedLogger();
        } 

        private SharedLogger()
        {
            // Create the writer            
            CreateManualWriter();
        }      

        private void CreateManualWriter()
        {                        
            // Create the different formatters. We need one per listener, because formatters are not thread safe
            var textFormatter = new TextFormatter("Timestamp: {timestamp(local)} {newline}Message: {message}{newline}Category: {category}{newline}Machine: {localMachine}{newline}App Domain: {localAppDomain}{newline}");            
            // The file path is computed once and exposed through LogPath.
            logPath = Path.Combine(LogSettings.LogsDir, Constants.LogFilename);

            // The file rolls over once it passes 100 KB, and an existing file name gets an
            // incremented suffix. There is no time-based roll, and at most 5 archived files are
            // kept. Header, footer and timestamp pattern are left empty.
            var rollingFlatFileTraceListener = new RollingFlatFileTraceListener(logPath, string.Empty, string.Empty,                                                                                
                                                                                textFormatter , 
                                                                                100, // KB
                                                                                string.Empty, RollFileExistsBehavior.Increment, RollInterval.None, 5);


            var errorLogSource = new LogSource(ErrorCategory, SourceLevels.All);
            // Both sources share this single listener, so errors and information end up in the
            // same file.
            errorLogSource.Listeners.Add(rollingFlatFileTraceListener);

            var informationLogSource = new LogSource(InformationCategory, SourceLevels.All);
            informationLogSource.Listeners.Add(rollingFlatFileTraceListener);


            // Log sources
            var emptyTraceSource = new LogSource("Empty");
            var unprocessedTraceSource = new LogSource("none");
            // Entries are routed by category name, and only "Error" and "Information" have entries
            // in this map.
            var categorySources = new Dictionary<string, LogSource>
                                      {
                                          {ErrorCategory, errorLogSource},
                                          {InformationCategory, informationLogSource}
                                          
                                      };

           

            // Filters - so we can cut down the logging for developers 
            var exceptionsFilter = new CategoryFilter("Only Errors", new List<string> { ErrorCategory }, CategoryFilterMode.DenyAllExceptAllowed);
            // While this list stays empty, no category filter stops entries before routing.
            var filters = new List<ILogFilter>();
          
            if (ErrorCategory.Equals(LogSettings.Instance.LogLevel))
            {
                filters.Add(exceptionsFilter);
            }            
            // Create the writer...
            LogWriter = new LogWriterImpl(filters, categorySources, errorLogSource, emptyTraceSource, emptyTraceSource, GeneralCategory, false, false);
        }

        public static SharedLogger Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// This is set only in CreateManualWriter, and every write method depends on it being
        /// non-null.
        /// </summary>
        LogWriter LogWriter { get; set; }        

        public void WriteInfo(string message)
        {
            if (LogWriter.IsLoggingEnabled())
            {
                // Information entries carry only the message and the Information category.
                var logEntry = new LogEntry { Severity = TraceEventType.Information, Message = message };
                logEntry.Categories.Add(InformationCategory);
                LogWriter.Write(logEntry);
            }
        }

        public void WriteError(string message)
        {
            if (LogWriter.IsLoggingEnabled())
            {
                var logEntry = new LogEntry { Severity = TraceEventType.Error, Message = message };                
                logEntry.Categories.Add(ErrorCategory);
                // Frame 1 is the method that called WriteError. For example, a caller Foo.Bar is
                // recorded as "Foo.Bar" in the entry's "Stack" extended property.
                StackFrame stackFrame = new StackFrame(1);                        
                string stack = stackFrame.GetMethod().ReflectedType +"." + stackFrame.GetMethod().Name;
                logEntry.ExtendedProperties.Add("Stack", stack);
                LogWriter.Write(logEntry);
            }
        }

        public void WriteError(Exception ex)
        {
            string processedBy = Assembly.GetExecutingAssembly().FullName;
            // A null exception is ignored.
            if (ex != null && LogWriter.IsLoggingEnabled())
            {
                var exceptionMessage = string.Format("ErrorType {0}, ErrorMessage: {1}, Stacktrace {2}",ex.GetType().ToString(), ex.Message, ex.StackTrace);

                // Only the first inner exception's message and stack trace are added, and deeper
                // inner exceptions are left out.
                if (ex.InnerException != null) exceptionMessage += string.Format("InnerErrorMessage: {0}, InnerStacktrace {1}", ex.InnerException.Message, ex.InnerException.StackTrace);                

                var logEntry = new LogEntry { Severity = TraceEventType.Error, Message = exceptionMessage};
                logEntry.Categories.Add(ErrorCategory);
                LogWriter.Write(logEntry);
            }
        }  
      
        /// <summary>
        /// Returns the full path of the log file chosen when the writer was built.
        /// </summary>
        public string LogPath
        {
            get { return logPath; }
        }
    }
}
