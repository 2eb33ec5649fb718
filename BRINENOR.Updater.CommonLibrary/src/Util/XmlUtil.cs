using System;
using System.IO;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Util
{

    public class XmlUtil
    {
        /// <summary>
        /// Overwrites any existing file. Errors are logged and rethrown, and the writer is closed
        /// either way.
        /// </summary>
        public static void SaveXmlFile<T>(string filePath, T itemToSave)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(filePath);
                serializer.Serialize(writer, itemToSave);              
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteInfo(ex.Message);
                throw;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Returns default(T), null for classes, both when the file is missing and when reading
        /// fails, so callers cannot tell these apart. Errors are only logged.
        /// </summary>
        public static T LoadXmlFile<T>(string filePath) {

            XmlSerializer serializer = new XmlSerializer(typeof(T)); 
            StreamReader reader = null;
            try
            {
                if (!File.Exists(filePath))
                {
                    return default(T);
                }

                reader = new StreamReader(filePath);
 
                return (T)serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                return default(T);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
    }
}
