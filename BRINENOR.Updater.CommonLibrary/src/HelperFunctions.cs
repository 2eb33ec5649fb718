using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace BRINENOR.Updater.CommonLibrary
{
    public static class HelperFunctions
    {
        /// <summary>
        /// Calculates a checksum based on a specific file path.
        /// </summary>
        /// <param name="fullFilePath">The full path to the file.</param>
        /// <returns>The checksum, compatible with Powershell's Get-Filehash</returns>
        public static string CheckSum(string fullFilePath)
        {
            Stream inputStream = null;
            try
            {
                // FileShare.Read lets other readers keep the file open during hashing. Any open or
                // read failure returns null and does not throw.
                inputStream = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                return CheckSum(inputStream);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (inputStream != null)
                    inputStream.Close();
            }
        }

        /// <summary>
        /// Calculates a checksum based on file stream.
        /// </summary>
        /// <param name="inStream">The input stream.</param>
        /// <returns>The checksum, compatible with Powershell's Get-Filehash</returns>
        public static string CheckSum(Stream inStream)
        {
            try
            {
                // Rewinds so the hash always covers the whole stream and leaves the position at
                // the end. A stream that cannot seek throws here and yields null.
                inStream.Position = 0;
                byte[] hash = null;
                MD5CryptoServiceProvider crypt = new MD5CryptoServiceProvider();
                hash = crypt.ComputeHash(inStream);
                // Gives uppercase hex with the dashes removed, for example bytes 0A 1B become
                // "0A1B", which is 32 characters for an MD5 hash.
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves XML objects to stream output.
        /// </summary>
        public static void SaveToStream<T>(T wrapper, Stream outStream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(outStream, wrapper);
        }

        /// <summary>
        /// Prepare DataContractSerializer to serialize objects to XML.
        /// </summary>
        /// <typeparam name="T">type of serialized obj</typeparam>
        /// <param name="wrapper">obj to be serialized to xml</param>
        /// <param name="outStream">xml output</param>
        public static void SaveToStreamDataContractSerializer<T>(T wrapper, Stream outStream)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            serializer.WriteObject(outStream, wrapper);
        }
    }
}
