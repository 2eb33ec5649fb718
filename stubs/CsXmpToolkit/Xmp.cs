// Stand-in for the C# XMP toolkit (closed here): the members that 007's ExtendedMetadata calls.
// The XMP packet is found in the file and parsed by XmpCore; a change to an array of a file opened for
// writing is serialized by XmpCore and written back into the JPEG's XMP segment (APP1).
using System;
using System.IO;
using System.Text;
using XmpCore;
using XmpCore.Options;

namespace SE.Halligang.CsXmpToolkit.Schemas
{
    public class Xmp : IDisposable
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        const string JpegXmpHeader = "http://ns.adobe.com/xap/1.0/\0";
        readonly string path;
        readonly bool writable;

        Xmp(string path, IXmpMeta meta, bool writable)
        {
            this.path = path;
            Meta = meta;
            this.writable = writable;
        }

        internal IXmpMeta Meta { get; }

        /// <summary>Mode is Read (0), ReadWrite (1) or Write (2, begins with no metadata).</summary>
        public static Xmp FromFile(string path, Enum mode)
        {
            int value = Convert.ToInt32(mode);
            string file = value == 2 ? "" : Latin1.GetString(File.ReadAllBytes(path));
            int start = file.IndexOf("<x:xmpmeta", StringComparison.Ordinal);
            int end = start < 0 ? -1 : file.IndexOf("</x:xmpmeta>", start, StringComparison.Ordinal);
            var meta = end < 0 ? XmpMetaFactory.Create()
                : XmpMetaFactory.ParseFromBuffer(Latin1.GetBytes(file.Substring(start, end + "</x:xmpmeta>".Length - start)));
            return new Xmp(path, meta, value != 0);
        }

        /// <summary>Nothing is held open: the file is read by FromFile and written on each change.</summary>
        public void Dispose() { }

        internal void Changed()
        {
            if (!writable) return;
            byte[] file = File.ReadAllBytes(path);
            if (file.Length < 4 || file[0] != 0xFF || file[1] != 0xD8) throw new NotSupportedException("XMP is written into JPEG files only: " + path);
            byte[] packet = XmpMetaFactory.SerializeToBuffer(Meta, new SerializeOptions { Padding = 0 });
            byte[] header = Latin1.GetBytes(JpegXmpHeader);
            int length = 2 + header.Length + packet.Length;
            if (length > 0xFFFF) throw new NotSupportedException("The XMP packet is too large for one JPEG segment.");

            // The new segment follows the leading APPn segments, in place of any XMP segment among them.
            var output = new MemoryStream();
            output.Write(file, 0, 2);
            int pos = 2;
            while (pos + 4 <= file.Length && file[pos] == 0xFF && file[pos + 1] >= 0xE0 && file[pos + 1] <= 0xEF)
            {
                int size = 2 + (file[pos + 2] << 8 | file[pos + 3]);
                bool isXmp = file[pos + 1] == 0xE1 && Latin1.GetString(file, pos + 4, Math.Min(header.Length, file.Length - pos - 4)) == JpegXmpHeader;
                if (!isXmp) output.Write(file, pos, size);
                pos += size;
            }
            output.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
            output.Write(header, 0, header.Length);
            output.Write(packet, 0, packet.Length);
            output.Write(file, pos, file.Length - pos);
            File.WriteAllBytes(path, output.ToArray());
        }
    }
}
