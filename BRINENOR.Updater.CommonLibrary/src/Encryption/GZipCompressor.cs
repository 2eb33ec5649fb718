/*
 * Compresses with GZip and then encrypts the compressed bytes with the base class's
 * EncryptionEngine, reversing both steps on decompression. The stream-pair overloads do the work;
 * the file-name overloads only open FileStreams and delegate to them. Each stream method stages
 * the intermediate bytes in a temporary file rather than in memory. That file is deleted in a
 * finally block whether or not the work succeeds.
 */
using System;
using System.IO;
using System.IO.Compression;

using Ionic.Zip;

namespace BRINENOR.Updater.CommonLibrary.Encryption {
    public class GZipCompressor : Compressor {
        public GZipCompressor(byte[] password) : base(password) {}
        public GZipCompressor(byte[] password, EncryptionEngine encryptionEngine) : base(password, encryptionEngine) {}

        public override void Compress(string inputFileName, string outputFileName) {
            using (var inputStream = new FileStream(inputFileName, FileMode.Open, FileAccess.Read))
            using (var outputStream = new FileStream(outputFileName, FileMode.Create, FileAccess.Write)) {
                this.Compress(inputStream, outputStream);
            }
        }

        public override void Compress(Stream inputStream, string outputFileName) {
            using (var outputStream = new FileStream(outputFileName, FileMode.Create, FileAccess.Write)) {
                this.Compress(inputStream, outputStream);
            }
        }

        /// <summary>
        /// Decompressing a file onto itself can't write straight to the output, because
        /// FileMode.Create would truncate the input being read. The result goes to a temp file that
        /// replaces the original only after success. For example, ("a.gz", "A.GZ") matches
        /// case-insensitively and takes this route.
        /// </summary>
        public override void Decompress(string inputFileName, string outputFileName) {
            string backupTempFile = null;

            //Check if outputFilename equals inputFilename and if so handle
            if (inputFileName.Equals(outputFileName, StringComparison.InvariantCultureIgnoreCase)) {
                // GetTempFileName creates an empty file, so from here on the finally block is
                // responsible for removing it.
                backupTempFile = Path.GetTempFileName();
            }

            try {
                using (var inputStream = new FileStream(inputFileName, FileMode.Open, FileAccess.Read))
                using (var outputStream = new FileStream(string.IsNullOrEmpty(backupTempFile) ? outputFileName : backupTempFile,
                                                         FileMode.Create, FileAccess.Write)) {
                    this.Decompress(inputStream, outputStream);
                }

                if (backupTempFile != null) {
                    // File.Move fails if the target exists, so the original is deleted first.
                    // Between these two calls, no file sits at outputFileName.
                    File.Delete(outputFileName);
                    File.Move(backupTempFile, outputFileName);
                    // Marks the temp file as consumed so the finally block skips it.
                    backupTempFile = null;
                }
            } finally {
                if (backupTempFile != null) {
                    File.Delete(backupTempFile);
                }
            }
        }

        #region Stream handlers

        /// <summary>
        /// Produces encrypted gzip data. inputStream is rewound to 0 before reading, so it must be
        /// seekable, and it is compressed in full regardless of its current position.
        /// </summary>
        public override void Compress(Stream inputStream, Stream outputStream) {
            GZipStream gzipStream = null;

            var workFileName = Path.GetTempFileName();

            try {
                using (var gzipEncryptWorkStream = new FileStream(workFileName, FileMode.Create, FileAccess.ReadWrite)) {
                    try {
                        inputStream.Position = 0;
                        // leaveOpen true keeps the temp FileStream usable after the GZipStream is
                        // closed, which the encryption step below needs.
                        gzipStream = new GZipStream(gzipEncryptWorkStream, CompressionMode.Compress, true);

                        var buffer = new Byte[BufferSize];

                        int bytesRead = 0;
                        do {
                            bytesRead = inputStream.Read(buffer, 0, BufferSize);
                            if (bytesRead > 0)
                                gzipStream.Write(buffer, 0, bytesRead);
                        }
                        while (bytesRead > 0);
                    }
                    finally {
                        if (gzipStream != null) {
                            // Closing flushes the remaining compressed data and the gzip trailer
                            // into the temp file; encryption must not start before this.
                            gzipStream.Close();
                            gzipStream.Dispose();
                        }
                    }

                    // Rewinds the temp file so Encrypt reads the whole gzip output from its start.
                    gzipEncryptWorkStream.Position = 0;
                    // Encrypt closes outputStream when it finishes, so callers get it back closed.
                    this.EncryptionEngine.Encrypt(gzipEncryptWorkStream, outputStream);
                }
            }
            finally {
                File.Delete(workFileName);
            }
        }

        /// <summary>
        /// Decrypts inputStream from its current position into the temp file, then gunzips that
        /// file into outputStream. Decrypt leaves inputStream closed.
        /// </summary>
        public override void Decompress(Stream inputStream, Stream outputStream) {
            var workFileName = Path.GetTempFileName();

            try {

                using (var gzipDeCryptWorkStream =
                    new FileStream(workFileName, FileMode.Create, FileAccess.ReadWrite)) {
                    this.EncryptionEngine.Decrypt(inputStream, gzipDeCryptWorkStream);

                    GZipStream gzipStream = null;
                    try {
                        // leaveOpen false, so closing the GZipStream also closes the temp
                        // FileStream before the outer finally deletes the file.
                        gzipStream = new GZipStream(gzipDeCryptWorkStream, CompressionMode.Decompress, false);

                        // Decrypt left the temp file positioned at its end. Rewinding before the
                        // first Read lets the GZipStream decompress from the start.
                        gzipDeCryptWorkStream.Position = 0;

                        var buffer = new Byte[BufferSize];

                        int bytesRead;
                        while ((bytesRead = gzipStream.Read(buffer, 0, BufferSize)) > 0) {
                            outputStream.Write(buffer, 0, bytesRead);
                        }
                    }
                    finally {
                        if (gzipStream != null) {
                            gzipStream.Close();
                            gzipStream.Dispose();
                        }
                    }
                }
            }
            finally {
                File.Delete(workFileName);
            }
        }

        public override void Decompress(string inputFileName, Stream outputStream) {
            using (var inputStream = new FileStream(inputFileName, FileMode.Open, FileAccess.Read)) {
                this.Decompress(inputStream, outputStream);
            }
        }

        #endregion Stream handlers
    }
}
