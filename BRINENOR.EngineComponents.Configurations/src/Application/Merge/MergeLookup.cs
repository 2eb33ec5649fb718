/*
 * Describes lookup entries read from an XML list and splits their semicolon-separated type and
 * destination fields into enum values. GetMergeLookups loads every entry from a file, and each
 * entry parses its own fields when asked.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    [Serializable]
    public class MergeLookup
    {
        /// <summary>
        /// Returns an empty list when the file does not exist; otherwise XmlSerializer expects the
        /// default list root, ArrayOfMergeLookup, with child elements named as in the attributes
        /// below.
        /// </summary>
        public static List<MergeLookup> GetMergeLookups(string mergeLookupPath)
        {
            List<MergeLookup> lookups = new List<MergeLookup>();

            if (File.Exists(mergeLookupPath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<MergeLookup>));

                // LOAD:
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(mergeLookupPath))
                {
                    lookups = (List<MergeLookup>)serializer.Deserialize(reader);
                }
            }

            return lookups;
        }

        [XmlElement(ElementName = "LookupType")]
        public string Type { get; set; }

        [XmlElement(ElementName = "LookupName")]
        public string Name { get; set; }

        [XmlElement(ElementName = "LookupDataSource")]
        public string DataSource { get; set; }

        [XmlElement(ElementName = "Destination")]
        public string Destination { get; set; }

        public List<LookupType> GetLookupTypes()
        {
            List<LookupType> types = new List<LookupType>();
            // Empty segments are dropped and names that do not parse as LookupType are skipped, so
            // "A;;Bad;C" yields two values if A and C are defined names; this Enum.TryParse
            // overload is case-sensitive.
            string[] typesRaw = Type.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            LookupType parsedType;

            foreach (var type in typesRaw)
            {
                if (Enum.TryParse<LookupType>(type, out parsedType))
                {
                    types.Add(parsedType);
                }
            }
            return types;
        }

        public List<LookupDestination> GetLookupDestinations()
        {
            List<LookupDestination> destinations = new List<LookupDestination>();
            // Uses the same parsing rules as GetLookupTypes, against LookupDestination.
            string[] typesRaw = Destination.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            LookupDestination parsedType;

            foreach (var typeRaw in typesRaw)
            {
                if (Enum.TryParse<LookupDestination>(typeRaw, out parsedType))
                {
                    destinations.Add(parsedType);
                }
            }
            return destinations;
        }

        public void Merge()
        {
            var types = GetLookupTypes();
            var destinations = GetLookupDestinations();
        }
    }
}
