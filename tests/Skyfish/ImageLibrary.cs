/*
 * Builds a temporary folder of small JPEG files that carry keyword metadata and serves it through
 * a Server on a local port picked at construction. The files are written first, then the port is
 * chosen and the server started, so the library is reachable as soon as the constructor returns.
 * Url, Register and Connect describe that server to the code under test: Register through a
 * registry subkey, and Connect as a Wrapper built with the class's credentials. Dispose stops the
 * server and deletes the folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BRINENOR.EngineComponents.Skyfish;
using ImageLibraryServer;

namespace Tests.Skyfish
{
    /// <summary>A folder of images the test makes, served by the image-library stand-in on a free local port.</summary>
    public sealed class ImageLibrary : IDisposable
    {
        public const string User = "user", Password = "pass", Key = "test-key", Secret = "test-secret";
        /// <summary>
        /// Each instance gets a new folder name, so two libraries never share files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "image-library-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        private Server server;

        public ImageLibrary(params string[] files)
        {
            foreach (var file in files)
                Image(file);
            // Listening on port 0 lets the OS pick a free loopback port; the probe is then stopped
            // so Server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Start();
        }

        /// <summary>
        /// Built from Port, so it stays the same across Restart.
        /// </summary>
        public string Url => "http://127.0.0.1:" + Port + "/";

        /// <summary>
        /// Names this library as the image panes' API repository "Library" (a registry subkey, as a deployment
        /// writes it); returns the subkey for the test to delete.
        /// </summary>
        public string Register()
        {
            var key = BRINENOR.EngineComponents.Configurations.Extensions.ShopperTypeExtensions.ValroTorKey(
                BRINENOR.EngineComponents.Configurations.Enums.ShopperType.Image).TrimStart('\\') + @"\API-library";
            // Each "name=value" pair splits at its first '=', so a value may itself contain '=';
            // for example, "pass=a=b" gives the name "pass" and the value "a=b".
            using (var api = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
                foreach (var value in new[] { "type=skyfish", "repositoryname=Library", "url=" + Url, "username=" + User, "pass=" + Password,
                    "apikey=" + Key, "apisecret=" + Secret, "imagethumbnailsize=320px", "imageinsertsize=1024px" })
                    api.SetValue(value.Split('=')[0], value.Substring(value.IndexOf('=') + 1));
            // Returns the path relative to HKEY_CURRENT_USER, ready for the test to delete.
            return key;
        }

        /// <summary>A small JPEG at Folder/<paramref name="file"/>, its XMP dc:subject holding the keywords after '|'.</summary>
        public string Image(string file)
        {
            // parts[0] is the relative file path and the rest are keywords; for example,
            // "Cars/old.jpg|red car|vintage" gives the keywords "red car" and "vintage".
            var parts = file.Split('|');
            var path = Path.Combine(Folder, parts[0]);
            // Creates subfolders such as Cars before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] jpeg;
            using (var bitmap = new Bitmap(8, 8))
            using (var stream = new MemoryStream())
            {
                // An 8 by 8 bitmap saved as JPEG gives a valid image to carry the metadata.
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            // Builds an XMP packet: its namespace header ending in a null byte, then a dc:subject
            // bag with one rdf:li per keyword, or an empty bag when there are none.
            var xmp = "http://ns.adobe.com/xap/1.0/\0<x:xmpmeta xmlns:x='adobe:ns:meta/'><rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>"
                + "<rdf:Description rdf:about='' xmlns:dc='http://purl.org/dc/elements/1.1/'><dc:subject><rdf:Bag>"
                + string.Concat(parts.Skip(1).Select(k => "<rdf:li>" + k + "</rdf:li>")) + "</rdf:Bag></dc:subject></rdf:Description></rdf:RDF></x:xmpmeta>";
            var segment = Encoding.UTF8.GetBytes(xmp);
            // The segment length counts its own two length bytes, so 500 bytes of XMP give 502,
            // written high byte first as 0x01, 0xF6.
            var length = segment.Length + 2;
            // Inserts the APP1 segment (0xFF 0xE1) right after the first two bytes, the
            // start-of-image marker, and ahead of the encoder's own segments.
            File.WriteAllBytes(path, jpeg.Take(2).Concat(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length })
                .Concat(segment).Concat(jpeg.Skip(2)).ToArray());
            return path;
        }

        public void Start()
        {
            // Uses the same port and folder each time, so Restart serves the same files at the
            // same Url.
            server = new Server(Port, Folder, User, Password, Key, Secret);
            server.Start();
        }

        /// <summary>A restarted server has forgotten the tokens it handed out.</summary>
        public void Restart()
        {
            // The old server is disposed first so its port is free for the new one.
            server.Dispose();
            Start();
        }

        /// <summary>
        /// Secret and password can be overridden to connect with wrong credentials; the other
        /// values are fixed.
        /// </summary>
        public Wrapper Connect(string secret = Secret, string password = Password) => new Wrapper(Url, User, password, Key, secret, "Library", "1024px");

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
