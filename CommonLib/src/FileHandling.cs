/*
 * Discovers template folders under the configured content roots and the user content folder, and
 * keeps them in static lists that the rest of the library queries. Build must run first. It stores
 * the file helper and fills the startup list through FindTemplates. FindTemplates walks each root
 * breadth-first with GetTemplateDirectories, applies the merge flags, names each template from its
 * folder, and reads its config file for a hide flag and labels. RefreshTemplList reruns the same
 * scan into a second list, and once that list exists GetTemplList prefers it. The lookups turn an
 * id, a name or a backslash-separated section path into a template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonLib.Classes;
using CommonLib.Interfaces;
using Microsoft.Win32;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;

namespace CommonLib
{
    public class FileHandling
    {

        /// <summary>
        /// Appended to the name of every template found under UserContent, so a user template and a
        /// shared one in folders with the same name get different names.
        /// </summary>
        internal const string userSuffix = " (User)";
        /// <summary>
        /// Roots scanned in this order by FindTemplates; must be set before Build runs.
        /// </summary>
        public static LinkedList<string> ContentLoadPaths;
        /// <summary>
        /// Read in step with ContentLoadPaths. The flag at the same position says whether that root
        /// joins the templates gathered so far (true) or throws them away and starts over (false).
        /// </summary>
        public static LinkedList<bool> ContentMerge;

        public static string UserContent;

        private static List<Template> _templates;

        private static IFileHelper _fileHelper;


        /// <summary>
        /// Passed by ref to the file helper, so ids keep rising across every root and the user
        /// folder within one scan.
        /// </summary>
        private static int templateIdCounter = 0;

        /// <summary>
        /// Null until RefreshTemplList first runs; from then on GetTemplList reads this list
        /// instead of _templates.
        /// </summary>
        private static List<Template> _dynamicTemplates;




        /// <summary>
        /// With all set, returns every template that passes the show-in-app filter. Otherwise it
        /// returns only the non-hidden ones when lookFor is null, or only those carrying the label
        /// lookFor when it is given.
        /// </summary>
        internal static List<Template> GetTemplList(bool all = true, String lookFor = null)
        {
            var matches = new List<Template>();

            var list = _templates;
            if (_dynamicTemplates != null) list = _dynamicTemplates;
            foreach (var temp in list)
            {
                // A template with the show-in-app label is kept only when the value is "true" in
                // any case. Templates without that label always pass this filter.
                if (temp.SpecialLabel.ContainsKey(Entry.GetShowInAppName))
                {
                    String content = temp.SpecialLabel[Entry.GetShowInAppName];
                    if (!content.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                }
                if (all) matches.Add(temp);
                else
                {
                    if (lookFor == null && !temp.Hide)
                        matches.Add(temp);
                    else if (lookFor != null)
                    {
                        // The key is lowered before lookup, and FindTemplates builds SpecialLabel
                        // with the default case-sensitive comparer, so a label must be written in
                        // lower case in the config file to match.
                        if (temp.SpecialLabel.ContainsKey(lookFor.ToLower())) matches.Add(temp);
                    }
                }
            }

            // Without lookFor the template's default ordering is used; with it, the comparison
            // that takes the label name.
            if (lookFor == null) matches.Sort();
            else matches.Sort(delegate(Template t1, Template t2) { return t1.CompareTo(t2, lookFor); });
            return matches;
        }


        private static String NameFromPath(String path)
        {
            // Cuts everything up to the last backslash or platform separator, e.g. "C:\a\Reports"
            // gives "Reports". With no separator the index is -1, so nothing is removed.
            var lastSlash = path.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
            return path.Remove(0, lastSlash + 1);
        }

        public static string GetTemplPath(int id)
        {
            // The startup list is searched first, then the refreshed list; an id in neither
            // throws.
            var tmpl = _templates.Find(x => x.Id == id);
            if (tmpl != null) return tmpl.Path;
            tmpl = _dynamicTemplates.Find(x => x.Id == id);
            if (tmpl != null) return tmpl.Path;
            throw new KeyNotFoundException("Template not found in list of template");
        }

        internal static int TemplateIdFromString(string s)
        {
            int ans;
            // A numeric string is returned as the id directly, without checking that any template
            // has it.
            if (int.TryParse(s, out ans)) return ans;
            var templates = GetTemplates();
            var sections = s.Split('\\');
            if (sections.Count() < 2)
            {
                // A single segment can only match a top-level template, one with no Section,
                // compared by name in any case.
                var match = templates.Where(template => template.Name.Equals(sections[0], StringComparison.OrdinalIgnoreCase) && template.Section == null);
                if (match.Any()) return match.First().Id;
                throw new DirectoryNotFoundException("Cannot find template from input " + s);
            }
            foreach (var template in templates)
            {
                if (template.Section == null) continue;
                int index = 0;
                var current = template.Section.First;
                var next = current.Next;
                // Walks the section chain while its values equal the leading input segments. The
                // walk stops on the last node, which the check below compares separately.
                for (; next != null; current = next, next = current.Next, index++)
                {
                    if (current.Value != sections[index]) break;
                }
                // Needs the section to be exactly one shorter than the input and fully matched.
                // E.g. "Reports\Q1\Budget" against section [Reports, Q1]: the loop ends at Q1 with
                // index 1 = 3 - 2, Q1 equals sections[1], and the name Budget is then compared in
                // any case. Section values are compared case-sensitively.
                if (next == null && index == sections.Length - 2 && current.Value == sections[index])
                {
                    if (template.Name.Equals(sections.Last(), StringComparison.OrdinalIgnoreCase)) return template.Id;
                }
            }
            throw new DirectoryNotFoundException("Cannot find template from input " + s);
        }

        internal static List<Template> GetTemplateDirectories(string path, IFileHelper fileHelper)
        {
            try
            {
                
                // Breadth-first search. The first level starts with no section, and every later
                // directory is appended to toCheck and handled in turn.
                List<string> subDirs = Directory.GetDirectories(path).ToList();
                var toCheck = subDirs.Select(dir => new Template { Path = dir }).ToList();
                var paths = new List<Template>();
                while (toCheck.Any())
                {
                    var current = toCheck.First();
                    if (fileHelper.IsTemplate(current.Path))
                    {
                        // A template folder is handed to the helper, which may return several
                        // templates and advances the shared counter for each id it hands out.
                        var templates =  fileHelper.GetTemplates(current.Path, current, ref templateIdCounter);
                        paths = paths.Concat(templates).ToList();
                    }
                    else
                    {
                        var subDirectories = Directory.GetDirectories(current.Path);
                        foreach (var subDirectory in subDirectories)
                        {
                            // Each child gets its own copy of the parent's section list plus the
                            // parent's folder name. Sharing one list would let siblings add into
                            // each other's paths.
                            var clone = new Template {Path = subDirectory, Section = current.Section};
                            if (clone.Section == null) clone.Section = new LinkedList<string>();
                            else
                            {
                                clone.Section = new LinkedList<string>(clone.Section.Select(x => x));
                                
                            }
                            clone.Section.AddLast(NameFromPath(current.Path));
                            toCheck.Add(clone);

                        }
                    }
                    // Removes the entry just handled so the loop moves on to the next queued
                    // directory.
                    toCheck.RemoveRange(0, 1);
                }
                return paths;
            }
            catch (Exception e)
            {
                // Any failure, such as a missing root, drops every template found so far under
                // this path, not only the failing directory.
                Log.Append(Log.Severity.Error, "Error with searching templates. Check registry. Failed path: " + e.Message + ". Continued with empty list for this path");
                return new List<Template>();
            }
        }


        internal static void Build(IFileHelper fileHelper)
        {
            // Kept so RefreshTemplList can rerun the scan without a helper being passed again.
            _fileHelper = fileHelper;
            _templates = new List<Template>();
            FindTemplates(_templates, fileHelper);
        }

        private static void FindTemplates(IList<Template> templates, IFileHelper fileHelper)
        {
            var mergeEnumerable = new LinkedList<List<Template>>();
            var enumerator = ContentMerge.First;
            // At least one merge flag is required, because the loop below reads one flag per load
            // path.
            if (enumerator == null) throw new KeyNotFoundException("No merge defined in registry");
            foreach (var contentLoadPath in ContentLoadPaths)
            {
                var path = contentLoadPath;
                // A false flag throws away everything gathered from earlier roots, so only the
                // roots from the last non-merging one onward survive.
                if (enumerator.Value == false) mergeEnumerable = new LinkedList<List<Template>>();
                try
                {
                    // AddFirst puts later roots in front. E.g. paths A(true), B(false), C(true)
                    // leave [C, B]: A is dropped at B, and C's templates come before B's.
                    mergeEnumerable.AddFirst(GetTemplateDirectories(path, fileHelper));
                }
                catch (Exception e)
                {
                    Log.Append(Log.Severity.Warning,
                        "Error while adding template directories for path: " + path + ". Message: " + e.Message +
                        ". Continuing without path added to list.");
                }
                enumerator = enumerator.Next;
            }

            // User templates are scanned after all roots and always kept, whatever the merge flags
            // say.
            var userTemplates = GetTemplateDirectories(UserContent, fileHelper);

            var enumeratedMerge = mergeEnumerable.SelectMany(dir => dir).ToList();
            foreach (var item in enumeratedMerge)
            {
                var template = item;
                template.Name = NameFromPath(template.Path);
            }
            foreach (var item in userTemplates)
            {
                var template = item;
                template.Name = NameFromPath(template.Path) + userSuffix;
                enumeratedMerge.Add(template);
            }

            for (var i = 0; i < enumeratedMerge.Count; i++)
            {
                try
                {   
                    var hide = false;
                    var specialLabel = new Dictionary<string, string>();
                    string path = fileHelper.GetConfigCSVFullPath(enumeratedMerge[i].Path);
                    if (global::System.IO.File.Exists(path))
                    {
                        string read = global::System.IO.File.ReadAllText(path);
                        // Entries may be separated by ';' or by CRLF lines; whichever split gives
                        // more pieces is used. E.g. "a=1;b=2" gives two pieces by ';' but one by
                        // line.
                        var middle = read.Split(';');
                        var other = read.Split(new string[] {"\r\n"}, StringSplitOptions.None);
                        if (other.Length > middle.Count())
                            middle = other;

                        foreach (var mid in middle)
                        {
                            var setting = mid.Trim();
                            // The bare word "hide" marks the template hidden, which GetTemplList's
                            // non-all mode honours.
                            if (setting == "hide") hide = true;
                            else
                            {
                                try
                                {
                                    var inner = setting.Split('=');
                                    // Only "key=value" pieces become labels. For "a=b=c" the value
                                    // is "b". A repeated key throws ArgumentException, which is
                                    // swallowed, so the first occurrence wins.
                                    if (inner.Count() > 1) specialLabel.Add(inner[0], inner[1]);
                                }
                                catch (ArgumentException)
                                {
                                }
                            }
                        }
                        var newTemp = enumeratedMerge[i];
                        newTemp.Hide = hide;
                        newTemp.SpecialLabel = specialLabel;;
                        // A template is added only if the list's Contains does not already report
                        // it.
                        if (!templates.Contains(newTemp)) templates.Add(newTemp);
                    }
                    else
                    {
                        // A template without a config file is shown, with an empty label set.
                        var newTemp =enumeratedMerge[i];
                        newTemp.Hide = false;
                        newTemp.SpecialLabel = specialLabel;
                        if (!templates.Contains(newTemp)) templates.Add(newTemp);
                    }
                }
                catch (ArgumentException)
                {
                }
            }
        }

        public static List<Template> GetTemplates()
        {
            return _templates;
        }

        public static void RefreshTemplList()
        {
            // Restoring the counter makes every refresh start numbering from the same value, so
            // the same folders in the same order get the same ids each time.
            var tempCounterStart = templateIdCounter;
            _dynamicTemplates = new List<Template>();
            FindTemplates(_dynamicTemplates, _fileHelper);
            templateIdCounter = tempCounterStart;
        }
    }
}
