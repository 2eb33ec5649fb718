using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    /// <summary>
    /// Each list entry is read from an &lt;Item&gt; element.
    /// </summary>
    [XmlType("Item")]
    public class ExternalDataItem
    {
        public string ID { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        public string IsRelationsID { get; set; }

        [XmlIgnore]
        public bool HasRelationsID
        {
            get
            {
                // Matched exactly, so "Yes" or "TRUE" count as false.
                var acceptedValues = new List<string>() { "1", "yes", "y", "true" };
                
                if (!String.IsNullOrWhiteSpace(IsRelationsID) && acceptedValues.Contains(IsRelationsID))
                {
                    return true;
                }
                return false;
            }
        }

    }

    public class ExternalData
    {
        public static string ED_Language_Key = "Language";
        public static string ED_Language_Default = "en-GB";

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The expected layout is
        /// &lt;ExportData&gt;&lt;Item&gt;...&lt;/Item&gt;&lt;/ExportData&gt;.
        /// </summary>
        private const string MergeExcelDataXMLRootElement = "ExportData";

        private static readonly XmlSerializer itemsSerializer = new XmlSerializer(typeof(List<ExternalDataItem>), new XmlRootAttribute(MergeExcelDataXMLRootElement));
        
        /// <summary>
        /// Gets the items loaded from the xml file in <see cref="ExternalData.externalDataPath"/>.
        /// </summary>        
        private IEnumerable<ExternalDataItem> items;

        /// <summary>
        /// Path of the xml file to load, taken from the MergeExcelDataDefaultPath configuration by default.
        /// </summary>
        private string externalDataPath = String.Empty;

        #region ..ctor
        public ExternalData()
        {
            // Reads the raw configured value, not the directory that
            // ConfigValue.Get_MergeExcelDataDefaultPath resolves to. The file is opened only on
            // the first access to Items.
            externalDataPath = Config.CurrentConfig<string>(ShopperType.Document, "MergeExcelDataDefaultPath");
        }

        public ExternalData(string externalDataPath)
        {
            this.externalDataPath = externalDataPath;
        }
        #endregion

        /// <summary>
        /// Gets the loaded items of external data, which originates from <see cref="ExternalData.externalDataPath"/>.
        /// </summary>
        public IEnumerable<ExternalDataItem> Items
        {
            get
            {
                // If loading throws, items stays null, so the next access tries again.
                if (items == null)
                {
                    items = GetItems(externalDataPath);
                }
                return items;
            }
        }

        /// <summary>        
        /// Loads and deserializes an xml file into a collection of items.
        /// </summary>
        /// <param name="mergeExcelDocumentPath">File path as string</param>        
        /// <returns>IEnumerable<ExternalDataItem></returns>
        private IEnumerable<ExternalDataItem> GetItems(string mergeExcelDocumentPath)
        {
            // Documents containing a DTD fail to load, and no external resources are resolved
            // while reading.
            List<ExternalDataItem> itemTags;
                   
            // open stream, deserialize, close (so the file is not kept locked)
            using (StreamReader fs = new StreamReader(mergeExcelDocumentPath))
            using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // Overrides the root name the serializer would otherwise expect for the list.
                XmlSerializer serializer = itemsSerializer;
                itemTags = (List<ExternalDataItem>)serializer.Deserialize(reader);
            }

            return itemTags;
        }

        /// <summary>
        /// Get a language identifier like _en, _fr using code like GB, FR, etc from
        /// the external data items.
        /// </summary>
        /// <returns>_en, _fr, ... </returns>
        public string GetFileLanguagePrefix()
        {
            // A Language value "FR" gives "_fr"; if there is no usable entry, the default gives
            // "_en-gb".
            var langValue = GetValue(ED_Language_Key, ED_Language_Default);             
            
            foreach (var item in Items.Where(r => r.ID.Equals(ED_Language_Key, StringComparison.CurrentCultureIgnoreCase) && !String.IsNullOrWhiteSpace(r.Value)))
            {
                langValue = item.Value;
            }

            LoggerX.LogDebugX(logger, "GetFileLanguagePrefix:: lang prefix: _" + langValue.ToLower());
            var langSuffix = "_" + langValue.ToLower();

            return langSuffix;
        }

        /// <summary>
        /// Get a value of item found by external data id.
        /// Key or ID = KEY/ID located 'inside' the external data file, just named key.
        /// </summary>
        /// <param name="id">KEY/ID to find in external data.</param>
        /// <param name="defaultValue">Default value is returned if KEY/ID was not found in external data.</param>
        /// <returns>
        /// Value based on Key/Id only IF exist in external data, otherwise return given
        /// default value.
        /// </returns>
        public string GetValue(string id, string defaultValue)
        {
            // The last matching item with a non-blank value wins. IDs are compared
            // case-insensitively in the current culture.
            string value = defaultValue;
            foreach (var item in Items.Where(r => r.ID.Equals(id, StringComparison.CurrentCultureIgnoreCase) && !String.IsNullOrWhiteSpace(r.Value)))
            {
                value = item.Value;
            }
            return value;
        }
    }
}
