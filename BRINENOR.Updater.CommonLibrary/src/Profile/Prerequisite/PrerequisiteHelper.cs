/*
 * Reads and writes a whole list of prerequisites as one XML document, the same way
 * PrerequisiteContent does for a single entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Profile.Prerequisite
{
    public static class PrerequisiteHelper
    {
        public static List<PrerequisiteContent> LoadFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                // A missing file gives an empty list rather than null.
                return new List<PrerequisiteContent>();
            }

            var deserializer = new XmlSerializer(typeof(List<PrerequisiteContent>));
            StreamReader reader = null;

            List<PrerequisiteContent> content = null;
            try
            {
                reader = new StreamReader(filePath);
                content = (List<PrerequisiteContent>)deserializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                // The cause is logged before being replaced. Unlike the single-item loader, this
                // message does not name the file.
                throw new Exception("The format of prerequisite file is invalid.");
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return content;
        }

        public static void SaveToFile(List<PrerequisiteContent> content, string filePath)
        {
            var serializer = new XmlSerializer(typeof(List<PrerequisiteContent>));
            StreamWriter writer = null;

            try
            {
                // Overwrites any existing file; exceptions propagate once the writer is closed.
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
    }
}
