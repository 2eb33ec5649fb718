/*
 * Gathers ribbon module fragments from a chain of configuration folders plus a user folder and
 * merges them into one XML document whose root is named after the product. Files one level down
 * are read as text, and a file found in several folders is taken from the highest-priority one.
 * Fragments are sorted by relative path and wrapped in Group elements named after their folder.
 * The inputs are also kept in the static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using CommonLib.Classes;

namespace CommonLib
{
    class RibbonModules
    {
        public static LinkedList<string> ConfigLoadPaths;
        public static LinkedList<bool> ConfigMerge;
        public static string UserConfig;

        /// <summary>
        /// configMerge must be non-empty and have an entry for each path in configLoad, read in
        /// step. A false flag drops everything gathered so far, so that path starts afresh. Paths
        /// added later go to the front, and the user folder goes in front of all.
        /// </summary>
        internal static XDocument ReadModules(LinkedList<string> configLoad, LinkedList<bool> configMerge, string userconfig, string product)
        {
            ConfigLoadPaths = configLoad;
            ConfigMerge = configMerge;
            UserConfig = userconfig;

            LinkedList<Module[]> moduleBatches = new LinkedList<Module[]>();

            LinkedListNode<bool> currMerge = configMerge.First;
            if (currMerge == null)
                throw new KeyNotFoundException("No merge defined in registry");
            foreach (var dirs in configLoad)
            {
                if (!currMerge.Value)
                    moduleBatches = new LinkedList<Module[]>();
                // ToArray reads every file inside the try, so an unreadable path is logged and
                // skipped instead of aborting the load.
                try
                {
                    moduleBatches.AddFirst(
                       ModulesInSubFolders(dirs).ToArray()
                    );
                }
                catch (Exception e)
                {
                    Log.Append(Log.INFO, "Searching modules. Check registry paths. Failed path: " + e.Message);
                }
                currMerge = currMerge.Next;
            }
            try
            {
                moduleBatches.AddFirst(ModulesInSubFolders(userconfig).ToArray()
                );
            }
            catch (Exception e)
            {
                Log.Append(Log.INFO, "User dir modules. Check registry paths. Failed path: " + e.Message);
            }
            List<Module> xmodules = moduleBatches.SelectMany(fil => fil).ToList();

            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (var m in xmodules)
            {
                try
                {
                    // Dictionary.Add rejects a repeated relative path and that exception is
                    // ignored, so the first entry wins: the user folder over later paths, and
                    // later paths over earlier ones.
                    map.Add(m.Group, m.Content);
                }
                catch (ArgumentException)
                {
                }
                catch (Exception ex)
                {
                    Log.Append(Log.EX_CONTINUE, "Could not open module '" + m.Group + "' Error message: " + ex.Message);
                }
            }
            var list = map.ToList();
            list.Sort(comparerpair);
            string templhdr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><" + product + ">";
            string templftr = "</" + product + ">";

            string currsect = "_";
            StringBuilder sb = new StringBuilder();
            sb.Append(templhdr);
            foreach (var s in list)
            {
                AppendGroup(sb, s.Key, ref currsect);
                sb.Append(s.Value);
            }
            if (currsect != "_")
                sb.Append("</Group>");
            sb.Append(templftr);
            string temprib = sb.ToString();

            // Fragments are concatenated as raw text, so a fragment that is not well-formed XML
            // makes this parse throw.
            return XDocument.Parse(temprib);
        }

        /// <summary>
        /// Takes the folder name between the key's first two separators and drops everything up to
        /// its first underscore, so \10_Tools\a.xml gives Tools; an underscore at the very start is
        /// kept. A key with fewer than two separators gets "_", meaning no group. A Group element
        /// is closed and another opened only when the name changes, which relies on the keys
        /// arriving sorted.
        /// </summary>
        private static void AppendGroup(StringBuilder sb, string key, ref string lastGroup)
        {
            var chars = key.ToCharArray();
            int first, last;
            first = last = -1;
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '\\' || chars[i] == Path.DirectorySeparatorChar)
                {
                    if (first == -1)
                        first = i;
                    else if (last == -1)
                    {
                        last = i;
                        break;
                    }
                }
            }
            string group = "_";
            if (last != -1)
            {
                group = key.Substring(first + 1, last - first - 1);
                int pos = group.IndexOf('_');
                if (pos > 0)
                    group = group.Substring(pos + 1);
            }
            if (group != lastGroup)
            {
                if (lastGroup != "_")
                    sb.Append("</Group>");
                if (group != "_")
                    sb.Append("<Group label=\"" + group + "\" >");
                lastGroup = group;
            }
        }

        /// <summary>
        /// Only files directly inside each subfolder are read; files at the top level or deeper are
        /// ignored. The key is the full path with folderPath's text removed, and contents are
        /// trimmed.
        /// </summary>
        private static IEnumerable<Module> ModulesInSubFolders(string folderPath)
        {
            var folders = Directory.GetDirectories(folderPath).ToList();
            return folders.SelectMany(fol => Directory.GetFiles(fol).Select((y) => new Module() { Group = y.Replace(folderPath, ""), Content = File.ReadAllText(y).Trim() }).ToArray());
        }

        private static int comparerpair(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
        {
            // Keys compare with string.CompareTo, which is culture-sensitive.
            return x.Key.CompareTo(y.Key);
        }
    }
}
