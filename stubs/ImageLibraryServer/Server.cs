// Stand-in for the cloud image library's web API that 005's Wrapper is the client of (the service can't
// be had here). It serves a local folder over HTTP on 127.0.0.1: its sub-folders are the folder tree and
// the images in them the media; a second folder, when given, holds the stock images. Sign-in checks the
// user name and password, and an HMAC-SHA1 of "key:unixtime", against the account, key and secret it was
// started with and hands out a token that every other call needs (401 without it). Search matches the
// query terms in file names and in the files' XMP keywords (the file's XMP packet, parsed by XmpCore);
// downloads return the file's bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XmpCore;

namespace ImageLibraryServer
{
    public class Server : IDisposable
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff" };

        private class FolderEntry
        {
            public int Id;
            public string Name;
            public int ParentId;
        }

        private class MediaEntry
        {
            public string Id;
            public int FolderId;
            public string Path;
            public string[] Keywords;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _user;
        private readonly string _password;
        private readonly string _key;
        private readonly string _secret;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly List<FolderEntry> _folders = new List<FolderEntry>();
        private readonly List<MediaEntry> _media = new List<MediaEntry>();
        private readonly List<MediaEntry> _stock = new List<MediaEntry>();

        public string BaseUrl { get; }

        public Server(int port, string folder, string user, string password, string key, string secret, string stockFolder = null)
        {
            _user = user;
            _password = password;
            _key = key;
            _secret = secret;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            AddFolders(folder, 0);
            if (stockFolder != null)
                AddFiles(stockFolder, 0, _stock);
            _listener.Prefixes.Add(BaseUrl);
        }

        /// <summary>Folder ids start at 101, media ids at 1001, both in sorted path order.</summary>
        private void AddFolders(string path, int parentId)
        {
            foreach (var dir in System.IO.Directory.GetDirectories(path).OrderBy(d => d, StringComparer.Ordinal))
            {
                var entry = new FolderEntry { Id = 101 + _folders.Count, Name = System.IO.Path.GetFileName(dir), ParentId = parentId };
                _folders.Add(entry);
                AddFiles(dir, entry.Id, _media);
                AddFolders(dir, entry.Id);
            }
        }

        private void AddFiles(string dir, int folderId, List<MediaEntry> list)
        {
            foreach (var file in System.IO.Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => ImageExtensions.Contains(System.IO.Path.GetExtension(f).ToLowerInvariant())))
            {
                list.Add(new MediaEntry
                {
                    Id = (1001 + _media.Count + _stock.Count).ToString(),
                    FolderId = folderId,
                    Path = file,
                    Keywords = ReadKeywords(file)
                });
            }
        }

