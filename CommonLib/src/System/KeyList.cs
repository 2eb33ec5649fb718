/*
 * Loads a string-to-string map from an XML file through LanguageHandling.ExtractTranslation and
 * looks keys up in it, reporting through an out flag whether the lookup hit.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.IO;

namespace CommonLib.System
{
    /// <summary>
    /// Class used to find a new key for keys that could not be found in standard localisation.
    /// Load localised templates into map. if found fetch key of toTranslate to allow translation
    /// from a new file.
    /// </summary>
    class KeyList
    {
        /// <summary>
        /// Uses the default case-sensitive comparer, unlike LanguageHandling's case-insensitive
        /// table.
        /// </summary>
        internal readonly Dictionary<string, string> MapDictionary = new Dictionary<string, string>();

        internal KeyList(string filePath)
        {
            // A missing file leaves the map empty, so every lookup reports not found.
            if (File.Exists(filePath))
            {
                LanguageHandling.ExtractTranslation(MapDictionary, filePath);
            }
        }

        internal string GetKey(string toTranslate, out bool found)
        {
            // On a hit the mapped value is returned; otherwise the input comes back unchanged with
            // found set to false.
            if (MapDictionary.ContainsKey(toTranslate))
            {
                toTranslate = MapDictionary[toTranslate];
                found = true;
            }
            else found = false;
            return toTranslate;
        }
    }
}
