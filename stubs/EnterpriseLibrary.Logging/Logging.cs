// Stand-in for the Enterprise Library Logging block: the members that 014's and 022's SharedLogger call.
// Entries are routed by category to log sources, formatted by a template and written to a file that
// rolls at a given size, keeping a given number of numbered archives.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public string Message { get; set; }
        public TraceEventType Severity { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();
        public IDictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();
        public DateTime TimeStamp { get; set; } = DateTime.UtcNow;
    }

    public class LogSource
    {
        public LogSource(string name) : this(name, SourceLevels.All) { }
        public LogSource(string name, SourceLevels level) { Name = name; Level = level; }
        public string Name { get; }
        public SourceLevels Level { get; }
        public List<FormattedTraceListener> Listeners { get; } = new List<FormattedTraceListener>();

        internal void TraceData(LogEntry entry)
        {
            // A source passes any severity whose mapped level shares a bit with its own, so Error
            // entries reach a Critical source, and Verbose and other unmapped types reach every
            // source not set to Off. Enterprise Library instead tests the event type's own bit, so
            // such entries would be dropped there.
            if (((int)Level & (int)SourceLevelOf(entry.Severity)) == 0) return;
            foreach (var listener in Listeners) listener.Write(entry);
        }

        static SourceLevels SourceLevelOf(TraceEventType type) => type switch
        {
            TraceEventType.Critical => SourceLevels.Critical,
            TraceEventType.Error => SourceLevels.Error,
            TraceEventType.Warning => SourceLevels.Warning,
            TraceEventType.Information => SourceLevels.Information,
            _ => SourceLevels.All
        };
    }

    public abstract class LogWriter
    {
        public abstract bool IsLoggingEnabled();
        public abstract void Write(LogEntry entry);
    }

    public class LogWriterImpl : LogWriter
    {
        readonly List<ILogFilter> filters;
        readonly IDictionary<string, LogSource> sources;
        readonly LogSource errors, notProcessed, allEvents;
        readonly string defaultCategory;
        readonly bool logWarningsWhenNoCategoriesMatch;

        public LogWriterImpl(IEnumerable<ILogFilter> filters, IDictionary<string, LogSource> traceSources, LogSource errorsTraceSource,
            LogSource notProcessedTraceSource, LogSource allEventsTraceSource, string defaultCategory, bool tracingEnabled,
            bool logWarningsWhenNoCategoriesMatch)
        {
            this.filters = filters.ToList();
            sources = traceSources;
            errors = errorsTraceSource;
            notProcessed = notProcessedTraceSource;
            allEvents = allEventsTraceSource;
            this.defaultCategory = defaultCategory;
            this.logWarningsWhenNoCategoriesMatch = logWarningsWhenNoCategoriesMatch;
        }

        /// <summary>
        /// Always true here; Enterprise Library returns the tracingEnabled value the writer was
        /// built with, which this stub ignores.
        /// </summary>
        public override bool IsLoggingEnabled() => true;

        public override void Write(LogEntry entry)
        {
            if (entry.Categories.Count == 0) entry.Categories.Add(defaultCategory);
            if (!filters.All(f => f.Filter(entry))) return;
            try
            {
                allEvents.TraceData(entry);
                var matched = entry.Categories.Where(sources.ContainsKey).Select(c => sources[c]).ToList();
                // logWarningsWhenNoCategoriesMatch is never read: unmatched entries go only to the
                // not-processed source, with none of the warning to the errors source that
                // Enterprise Library adds when the flag is set.
                if (matched.Count == 0) notProcessed.TraceData(entry);
                foreach (var source in matched) source.TraceData(entry);
            }
            catch (Exception ex)
            {
                var report = new LogEntry { Severity = TraceEventType.Error, Message = "Logging failed: " + ex.Message };
                try { errors.TraceData(report); } catch (IOException) { }
            }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    // SharedLogger names this namespace and uses none of its types; one is needed for the name to exist.
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Filters
{
    public enum CategoryFilterMode { AllowAllExceptDenied, DenyAllExceptAllowed }

    public interface ILogFilter
    {
        bool Filter(LogEntry entry);
        string Name { get; }
    }

    public class CategoryFilter : ILogFilter
    {
        readonly HashSet<string> categories;
        readonly CategoryFilterMode mode;

        public CategoryFilter(string name, ICollection<string> categoryFilters, CategoryFilterMode categoryFilterMode)
        {
            Name = name;
            categories = new HashSet<string>(categoryFilters);
            mode = categoryFilterMode;
        }

        public string Name { get; }

        public bool Filter(LogEntry entry)
        {
            bool listed = entry.Categories.Any(categories.Contains);
            return mode == CategoryFilterMode.DenyAllExceptAllowed ? listed : !entry.Categories.Any(categories.Contains);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public class TextFormatter
    {
        readonly string template;
        public TextFormatter(string template) { this.template = template; }

        public string Format(LogEntry entry)
        {
            // Only these tokens are replaced. Others, such as {title} or {priority}, stay in the
            // text as written, where Enterprise Library would fill them in.
            var text = template
                .Replace("{timestamp(local)}", entry.TimeStamp.ToLocalTime().ToString())
                .Replace("{timestamp}", entry.TimeStamp.ToString())
                .Replace("{newline}", Environment.NewLine)
                .Replace("{message}", entry.Message)
                .Replace("{category}", string.Join(", ", entry.Categories))
                .Replace("{severity}", entry.Severity.ToString())
                .Replace("{localMachine}", Environment.MachineName)
                .Replace("{localAppDomain}", AppDomain.CurrentDomain.FriendlyName);
            // Extended properties are always appended after the template; Enterprise Library shows
            // them only through a {dictionary(...)} token.
            foreach (var property in entry.ExtendedProperties)
                text += property.Key + " - " + property.Value + Environment.NewLine;
            return text;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public enum RollFileExistsBehavior { Overwrite, Increment }
    public enum RollInterval { None, Minute, Hour, Day, Week, Month, Year, Midnight }

    public abstract class FormattedTraceListener
    {
        public abstract void Write(LogEntry entry);
    }

    /// <summary>Appends each formatted entry to a file; when the file would pass the size, it is
    /// archived as name.N.ext and a new one begun; only the newest archives are kept.</summary>
    public class RollingFlatFileTraceListener : FormattedTraceListener
    {
        readonly string fileName, header, footer, timeStampPattern;
        readonly TextFormatter formatter;
        readonly long rollSizeBytes;
        readonly RollFileExistsBehavior behavior;
        readonly int maxArchivedFiles;
        readonly object gate = new object();

        /// <summary>
        /// rollInterval is ignored, so files roll only by size, where Enterprise Library also rolls
        /// when the interval passes.
        /// </summary>
        public RollingFlatFileTraceListener(string fileName, string header, string footer, TextFormatter formatter, int rollSizeKB,
            string timeStampPattern, RollFileExistsBehavior rollFileExistsBehavior, RollInterval rollInterval, int maxArchivedFiles)
        {
            this.fileName = Path.GetFullPath(fileName);
            this.header = header;
            this.footer = footer;
            this.formatter = formatter;
            rollSizeBytes = rollSizeKB * 1024L;
            this.timeStampPattern = timeStampPattern;
            behavior = rollFileExistsBehavior;
            this.maxArchivedFiles = maxArchivedFiles;
        }

        public override void Write(LogEntry entry)
        {
            string text = (string.IsNullOrEmpty(header) ? "" : header + Environment.NewLine)
                + formatter.Format(entry)
                + (string.IsNullOrEmpty(footer) ? "" : footer + Environment.NewLine);
            lock (gate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                var info = new FileInfo(fileName);
                if (rollSizeBytes > 0 && info.Exists && info.Length > 0 && info.Length + text.Length > rollSizeBytes) Roll();
                File.AppendAllText(fileName, text);
            }
        }

        void Roll()
        {
            string dir = Path.GetDirectoryName(fileName), name = Path.GetFileNameWithoutExtension(fileName), ext = Path.GetExtension(fileName);
            string stamp = string.IsNullOrEmpty(timeStampPattern) ? "" : "." + DateTime.Now.ToString(timeStampPattern);
            string archive;
            if (behavior == RollFileExistsBehavior.Overwrite)
            {
                archive = Path.Combine(dir, name + stamp + ext);
                if (archive == fileName) archive = Path.Combine(dir, name + ".1" + ext);
                File.Delete(archive);
            }
            else
            {
                int n = 1;
                while (File.Exists(archive = Path.Combine(dir, name + stamp + "." + n + ext))) n++;
            }
            File.Move(fileName, archive);
            if (maxArchivedFiles > 0)
            {
                var old = Directory.GetFiles(dir, name + "*" + ext)
                    .Where(f => f != fileName)
                    .Select(f => new FileInfo(f))
                    .OrderByDescending(f => f.LastWriteTimeUtc).ThenByDescending(f => f.Name.Length).ThenByDescending(f => f.Name)
                    .Skip(maxArchivedFiles);
                foreach (var f in old) f.Delete();
            }
        }
    }
}
