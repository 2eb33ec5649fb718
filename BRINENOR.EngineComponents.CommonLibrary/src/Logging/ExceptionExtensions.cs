using System;

namespace BRINENOR.EngineComponents.CommonLibrary.Logging
{
    /// <summary>
    /// This is a helper library to assist with processing, throwing, and logging exceptions. 
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Converts the Exception stack trace and inner exception stack traces 
        /// to a string representation.
        /// </summary>
        /// <param name="ex">Exception to convert to string</param>
        /// <returns>Exception and all inner exceptions in string format.</returns>
        public static string TraceFormat(this Exception ex)
        {
            // The call stack comes from Environment.StackTrace, which is the stack at the time of
            // formatting, not the stack where the exception was thrown.
            return string.Format("{2}\nException: {0}Stack Trace: {1}", ToMessageStack(ex), "\n Call stack: " + Environment.StackTrace,ex.GetType().ToString());
        }

        /// <summary>
        /// Writes the exception and stack trace to the Logger
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="ex"></param>
        /// <param name="extraInfo"></param>
        public static void LogExceptionTrace(this NLog.Logger logger, Exception ex, params string[] extraInfo)
        {
            LogExTr(logger, extraInfo + "\n" + ex.TraceFormat(), ex);
        }

        /// <summary>
        /// Writes the exception and stack trace to the Logger
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="ex"></param>
        public static void LogExceptionTrace(this NLog.Logger logger, Exception ex)
        {
            LogExTr(logger, ex.TraceFormat(), ex);
        }

        /// <summary>
        /// Writes the exception and stack trace to the Logger, called on the exception.
        /// </summary>
        public static void LogExceptionTrace(this Exception ex, NLog.Logger logger)
        {
            LogExceptionTrace(logger, ex);
        }

        static void LogExTr(this NLog.Logger logger, string info, Exception ex)
        {
            // A null exception is dropped without writing anything.
            if (null == ex) return;
			SharedLogger.Instance.WriteError(ex);			
        }

        /// <summary>
        /// Converts the Exception message and inner exception messages 
        /// to a string representation.
        /// </summary>
        /// <param name="ex">Exception to convert to a message stack</param>
        /// <returns>String containing exception messages</returns>
        public static string ToMessageStack(this Exception ex)
        {
            // Each inner message is indented two more spaces than the one before it. Outer "A"
            // with inner "B" and "C" gives "A", "  -> B", "    -> C".
            var sb = new System.Text.StringBuilder();
            var innerException = ex;
            sb.AppendLine(ex.Message);

            int level = 1;
            while (innerException.InnerException != null)
            {
                innerException = innerException.InnerException;
                sb.AppendLine(string.Format("{0}-> {1}", new string(' ', level++ * 2), innerException.Message));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extension method to return the entire stack trace for an exception.
        /// </summary>
        /// <param name="ex">Exception to process</param>
        /// <param name="count">The maximum number of inner exception stacks to trace.</param>
        /// <returns></returns>
        public static string ToFullStackTrace(this Exception ex, int count)
        {
            // Null is rejected up front because the first step reads ex.StackTrace.
            if (ex == null) throw new ArgumentException();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(ex.StackTrace);
            int index = 0;
            Exception innerException = ex.InnerException;
            while (innerException != null && index < count) 
            {
                // Each deeper stack is inserted at the front, so the result runs from the
                // innermost traced exception out to ex. At most count inner levels are included.
                sb.Insert(0, innerException.StackTrace); 
                innerException = innerException.InnerException;
                index++;
            }            
            return sb.ToString();            
        }

        public static string ToFullStackTrace(this Exception ex)
        {
            // A depth of 50 stops the walk on very long inner-exception chains.
            return ToFullStackTrace(ex, 50);
        }     
    }
}
