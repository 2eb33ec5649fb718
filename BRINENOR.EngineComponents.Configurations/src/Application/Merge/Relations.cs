/*
 * Looks up one value in the relations XML file named by the MergeExcelRelationsFullPath setting,
 * loading the file again on every call.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    public class Relations
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        
        public static string GetFilename(string columnName, string searchID)
        {            
            var documentPath = ConfigValue.Get_MergeExcelRelationsFullPath(ShopperType.Document);

            XDocument doc;
            using (XmlReader reader = XmlReader.Create(documentPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                doc = XDocument.Load(reader);
            }

            // Takes the first Item whose ID attribute equals searchID, ignoring case, and that has
            // a child element named columnName, then returns that child's text; the result is null
            // when nothing matches. Example: an Item with ID 7 and a Logo child holding a.png
            // gives "a.png" for ("Logo", "7").
            string dataRelations = doc.Descendants("Item")
                .Where(r => r.Attribute("ID").Value.Equals(searchID, StringComparison.CurrentCultureIgnoreCase) && r.Element(columnName) != null)
                .Select(r => r.Element(columnName).Value).FirstOrDefault();

            LoggerX.LogDebugX(logger, "GetFilename:: dataRelations: " + dataRelations);
            return dataRelations;
        }
    }
}
