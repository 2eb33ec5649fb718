/*
 * Abstract base for compressing files and streams together with an encryption engine built from a
 * password; subclasses supply the Compress and Decompress overloads. On top of those it computes
 * the checksum of a file's compressed form and saves or loads any XML-serializable object through
 * a compressed file. Default hands out one process-wide GZipCompressor created on first use from
 * the built-in key bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Encryption
{
    /// <summary>
    /// Base class.
    /// </summary>
    /// <remarks>
    /// This class adds encryption and compression, while allowing customization.
    /// </remarks>
    public abstract class Compressor
    {
        #region Constants
        /// <summary>
        /// Protected so subclasses share one buffer size; FileExtension is the public suffix for
        /// compressed files.
        /// </summary>
        protected const int BufferSize = 1024;
        public const string FileExtension = ".zip";

        static readonly byte[] DefaultP =
            {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00
            };

        #endregion

        #region static fields
        
        private static Compressor defaultCompressor;
        #endregion

        #region Private fields

        private EncryptionEngine encryptionEngine;
        private byte[] ep;

        #endregion

        #region Core

        #region Constructors

        public abstract void Compress(string inputFileName, string outputFileName);
        public abstract void Compress(Stream inputStream, Stream outputStream);

        public abstract void Compress(Stream inputStream, string outputFileName);

        public abstract void Decompress(string inputFileName, string outputFileName);
        public abstract void Decompress(Stream inputStream, Stream outputStream);
        public abstract void Decompress(string inputFileName, Stream outputStream);
        #endregion

        /// <summary>
        /// Both constructors keep the raw password for subclasses through Ep. This one builds its
        /// own EncryptionEngine from that password, while the other takes a ready engine that is
        /// not checked against the password.
        /// </summary>
        public Compressor(byte[] password)
        {
            this.ep = password;
            this.encryptionEngine = new EncryptionEngine(password);
        }

        public Compressor(byte[] password, EncryptionEngine encryptionEngine)
        {
            this.ep = password;
            this.encryptionEngine = encryptionEngine;
        }

        #endregion

        #region Default

        /// <summary>
        /// Created on the first read and then reused for the rest of the process; no lock guards
        /// that first creation.
        /// </summary>
        public static Compressor Default
        {
            get
            {
                if (defaultCompressor == null)
                {
                    defaultCompressor = new GZipCompressor(DefaultP);
                }

                return defaultCompressor;
            }
        }

        #endregion

        #region Properties

        public EncryptionEngine EncryptionEngine
        {
            get { return this.encryptionEngine; }
        }

        protected byte[] Ep
        {
            get { return this.ep; }
        }
        #endregion

        /// <summary>
        /// Get the checksum of the compressed file's byte array.
        /// </summary>
        /// <remarks>
        /// This is derived because a specific md5 cannot be retrieved for a compressed file, since
        /// we like to update the date and revision of the file, the md5 will always be different, so
        /// we have to compress the file to a temporary file, take it's md5, then erase the temp file.
        /// </remarks>
        public string GetCheckSum(string inputFileName)
        {
            // A fresh GUID-named folder under the temp path keeps concurrent checksum calls apart,
            // even for inputs with the same file name. The finally block deletes the temp file and
            // then the folder, and the non-recursive Directory.Delete relies on Compress writing
            // nothing else there. Exceptions from Compress or CheckSum still reach the caller
            // after cleanup.
            string dirRand = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string tempFile = Path.Combine(dirRand,
                                           Path.GetFileName(inputFileName));

            try
            {
                if (!Directory.Exists(dirRand))
                    Directory.CreateDirectory(dirRand);

                this.Compress(inputFileName, tempFile);

                return HelperFunctions.CheckSum(tempFile);
            }
            finally
            {
                if (File.Exists(tempFile))
                    File.Delete(tempFile);

                if (Directory.Exists(dirRand))
                    Directory.Delete(dirRand);
            }
        }

        #region Save Member Variables to File


        /// <summary>
        /// Loads and Deserializes a type in memory, from a file.
        /// </summary>
        /// <typeparam name="T">Type to load.  T must be by the Xml Serializer.  So it can't implement IDictionary.</typeparam>
        /// <param name="filePath">File path</param>
        /// <returns>An instance of T.  If there was an error, all default fields are returned, or null is returned.</returns>
        public T Load<T>(string filePath)
        {
            // Any failure, such as a missing file or XML that does not fit T, is logged and
            // swallowed, so the caller gets default(T), which is null for reference types, and
            // must check for it rather than catch.
            T result = default(T);
            try
            {
                using (MemoryStream outMS = new MemoryStream(4096))
                {
                    this.Decompress(filePath, outMS);
                    result = Compressor.Deserialize<T>(outMS);
                }
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            return result;
        }

        /// <summary>
        /// Serializes and saves a type in memory, to a file.
        /// </summary>
        /// <typeparam name="T">Type to save.  T must be by the Xml Serializer.  So it can't implement IDictionary.</typeparam>
        /// <param name="filePath">File path</param>
        public void Save<T>(T serialItem, string filePath)
        {
            // Unlike Load, this method does not catch serialization or compression errors, so they
            // reach the caller. The object is fully serialized into memory before Compress writes
            // the file.
            using (MemoryStream lMS = new MemoryStream(4096))
            {
                Compressor.Serialize<T>(serialItem, lMS);

                this.Compress(lMS, filePath);
            }
        }

        #endregion

        #region Private Methods

        private static T Deserialize<T>(Stream inputStream)
        {
            // Rewinds the stream because writing into it leaves the position at the end, and the
            // serializer reads from the current position.
            inputStream.Position = 0;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(inputStream);
        }

        private static void Serialize<T>(T serialItem, Stream outStream)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            ser.Serialize(outStream, serialItem);
        }


        #endregion
    }
}
