/*
 * Implements the Compressor contract with password-protected zip archives holding a single entry.
 * Every method builds the password by decoding Ep as UTF-16 text. Compression encrypts with WinZip
 * AES-256, and decompression reads back the entry that the matching compression wrote. Archives
 * written from a stream store the entry under the name "file", which the stream-based Decompress
 * overloads read back as entry 0.
 */
using System.IO;
using System.Text;

using Ionic.Zip;

namespace BRINENOR.Updater.CommonLibrary.Encryption {
    public class DotNetZipCompressor : Compressor {
        public DotNetZipCompressor(byte[] password) : base(password) {}
        public DotNetZipCompressor(byte[] password, EncryptionEngine encryptionEngine) : base(password, encryptionEngine) {}

        public override void Compress(string inputFileName, string outputFileName) {
            using (var zip = new ZipFile()) {
                // False keeps the Windows-format timestamp extra field out of the archive.
                zip.EmitTimesInWindowsFormatWhenSaving = false;
                zip.Password = Encoding.Unicode.GetString(Ep);
                zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                // The second argument is the folder inside the archive. "\\" puts the file at the
                // archive root under its own name, which is the name Decompress(string, string)
                // later looks up.
                zip.AddFile(inputFileName, "\\");
                zip.Save(outputFileName);
            }
        }

        public override void Compress(Stream inputStream, Stream outputStream) {
            using (var zip = new ZipFile()) {
                zip.EmitTimesInWindowsFormatWhenSaving = false;
                zip.Password = Encoding.Unicode.GetString(Ep);
                zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                // AddEntry only registers the stream; it is read during Save. So inputStream must
                // stay open, positioned at the data, until Save returns.
                zip.AddEntry("file", inputStream);
                zip.Save(outputStream);
            }
        }

        public override void Compress(Stream inputStream, string outputFileName) {
            using (var zip = new ZipFile()) {
                zip.EmitTimesInWindowsFormatWhenSaving = false;
                zip.Password = Encoding.Unicode.GetString(Ep);
                zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                zip.AddEntry("file", inputStream);
                zip.Save(outputFileName);
            }
        }

        public override void Decompress(string inputFileName, string outputFileName) {
            using (var zip = ZipFile.Read(inputFileName)) {
                // The entry is looked up by the output file's name, so the archive needs a root
                // entry with exactly that name. For example, output C:\tmp\app.exe reads entry
                // app.exe and writes it into C:\tmp. The indexer gives null when nothing matches.
                var zipEntry = zip[Path.GetFileName(outputFileName)];
                zipEntry.Password = Encoding.Unicode.GetString(Ep);
                zipEntry.Extract(Path.GetDirectoryName(outputFileName), ExtractExistingFileAction.OverwriteSilently);
            }
        }

        public override void Decompress(Stream inputStream, Stream outputStream) {
            using (var zip = ZipFile.Read(inputStream)) {
                // Only the first entry is read; any further entries are ignored.
                var zipEntry = zip[0];
                zipEntry.Password = Encoding.Unicode.GetString(Ep);
                zipEntry.Extract(outputStream);
            }
        }

        public override void Decompress(string inputFileName, Stream outputStream) {
            using (var zip = ZipFile.Read(inputFileName)) {
                var zipEntry = zip[0];
                zipEntry.Password = Encoding.Unicode.GetString(Ep);
                zipEntry.Extract(outputStream);
            }
        }
    }
}
