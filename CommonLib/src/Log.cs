/*
 * Appends timestamped, level-tagged lines to Log.txt under Entry.UserLogFolder, starting the file
 * afresh once it passes 10 MB. Integer levels and enum values both go through one writer, and the
 * enums below reuse its integer levels.
 */
using System;
using System.IO;

namespace CommonLib
{
    public class Log
    {
        public const int INFO = 0;
        public const int EX_CONTINUE = 1;
        public const int EX_HANDLED = 2;
        public const int EX_UNEXPECTED = 3;
        public const int UNMATCHED = 4;
        public const int CONF_MISTAKE = 5;

        /// <summary>The named levels the callers use; each is one of the levels above.</summary>
        public enum Severity { Debug = INFO, Information = INFO, Warning = EX_CONTINUE, Error = EX_HANDLED, Critical = EX_UNEXPECTED }

        /// <summary>
        /// Converts any enum to its underlying number, so Severity.Critical logs as level 3 and
        /// LogLevel.Info as level 0.
        /// </summary>
        public static void Append(global::System.Enum level, string mesg) => Append(Convert.ToInt32(level), mesg);

        public static void Append(int level, string mesg)
        {
            string s;
            // Levels without a case of their own, including 4 and any out-of-range number, get the
            // UNMATCHED tag.
            switch(level)
            {
                case INFO: s = " | 0 INFO | "; break;
                case EX_CONTINUE: s = " | 1 EXCPT. CONTINUED | "; break;
                case EX_HANDLED: s = " | 2 EXCPT. HANDLED | "; break;
                case EX_UNEXPECTED: s = " | 3 EXCPT. UNEXPECTED | "; break;
                case CONF_MISTAKE: s = " | 5 CONFIG MISTAKE | "; break;
                default: s = " | 4 UNMATCHED | "; break;
            }
            // Each line reads timestamp, tag and message, with the timestamp in the current
            // culture's default format.
            s = DateTime.Now + s + mesg + Environment.NewLine;
            try
            {
                string path = Entry.UserLogFolder + "/Log.txt";
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (File.Exists(path))
                {
                    bool del = false;
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The size is read through a read-only stream that shares read and write
                        // access, so another open handle does not block the check. Past 10,485,760
                        // bytes the file is deleted, and the append below recreates it.
                        if (fs.Length > 10 * 1024 * 1024)
                            del = true;
                    }
                    if (del)
                        File.Delete(path);
                }
                File.AppendAllText(path, s);
            }
            catch(Exception ex)
            {
                // A failure to write is reported through Entry.ErrorHandler instead of propagating
                // from here.
                Entry.ErrorHandler("Error logging failed!", "Logging failed with exception: " + ex.Message, ex.StackTrace);
            }
        }
    }

    public enum LogLevel { Info = Log.Severity.Information, Warning = Log.Severity.Warning, Error = Log.Severity.Error }

    public enum EventType { WARNING = Log.Severity.Warning }
}

namespace CommonLib.Xml
{
    public enum Verbosity { Error = Log.Severity.Error }
}
