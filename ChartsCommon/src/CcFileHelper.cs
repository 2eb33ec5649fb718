/*
 * Treats each folder as a template package and supplies the file helper that CommonLib uses. A
 * folder counts as a template when it contains a [Content_Types].xml entry.
 */
using System.Collections.Generic;
using System.IO;
using CommonLib.Interfaces;
using CommonLib.Classes;

namespace ChartsCommon
{
    internal class CcFileHelper : IFileHelper
    {
        public bool IsTemplate(string folderPath)
        {
            return File.Exists(Path.Combine(folderPath, "[Content_Types].xml"));
        }

        public string GetConfigCSVFullPath(string folderPath)
        {
            return Path.Combine(folderPath, "config.xml");
        }

        /// <summary>
        /// Advances the shared counter by exactly one per call and returns a one-element list
        /// holding the base template.
        /// </summary>
        public IEnumerable<Template> GetTemplates(string path, Template baseTemplate, ref int templateIdCounter)
        {
            var temp = baseTemplate;
            temp.Id = templateIdCounter++;
            return new List<Template>{baseTemplate};
        }
    }
}
