/*
 * Wraps a Rijndael cipher keyed from a password for stream and string encryption. The constructor
 * derives both the 256-bit key and the 128-bit IV with PBKDF2 (Rfc2898DeriveBytes, 1000
 * iterations) and a fixed salt. So one password always yields the same key and IV, and data
 * encrypted by one instance decrypts with any instance built from the same password. The string
 * methods wrap the stream methods with UTF-8 and Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace BRINENOR.Updater.CommonLibrary.Encryption {
    public class EncryptionEngine {
        #region Constants

        /// <summary>
        /// Chunk size for copying between streams; it affects memory use only, not the output.
        /// </summary>
        const int BufferSize = 1024;
        const string DefaultP = "DEFAULT_PASSWORD_PLACEHOLDER";

        public const string FileExtension = ".zip";

        #endregion Constants

        #region Private Fields

        private SymmetricAlgorithm algorithm;

        private readonly byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        #endregion Private Fields

        #region CTOR

        public EncryptionEngine(byte[] password) {

            // Key and IV come from one derivation sequence: the first 32 bytes become the key and
            // the next 16 the IV. Swapping these two calls would change both and make existing
            // ciphertext undecryptable.
            var generator = new Rfc2898DeriveBytes(password, salt, 1000);
            this.algorithm = Rijndael.Create();
            this.algorithm.Key = generator.GetBytes(32);
            this.algorithm.IV = generator.GetBytes(16);
        }

        #endregion CTOR

        #region Methods

        /// <summary>
        /// Reads inputStream from its current position to its end and writes ciphertext to
        /// outputStream. Disposing the CryptoStream writes the final padded block and also closes
        /// outputStream. That is why EncryptString reads its MemoryStream with ToArray, which still
        /// works after Close.
        /// </summary>
        public void Encrypt(Stream inputStream, Stream outputStream) {

            using (
                var encryptStream = new CryptoStream(outputStream, this.algorithm.CreateEncryptor(),
                                                     CryptoStreamMode.Write)) {
                var buffer = new Byte[BufferSize];

                int BytesRead = 0;
                do {
                    BytesRead = inputStream.Read(buffer, 0, BufferSize);
                    if (BytesRead > 0)
                        encryptStream.Write(buffer, 0, BytesRead);
                }
                while (BytesRead > 0);
            }
        }

        /// <summary>
        /// The read-mode CryptoStream strips the padding at the end. Disposal closes inputStream
        /// but leaves outputStream open. A wrong key or altered data can surface as a
        /// CryptographicException when the last block is read.
        /// </summary>
        public void Decrypt(Stream inputStream, Stream outputStream) {
            using (
                var encryptStream = new CryptoStream(inputStream, this.algorithm.CreateDecryptor(),
                                                     CryptoStreamMode.Read)) {
                var buffer = new Byte[BufferSize];

                int bytesRead;
                while ((bytesRead = encryptStream.Read(buffer, 0, BufferSize)) > 0) {
                    outputStream.Write(buffer, 0, bytesRead);
                }
            }
        }

        public string EncryptString(string value) {
            // Null and empty both map to the empty string without touching the cipher, and
            // DecryptString maps "" back the same way.
            if (string.IsNullOrEmpty(value)) {
                return string.Empty;
            }

            var utf8Encoder = new UTF8Encoding();

            using (var inputStream = new MemoryStream(utf8Encoder.GetBytes(value))) {

                using (var outputStream = new MemoryStream(256)) {

                    this.Encrypt(inputStream, outputStream);
                    // Ciphertext is always a whole number of 16-byte blocks. For example, a 5-byte
                    // UTF-8 value pads to 16 bytes and becomes a 24-character Base64 string.
                    return Convert.ToBase64String(outputStream.ToArray());
                }
            }
        }


        public string DecryptString(string value) {
            if (string.IsNullOrEmpty(value)) {
                return string.Empty;
            }

            var utf8Encoder = new UTF8Encoding();

            // FromBase64String throws FormatException on text that isn't valid Base64.
            using (var inputStream = new MemoryStream(Convert.FromBase64String(value))) {

                using (var outputStream = new MemoryStream(256)) {                    
                    this.Decrypt(inputStream, outputStream);
                    return utf8Encoder.GetString(outputStream.ToArray());
                }
            }
        }

        #endregion Methods
    }
}
