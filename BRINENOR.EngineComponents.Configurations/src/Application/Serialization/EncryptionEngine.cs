/*
 * Encrypts and decrypts streams and files with Rijndael, using the key and IV assigned in the
 * constructor. Encrypt and Decrypt copy data in 1024-byte chunks through a CryptoStream. The file
 * helpers wrap them in FileStreams, and the decrypt-to-string and decrypt-to-stream helpers buffer
 * the plaintext in a MemoryStream. File methods log failures and return false or null, while the
 * stream methods let exceptions propagate.
 */
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using System;
using System.IO;
using System.Security.Cryptography;

namespace BRINENOR.EngineComponents.Configurations.Application.Serialization {
  public class EncryptionEngine {

    private const int BufferSize = 1024;
    private byte[] Key = new byte[32];
    private byte[] IV = new byte[16];
    private SymmetricAlgorithm algorithm = null;
    private static Logger logger = LogManager.GetCurrentClassLogger();

    public EncryptionEngine() {
      algorithm = Rijndael.Create();
      algorithm.Key = Key;
      algorithm.IV = IV;
    }

    public void GenerateKeys() {
      using (RijndaelManaged myRijndael = new RijndaelManaged()) {
        myRijndael.GenerateKey();
        myRijndael.GenerateIV();
        string key = "0x" + BitConverter.ToString(myRijndael.Key);
        LoggerX.LogDebugX(logger, string.Format("Key: {0}", key.Replace("-", ", 0x")));
        key = "0x" + BitConverter.ToString(myRijndael.IV);
        LoggerX.LogDebugX(logger, string.Format("IV: {0}", key.Replace("-", ", 0x")));
      }
    }

    /// <summary>
    /// Disposing the CryptoStream writes the final padded block and also closes outputStream.
    /// inputStream is read to its end but left open.
    /// </summary>
    public void Encrypt(Stream inputStream, Stream outputStream) {
      using (CryptoStream cs = new CryptoStream(outputStream, algorithm.CreateEncryptor(), CryptoStreamMode.Write)) {
        byte[] data = new byte[BufferSize];
        int readLength = 0;

        while ((readLength = inputStream.Read(data, 0, BufferSize)) > 0) {
          cs.Write(data, 0, readLength);
        }
      }
    }

    /// <summary>
    /// Disposing the CryptoStream closes inputStream, while outputStream stays open. Data that does
    /// not decrypt with this key fails the padding check and throws.
    /// </summary>
    public void Decrypt(Stream inputStream, Stream outputStream) {
      using (CryptoStream cs = new CryptoStream(inputStream, algorithm.CreateDecryptor(), CryptoStreamMode.Read)) {
        byte[] data = new byte[BufferSize];
        int readLength = 0;

        while ((readLength = cs.Read(data, 0, BufferSize)) > 0) {
          outputStream.Write(data, 0, readLength);
        }
      }
    }

    public bool EncryptFile(string inputFile, string outputFile) {
      return ConvertFile(Encrypt, inputFile, outputFile);
    }

    public bool DecryptFile(string inputFile, string outputFile) {
      return ConvertFile(Decrypt, inputFile, outputFile);
    }

    /// <summary>
    /// Decrypt leaves the MemoryStream positioned at its end, so it is rewound before reading.
    /// StreamReader detects a BOM, or else reads UTF-8.
    /// </summary>
    public string DecryptFile(string inputFile) {
      if (string.IsNullOrEmpty(inputFile)) return null;
      try {
        using (var inputStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read)) {
          using (var outputStream = new MemoryStream()) {
            Decrypt(inputStream, outputStream);
            using (var streamReader = new StreamReader(outputStream)) {
              outputStream.Position = 0;
              return streamReader.ReadToEnd();
            }
          }
        }
      } catch (Exception e) {
        logger.LogExceptionTrace(e);
        return null;
      }
    }

    /// <summary>
    /// The caller owns the returned MemoryStream, already rewound to 0, and must dispose it. Null
    /// means an empty path or a failure that was logged.
    /// </summary>
    public Stream DecryptFileAsStream(string inputFile) {
      if (string.IsNullOrEmpty(inputFile)) return null;
      try {
        using (var inputStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read)) {
          var outputMemoryStream = new MemoryStream();
          Decrypt(inputStream, outputMemoryStream);
          outputMemoryStream.Position = 0;
          return outputMemoryStream;
        }
      } catch (Exception e) {
        logger.LogExceptionTrace(e);
        return null;
      }
    }

    /// <summary>
    /// FileMode.Create creates or truncates outputFile before the action runs, so a failed action
    /// can leave a partial file. Returns true only when the action completed without throwing.
    /// </summary>
    private bool ConvertFile(Action<Stream, Stream> action, string inputFile, string outputFile) {
      if (action == null) return false;
      if (string.IsNullOrEmpty(inputFile) || string.IsNullOrEmpty(outputFile)) return false;
      try {
        using (FileStream inputStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read)) {
          using (FileStream outputStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write)) {
            action(inputStream, outputStream);
          }
        }
        return true;
      } catch (Exception e) {
        logger.LogExceptionTrace(e);
        return false;
      }
    }
  }
}
