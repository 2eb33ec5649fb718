/*
 * One prerequisite: the messages to show, a validation type, and the files and registry entries it
 * needs, stored as XML under the element name Prerequisite. LoadFromFile and SaveToFile read and
 * write a single instance with XmlSerializer. Equality compares both messages and the item list
 * checksum ignoring case, together with the validation type, which lets instances serve as
 * dictionary keys in PrerequisiteCache.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Profile.Prerequisite
{
    [Serializable()]
    [XmlType("Prerequisite")]
    public class PrerequisiteContent : IEquatable<PrerequisiteContent>
    {
        public PrerequisiteContent()
        {
            // Starts with an empty item list, so the instance returned for a missing file still
            // has a non-null ItemList.
            this.ItemList = new FileListWrapper();
        }

        [XmlElement("ErrorMessage")]
        public string ErrorMessage
        {
            get;
            set;
        }

        [XmlElement("UIMessage")]
        public string UIMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Serialized as an attribute instead of a child element.
        /// </summary>
        [XmlAttribute]
        public PrerequisiteValidationType ValidationType
        {
            get;
            set;
        }

        /// <summary>
        /// Written as the FileList element, though it also holds registry entries.
        /// </summary>
        [XmlElement("FileList")]
        public FileListWrapper ItemList
        {
            get;
            set;
        }

        public static PrerequisiteContent LoadFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                // A missing file is not an error; it yields an empty prerequisite with no
                // messages.
                return new PrerequisiteContent();
            }

            var deserializer = new XmlSerializer(typeof(PrerequisiteContent));
            StreamReader reader = null;
            
            PrerequisiteContent content = null;
            try
            {
                reader = new StreamReader(filePath);
                content = (PrerequisiteContent)deserializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                // Any read or parse failure is logged in full, then replaced by a generic
                // exception that names only the file path.
                throw new Exception(string.Format("The format of prerequisite file is invalid: {0}", filePath));
            }
            finally
            {
                if (reader != null)
                {
                    // Closed in finally so the file is released whether deserialization succeeds
                    // or fails.
                    reader.Close();
                }
            }

            return content;
        }

        public static void SaveToFile(PrerequisiteContent content, string filePath)
        {
            var serializer = new XmlSerializer(typeof(PrerequisiteContent));
            StreamWriter writer = null;

            try
            {
                // Creates the file or overwrites an existing one; write errors reach the caller
                // without being logged.
                writer = new StreamWriter(filePath);
                serializer.Serialize(writer, content);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        #region IEquatable<PrerequisiteContent> Members

        public bool Equals(PrerequisiteContent other)
        {
            if (other == null)
            {
                return false;
            }

            if (string.Equals(this.ErrorMessage, other.ErrorMessage, StringComparison.InvariantCultureIgnoreCase))
            {
                // Item lists count as equal when both are null or when their local checksums match
                // ignoring case.
                if (((this.ItemList == null) && (other.ItemList == null)) ||
                    (string.Equals(this.ItemList.GetLocalChecksum(), other.ItemList.GetLocalChecksum(), StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (string.Equals(this.UIMessage, other.UIMessage, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (this.ValidationType == other.ValidationType)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PrerequisiteContent))
            {
                return false;
            }

            return this.Equals((PrerequisiteContent)obj);
        }

        public override int GetHashCode()
        {
            int hCode1 = this.ErrorMessage != null ? this.ErrorMessage.GetHashCode() : 0;
            int hCode2 = this.UIMessage != null ? this.UIMessage.GetHashCode() : 0;
            // Uses only the count of files plus registry entries; for example, 2 files and 1
            // registry entry give 3.
            int hCode3 = this.ItemList != null ? ((this.ItemList.FileList != null ? this.ItemList.FileList.Count : 0) + ((this.ItemList.RegistryEntries != null) ? this.ItemList.RegistryEntries.Count : 0)) : 0;
            int hCode4 = this.ValidationType.GetHashCode();

            // XOR of the four parts; null messages contribute 0.
            return hCode1 ^ hCode2 ^ hCode3 ^ hCode4;
        }

        #endregion
    }
}
