using System.IO;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Application.Serialization
{
    /// <summary>Reads and writes an object as XML with the XmlSerializer.</summary>
    public static class ObjectXMLSerializer<T> where T : class
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(T));

        public static T Load(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Load(stream);
            }
        }

        /// <summary>Null when the XML can't be read as a T.</summary>
        public static T Load(Stream stream)
        {
            try
            {
                return (T)serializer.Deserialize(stream);
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>Creates the file's folder when it is missing, and replaces the file.</summary>
        public static void Save(T serializableObject, string path)
        {
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, serializableObject);
            }
        }
    }
}
