/*
 * Loads key=value settings from config.xml in a given folder into a dictionary and reads the saved
 * chart size preference back from it. The constructor does all the file reading once, so
 * GetSizeTuple only looks at the dictionary; a missing file leaves the dictionary empty, and
 * GetSizeTuple then returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ChartsCommon.Converter;

namespace ChartsCommon.ChartSystem.Helpers
{
    public class Config
    {
        private Dictionary<string, string> dic;
        private string _path;

        public Config(string path)
        {
            this._path = path;

            dic = new Dictionary<string, string>();
            _path = Path.Combine(path, "config.xml");
            if (File.Exists(_path))
            {
                string s = File.ReadAllText(_path);
                // The text is split both on ';' and on CRLF, and whichever split gives more pieces
                // wins, so settings can be kept on one line or one per line.
                string[] lines = s.Split(';'), lines2 = s.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                if (lines2.Length > lines.Length) lines = lines2;
                foreach (string line in lines)
                {
                    // Only the text before the first '=' and between the first and second '=' is
                    // kept, and nothing is trimmed; a piece without '=' is skipped, and a repeated
                    // key makes Add throw.
                    string[] split = line.Split('=');
                    if (split.Count() > 1) dic.Add(split[0], split[1]);
                }
            }
        }

        /// <summary>
        /// Return size prefs saved in config.xml (if any) inside internal folder
        /// </summary>
        /// <returns>
        /// Null if not saved or not parsable.
        /// Tuple order is Item1 is OpenBehaviour (overwrite etc), Item2 Width, Item3 Height.
        /// </returns>
        public Tuple<int, float, float> GetSizeTuple()
        {
            float w = -1, h = -1;
            int openBehaviour = -1;

            if (dic.ContainsKey("size") && dic.ContainsKey("width") && dic.ContainsKey("height"))
            {
                bool a = FloatConverter.TryParse(dic["width"], out w);
                bool b = FloatConverter.TryParse(dic["height"], out h);
                if (!a || !b)
                {
                    CommonLib.Log.Append(CommonLib.LogLevel.Warning, "Dimensions saved in " + _path + " were unparsable.");
                    return null;
                }
                // Matching ignores case, so size=KeepExist;width=10.5;height=7 gives (1, 10.5, 7);
                // any other size value logs a warning and returns null.
                switch (dic["size"].ToLower())
                {
                    case "overwrite":
                        openBehaviour = 0;
                        break;
                    case "keepexist":
                        openBehaviour = 1;
                        break;
                    default:
                        CommonLib.Log.Append(CommonLib.LogLevel.Warning, "Save type was incorrectly defined for " + _path);
                        return null;
                }
                return new Tuple<int, float, float>(openBehaviour, w, h);
            }
            return null;
        }

    }
}
