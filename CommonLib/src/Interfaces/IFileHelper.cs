/*
 * Contract for recognising template folders, finding their config CSV and listing templates, with
 * a template id counter passed by reference.
 */
using CommonLib.Classes;
using System.Collections.Generic;

namespace CommonLib.Interfaces
{
    public interface IFileHelper
    {
        bool IsTemplate(string folderPath);
        string GetConfigCSVFullPath(string folderPath);
        IEnumerable<Template> GetTemplates(string path, Template baseTemplate, ref int templateIdCounter);
    }
}
