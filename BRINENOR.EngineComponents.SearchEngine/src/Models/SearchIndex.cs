/*
 * One indexed field value for a file, stored with the part of the item it came from, an item id
 * and the time it was indexed, and shaped for XmlSerializer as attributes.
 */
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using System;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.SearchEngine.Models
{
    public sealed class SearchIndex
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor, which leaves LastIndexed at its
        /// default.
        /// </summary>
        public SearchIndex() { }

        public SearchIndex(string field, string fileName, SearchIn searchPart, int rank = 0, int id = 0)
        {
            Field = field;
            FileName = fileName;
            Rank = rank;
            Id = id;
            SearchPart = searchPart;
            // Uses local time.
            LastIndexed = DateTime.Now;
        }

        [XmlAttribute]
        public string Field { get; set; }

        [XmlAttribute]
        public string FileName { get; set; }

        [XmlAttribute]
        public int Id { get; set; }

        /// <summary>
        /// Rank is not written to XML, so a deserialized index reads 0.
        /// </summary>
        [XmlIgnore]
        public int Rank { get; set; }

        [XmlAttribute]
        public SearchIn SearchPart { get; set; }

        [XmlAttribute]
        public DateTime LastIndexed { get; set; }
    }
}