        private static string[] ReadKeywords(string file)
        {
            try
            {
                // The packet is found by scanning the file for it, as readers do for any format.
                var text = Encoding.UTF8.GetString(File.ReadAllBytes(file));
                int start = text.IndexOf("<x:xmpmeta", StringComparison.Ordinal);
                int end = text.IndexOf("</x:xmpmeta>", StringComparison.Ordinal);
                if (start < 0 || end < start)
                    return new string[0];
                var xmp = XmpMetaFactory.ParseFromString(text.Substring(start, end + "</x:xmpmeta>".Length - start));
                return Enumerable.Range(1, xmp.CountArrayItems(XmpConstants.NsDC, "subject"))
                    .Select(i => xmp.GetArrayItem(XmpConstants.NsDC, "subject", i).Value).ToArray();
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); }
                    catch (Exception) { return; }
                    Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            try
            {
                if (parts[0] == "thumbnail" && parts.Length > 1)
                    SendFile(context, parts[1]);
                else if (string.Join("/", parts) == "authenticate/userpasshmac" && context.Request.HttpMethod == "POST")
                    SignIn(context);
                else if (!IsSignedIn(context.Request))
                    Send(context, HttpStatusCode.Unauthorized, new { message = "not signed in" });
                else if (parts[0] == "folder" && parts.Length == 1)
                    Send(context, HttpStatusCode.OK, _folders.Select(FolderJson));
                else if (parts[0] == "folder" && parts.Length == 2)
                {
                    var folder = _folders.FirstOrDefault(f => f.Id.ToString() == parts[1]);
                    if (folder == null)
                        Send(context, HttpStatusCode.NotFound, new { message = "no such folder" });
                    else
                        Send(context, HttpStatusCode.OK, FolderJson(folder));
                }
                else if (parts[0] == "search" && parts.Length == 1)
                    Search(context, _media);
                else if (string.Join("/", parts) == "search/colourbox/download")
                    Search(context, _stock);
                else if (parts[0] == "media" && parts.Length >= 3 && parts[2] == "download")
                    SendFile(context, parts[1]);
                else
                    Send(context, HttpStatusCode.NotFound, new { message = "unknown call" });
            }
            catch (Exception ex)
            {
                Send(context, HttpStatusCode.InternalServerError, new { message = ex.Message });
            }
        }

        private void SignIn(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var request = JObject.Parse(body);
            var key = (string)request["key"];
            string expected;
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(_secret)))
                expected = string.Concat(hmac.ComputeHash(Encoding.ASCII.GetBytes(key + ":" + (string)request["ts"])).Select(b => b.ToString("x2")));

            if (key != _key || (string)request["hmac"] != expected)
            {
                Send(context, HttpStatusCode.Unauthorized, new { message = "wrong key or signature" });
                return;
            }
            if ((string)request["username"] != _user || (string)request["password"] != _password)
            {
                Send(context, HttpStatusCode.Unauthorized, new { message = "wrong user name or password" });
                return;
            }

            var token = Guid.NewGuid().ToString("N");
            lock (_tokens)
                _tokens.Add(token);
            Send(context, HttpStatusCode.OK, new { token });
        }

        /// <summary>The header is "CBX-SIMPLE-TOKEN Token=&lt;token&gt;".</summary>
        private bool IsSignedIn(HttpListenerRequest request)
        {
            const string prefix = "CBX-SIMPLE-TOKEN Token=";
            var header = request.Headers["Authorization"] ?? string.Empty;
            lock (_tokens)
                return header.StartsWith(prefix, StringComparison.Ordinal) && _tokens.Contains(header.Substring(prefix.Length));
        }

        private static object FolderJson(FolderEntry folder)
        {
            return new { id = folder.Id, name = folder.Name, parent = folder.ParentId == 0 ? null : folder.ParentId.ToString() };
        }

        /// <summary>
        /// A file matches when every term of q is found, ignoring case, in its file name or one of
        /// its keywords. Pages hold media_count files (20 unless given) from media_offset on.
        /// </summary>
        private void Search(HttpListenerContext context, List<MediaEntry> list)
        {
            var query = context.Request.QueryString;
            var separators = new[] { ' ', '+' };
            var terms = (query["q"] ?? string.Empty).Split(separators, StringSplitOptions.RemoveEmptyEntries);
            var folderIds = (query["folder_ids"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var fields = (query["return_values"] ?? "unique_media_id").Split(separators, StringSplitOptions.RemoveEmptyEntries);
            var size = query["thumbnail_size"] ?? "original";

            var hits = list.Where(m => terms.All(t => Matches(m, t))
                && (query["unique_media_id"] == null || m.Id == query["unique_media_id"])
                && (folderIds.Length == 0 || folderIds.Contains(m.FolderId.ToString()))).ToList();

            int offset, count;
            if (!int.TryParse(query["media_offset"], out offset))
                offset = 0;
            count = int.TryParse(query["media_count"], out count) ? Math.Min(count, 1000) : 20;
            var page = hits.Skip(offset).Take(count).Select(m => MediaJson(m, fields, size)).ToList();

            Send(context, HttpStatusCode.OK, new JObject
            {
                ["response"] = new JObject { ["media"] = new JArray(page), ["hits"] = hits.Count },
                ["media_count"] = page.Count,
                ["media_offset"] = offset
            });
        }

        private static bool Matches(MediaEntry media, string term)
        {
            return System.IO.Path.GetFileName(media.Path).IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0
                || media.Keywords.Any(k => k.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private JObject MediaJson(MediaEntry media, string[] fields, string size)
        {
            var values = new Dictionary<string, JToken>
            {
                ["unique_media_id"] = media.Id,
                ["folder_id"] = media.FolderId,
                ["filename"] = System.IO.Path.GetFileName(media.Path),
                ["title"] = System.IO.Path.GetFileNameWithoutExtension(media.Path),
                ["keywords"] = new JArray(media.Keywords),
                ["created"] = File.GetLastWriteTimeUtc(media.Path).ToString("s"),
                ["thumbnail_url"] = BaseUrl + "thumbnail/" + media.Id + "/" + size,
                ["media_type"] = "image"
            };
            var json = new JObject();
            foreach (var field in fields.Where(values.ContainsKey))
                json[field] = values[field];
            return json;
        }

        private void SendFile(HttpListenerContext context, string id)
        {
            var media = _media.Concat(_stock).FirstOrDefault(m => m.Id == id);
            if (media == null)
            {
                Send(context, HttpStatusCode.NotFound, new { message = "no such media" });
                return;
            }

            var bytes = File.ReadAllBytes(media.Path);
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Send(HttpListenerContext context, HttpStatusCode status, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
