/*
 * Wraps a media repository's HTTP API: it logs in with an HMAC-signed request on construction,
 * then reads folders and image metadata, runs searches and downloads files. Every network call
 * blocks on its task, and most go through TryGetAsync, which logs in again once after a 401 and
 * otherwise returns null on failure. Folder and file lists are loaded lazily and cached. Folders
 * fetches the folder list, adds a local folder for Colourbox-only results, counts files per folder
 * from MediaFiles and drops folders with no files in their subtree. FoldersDictionary and the path
 * helpers then turn a file's folder id into a repository path by walking parent ids. Searches
 * collect every page through SearchGetAll and stamp Colourbox hits with the local folder id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Skyfish.Model;
using BRINENOR.EngineComponents.Skyfish.Model.Search;
using BRINENOR.EngineComponents.Skyfish.Model.Search.Parameters;
using BRINENOR.EngineComponents.Skyfish.Model.Search.Response;

namespace BRINENOR.EngineComponents.Skyfish
{
    public class Wrapper
    {
        /// <summary>
        /// Empty until a login succeeds; AuthenticateHmac replaces it and InitClientWithToken sends
        /// it with every authorized request.
        /// </summary>
        private string _authToken = "";
        private readonly string _url;
        private readonly string _username;
        private readonly string _pass;
        private readonly string _repositoryName;
        private readonly string _key;
        private readonly string _secret;
        /// <summary>
        /// Download size that IsColourboxAndInsertSize compares against by exact, case-sensitive
        /// string match.
        /// </summary>
        private readonly string _imageInsertSize;

        /// <summary>
        /// Lazy caches filled on first use of the matching properties; nothing clears them, so
        /// results stay for the life of this Wrapper.
        /// </summary>
        private Media _colourboxFiles;
        private Media _mediaFiles;
        private Folders _folders;
        private Dictionary<int, FolderDetail> _foldersDictionary;

        /// <summary>
        /// Set by AuthenticateHmac: true when sending the login request throws, false once any
        /// reply arrives, whatever its status.
        /// </summary>
        public bool IsNoInternetConnection { get; set; }
        private const string AUTH_TOKEN_FORMAT = "Token={0}";
        private const string AUTH_SHEME = "CBX-SIMPLE-TOKEN";

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Id of the folder that AddColourboxFolder adds locally; SetColourboxFolder gives this id
        /// to files found with InColourboxOnly.
        /// </summary>
        private const int Colourbox_Folder_Id = 5;
        private const string Colourbox_Folder_Name = "Colourbox";


        public Wrapper(string url, string username, string pass, string key, string secret, string repositoryName, string imageInsertSize)
        {
            _url = url;
            _username = username;
            _pass = pass;
            _key = key;
            _secret = secret;
            _repositoryName = repositoryName;
            _imageInsertSize = imageInsertSize;

            // Construction therefore makes a network request; a failed login does not throw, it
            // leaves the token empty and may set IsNoInternetConnection.
            AuthenticateHmac();
        }

        /// <summary>
        /// Sum of the per-folder direct counts, set when Folders is first built and 0 before that;
        /// files whose folder is not listed are not counted.
        /// </summary>
        public int FileCount { get; private set; }

        public Media ColourboxFiles
        {
            get
            {
                if (null != _colourboxFiles)
                    return _colourboxFiles;

                // Fetches every page of Colourbox-only images with 320px thumbnails; Folder_id is
                // not requested, so the folder id is stamped afterwards.
                var result = SearchGetAll(new Params()
                {
                    Return_Values = new ReturnFieldsHelper(ReturnField.Keywords |
                        ReturnField.Unique_media_id |
                        ReturnField.Created |
                        ReturnField.Title |
                        ReturnField.Thumbnail_url |
                        ReturnField.Filename),
                    Media_Type = MediaType.image,
                    Thumbnail_Size = "320px",
                    InColourboxOnly = true
                });

                // Any non-null list, an empty one included, is cached and not fetched again.
                _colourboxFiles = result.Response.Media;

                SetColourboxFolder(_colourboxFiles);

                return _colourboxFiles;
            }
        }

        /// <summary>
        /// Gives each file the local Colourbox folder id, so path, count and folder lookups treat
        /// it as a member of that folder; a null list is ignored.
        /// </summary>
        private void SetColourboxFolder(Media colourboxFiles)
        {
            if (null == colourboxFiles)
                return;

            foreach (var file in colourboxFiles)
                file.FolderId = Colourbox_Folder_Id;

            return;
        }

        public Media MediaFiles
        {
            get
            {
                if (null == _mediaFiles)
                {

                    // Fetches every page of repository images, with folder ids and 320px
                    // thumbnails and without the Colourbox filter.
                    var result = SearchGetAll(new Params()
                    {
                        Return_Values = new ReturnFieldsHelper(ReturnField.Keywords |
                            ReturnField.Unique_media_id |
                            ReturnField.Folder_id |
                            ReturnField.Created |
                            ReturnField.Title |
                            ReturnField.Thumbnail_url |
                            ReturnField.Filename),
                        Media_Type = MediaType.image,
                        Thumbnail_Size = "320px",
        
                    });

                    // This same list later receives the Colourbox files from AddColourboxFolder,
                    // so once Folders has been read it holds both sets.
                    _mediaFiles = result.Response.Media;
                }

                return _mediaFiles;
            }
        }

        public Folders Folders
        {
            get
            {
                if (null == _folders)
                {
                    // Order matters. _folders must be set first because the helpers below read
                    // Folders, which would otherwise enter this branch again. Stock folder and
                    // files go in before counting so they are counted, and counts must exist
                    // before RemoveEmptyFolders reads FilesCount. A failed request gives an empty
                    // list, so the helpers never enter this branch again.
                    _folders = TryGetAsync<Folders>("folder") ?? new Folders();
                    AddColourboxFolder();
                    SetImageFilesCount();
                    RemoveEmptyFolders();
                }

                return _folders;
            }
        }

        public Dictionary<int,FolderDetail> FoldersDictionary
        {
            get
            {
                // Built once from the filtered folder list, so folders dropped by
                // RemoveEmptyFolders cannot be looked up here.
                if (null == _foldersDictionary)
                {
                    _foldersDictionary = new Dictionary<int, FolderDetail>();
                    if (!(null == Folders))
                    {
                        foreach (var folder in Folders)
                        {
                            // Dictionary.Add throws ArgumentException when an id appears twice in
                            // the list.
                            _foldersDictionary.Add(folder.Id, folder);
                        }
                    }
                }

                return _foldersDictionary;
            }
        }

        public FolderDetail GetFolderDetail(int folderId)
        {
            // Null for an id with no cached folder, which is how GetFolderPath knows it has gone
            // past the top folder.
            return FoldersDictionary.ContainsKey(folderId) ? FoldersDictionary[folderId] : null;
        }

        private string GetFolderPath(int folderId)
        {
            var folderPathList = new List<string>();
            // Walks from the given folder up through ParentId links, collecting names child first,
            // until an id has no entry in FoldersDictionary.
            while (true)
            {
                var folderDetail = GetFolderDetail(folderId);
                if (null == folderDetail)
                    break;

                folderPathList.Add(folderDetail.Name);
                folderId = folderDetail.ParentId;

            }

            // Reversed so the top folder comes first. Example: folder 12 "B" with parent 3 "A",
            // whose parent is not listed, collects B, A, then gives A + separator + B. An unknown
            // id gives an empty string.
            folderPathList.Reverse();
            return string.Join(Path.DirectorySeparatorChar.ToString(), folderPathList);
        }

        public string GetFileRepositoryPath(string fileId)
        {
            int folderId = 0;
            string fileName = string.Empty;
            // Looks in the cached MediaFiles list, loading it on first use; an unknown id leaves
            // folder 0 and an empty file name.
            var file = CacheGetFile(fileId);
            if (null != file)
            {
                folderId = file.FolderId;
                fileName = file.Filename;
            }

            return GetFileRepositoryPath(folderId, fileName);
        }

        public string GetFileRepositoryPath(int folderId, string fileName)
        {
            // Joins repository name, folder path and file name with the platform separator.
            // Example: R, A/B and x.jpg give R/A/B/x.jpg with / as the separator; an empty folder
            // path leaves two separators side by side.
            return string.Format("{0}{1}{2}{1}{3}", _repositoryName, Path.DirectorySeparatorChar, GetFolderPath(folderId), fileName);
        }

        public IEnumerable<MediaFields> CacheGetFolderFiles(int folderId)
        {
            // Filters the cached list lazily, so the query runs again each time the result is
            // enumerated.
            return MediaFiles.Where(f => f.FolderId == folderId);
        }

        public MediaFields CacheGetFile(string uniqueMediaId)
        {
            // Exact string match on the unique id; only the first match is returned, and null when
            // the id is not cached.
            return MediaFiles.FirstOrDefault(f => f.UniqueMediaId == uniqueMediaId);
        }

        public static bool IsColourbox(int itemFolderId)
        {
            return itemFolderId == Colourbox_Folder_Id;
        }

        public bool IsColourboxAndInsertSize(int itemFolderId, string downloadSize)
        {
            // True only for a Colourbox file when the requested size equals the configured insert
            // size exactly.
            return IsColourbox(itemFolderId) && downloadSize == _imageInsertSize;
        }


        private bool SetImageFilesCount()
        {
            // Reset before summing, so the total reflects only the current folder list.
            FileCount = 0;
            foreach (var folder in Folders)
            {
                // Counts files whose FolderId equals this folder's id, without subfolders;
                // FolderHasFiles looks at those. Reading MediaFiles may trigger its first load.
                folder.FilesCount = MediaFiles.Count(m => m.FolderId == folder.Id);
                FileCount += folder.FilesCount;
            }

            return true;
        }

        /// <summary>
        /// True when the folder or any folder below it holds files: the direct count is checked
        /// first, then children found by ParentId are checked recursively.
        /// </summary>
        private bool FolderHasFiles(FolderDetail folder)
        {
            if (folder.FilesCount > 0)
                return true;

            // During RemoveEmptyFolders, Folders still returns the full list because _folders is
            // replaced only after the loop, so every child is found.
            foreach (var childDirectory in Folders.Where(x => x.ParentId == folder.Id))
            {
                if (FolderHasFiles(childDirectory))
                    return true;
            }

            return false;
        }

        private void AddColourboxFolder()
        {
            // Reading ColourboxFiles may run its paged search; with no such files, neither the
            // folder nor any files are added.
            if (ColourboxFiles.Count <= 0)
                return;

            if (null == _folders)
                _folders = new Folders();

            _folders.Add(new FolderDetail()
            {
                Id = Colourbox_Folder_Id,
                Name = Colourbox_Folder_Name
            });

            // Adds the Colourbox files to the cached repository list so that SetImageFilesCount,
            // CacheGetFile and CacheGetFolderFiles see them.
            MediaFiles.AddRange(ColourboxFiles);
        }

        private void RemoveEmptyFolders()
        {
            // Keeps only folders whose subtree has files and swaps the new list in at the end;
            // parents of non-empty folders stay, so GetFolderPath can still reach the top.
            var folders = new Folders();
            foreach (var folder in Folders)
            {
                if (FolderHasFiles(folder))
                {
                    folders.Add(folder);
                }
            }

            _folders = folders;
        }

        public FolderDetail GetFolderDetails(int folderId)
        {
            // Asks the API on every call, unlike GetFolderDetail, which reads the cache; null when
            // the request fails.
            return TryGetAsync<FolderDetail>("folder/" + folderId);
        }

        private IEnumerable<string> GetQTerms(IEnumerable<string> terms)
        {
            // Drops repeated terms while keeping the order in which they first appear; matching is
            // exact and case-sensitive.
            var list = new List<string>();

            foreach (var term in terms)
            {
                if (list.Contains(term)) continue;
                list.Add(term);
            }

            return list;
        }

        private string GetQTermsUnique(Dictionary<string, int> terms)
        {
            // Dictionary keys are already unique, so this first pass only copies them; the integer
            // values are ignored.
            var qterms = GetQTerms(terms.Select(t => t.Key).ToList());

            var str = string.Join(" ", qterms);
            // Keys may hold several words, so they are split on spaces and deduplicated again.
            // Example: keys "red car" and "car" give "red car car", then red, car, car, then
            // "red+car".
            var splitted = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            return string.Join("+", GetQTerms(splitted));
        }

        public MediaFields GetFileDownloadInfo(string fileId, string thumbnailSize)
        {
            // Single-page lookup by unique id that asks only for the created date and a thumbnail
            // URL of the given size; null when nothing is found.
            return SearchFile(fileId,
                new ReturnFieldsHelper(ReturnField.Created | ReturnField.Thumbnail_url),
                thumbnailSize);
        }

        private MediaFields SearchFile(string uniqueMediaId, string folderId, ReturnFieldsHelper returnFields, string thumbnailSize)
        {
            return SearchFile(
                new Identifier() { UniqueMediaId = uniqueMediaId, FolderId = folderId },
                returnFields, thumbnailSize);
        }

        private MediaFields SearchFile(string uniqueMediaId, ReturnFieldsHelper returnFields, string thumbnailSize)
        {
            return SearchFile(new Identifier() { UniqueMediaId = uniqueMediaId }, returnFields, thumbnailSize);
        }

        private MediaFields SearchFile(string folderId, ReturnFieldsHelper returnFields, string thumbnailSize, string fileName)
        {
            // The file name is sent as the query text and limited to the folder; the parameter
            // order differs from the other overloads, with the file name last.
            return SearchFile(new Identifier() { FolderId = folderId, Filename = fileName }, returnFields, thumbnailSize);
        }

        private MediaFields SearchFile(Identifier id, ReturnFieldsHelper returnFields, string thumbnailSize)
        {
            // Requests one page only; Identifier parts that are not set go into Params as they
            // are.
            var result = Search(new Params()
            {
                Q = id.Filename,
                Media_Type = MediaType.image,
                Return_Values = returnFields,
                Thumbnail_Size = thumbnailSize,
                Unique_Media_Id = id.UniqueMediaId,
                Folder_Ids = id.FolderId
            });

            // Returns the first hit, or null when the request failed or found nothing; any further
            // hits are ignored.
            return (null == result || 0 >= result.Response.Media.Count) ? null : result.Response.Media[0];
        }

        public bool IsValid(MediaFields mf)
        {
            // A media counts as found only when it has a non-blank unique id.
            return null != mf && !string.IsNullOrWhiteSpace(mf.UniqueMediaId);
        }

        public MediaFields GetFileById(Identifier id, string thumbnailSize, ReturnFieldsHelper returnFields)
        {

            // Without explicit fields, only the thumbnail URL is requested.
            if (null == returnFields)
                returnFields = new ReturnFieldsHelper(ReturnField.Thumbnail_url);

            var media = new MediaFields();
            // The unique id is tried first, limited to id.FolderId.
            if (!string.IsNullOrWhiteSpace(id.UniqueMediaId))
                media = SearchFile(id.UniqueMediaId, id.FolderId, returnFields, thumbnailSize);

            if (IsValid(media))
                return media;

            // Falls back to a file-name search in the same folder when the id search was skipped
            // or gave no valid media; null if neither search gives one.
            if (!string.IsNullOrWhiteSpace(id.Filename))
                media = SearchFile(id.FolderId, returnFields, thumbnailSize, id.Filename);

            return IsValid(media) ? media : null;
        }

        public Media SearchFiles(Dictionary<string, int> terms, string thumbnailSize)
        {
            // Gathers every page of repository images that match the terms; the Colourbox-only
            // matches are appended afterwards.
            var result = SearchGetAll(new Params()
            {
                Q = GetQTermsUnique(terms),
                Return_Values = new ReturnFieldsHelper(ReturnField.Keywords |
                    ReturnField.Unique_media_id |
                    ReturnField.Folder_id |
                    ReturnField.Created |
                    ReturnField.Title |
                    ReturnField.Thumbnail_url |
                    ReturnField.Filename),
                Media_Type = MediaType.image,
                Thumbnail_Size = thumbnailSize
            });

            // A second full paged search, with the query string built again from the same terms.
            var imgs = SearchColourboxFiles(terms, thumbnailSize);

            result.Response.Media.AddRange(imgs);

            return result.Response.Media;
        }

        public Media SearchColourboxFiles(Dictionary<string, int> terms, string thumbnailSize)
        {
            // Same query as SearchFiles, limited to Colourbox images and without folder ids;
            // SetColourboxFolder supplies those.
            var result = SearchGetAll(new Params()
            {
                Q = GetQTermsUnique(terms),
                Return_Values = new ReturnFieldsHelper(ReturnField.Keywords |
                    ReturnField.Unique_media_id |
                    ReturnField.Created |
                    ReturnField.Title |
                    ReturnField.Thumbnail_url |
                    ReturnField.Filename),
                Media_Type = MediaType.image,
                Thumbnail_Size = thumbnailSize,
                InColourboxOnly = true
            });

            SetColourboxFolder(result.Response.Media);
            
            return result.Response.Media;
        }

        /// <param name="toFilePath">e.g. img.jpg</param>
        public bool Download(string mediaId, string size, string toFilePath)
        {
            // Each call builds and disposes its own client and blocks until the reply arrives.
            using (var client = InitClientWithToken())
            {
                var response = client.GetAsync("media/" + mediaId + "/download/" + size);
                response.Wait();

                // Throws HttpRequestException on a non-success status; unlike TryGetAsync, a 401
                // does not lead to a new login here, so the method either returns true or throws.
                response.Result.EnsureSuccessStatusCode();

                // File.Create replaces any existing file at toFilePath.
                using (Stream contentStream = response.Result.Content.ReadAsStreamAsync().Result)
                using (FileStream result = File.Create(toFilePath))
                {
                    contentStream.CopyTo(result);
                }
            }

            return true;
        }

        public bool Download(string mediaId, string toFilePath)
        {
            using (var client = InitClientWithToken())
            {
                // Same as the sized overload, but with no size segment in the path.
                var response = client.GetAsync("media/" + mediaId + "/download");
                response.Wait();

                response.Result.EnsureSuccessStatusCode();

                using (Stream contentStream = response.Result.Content.ReadAsStreamAsync().Result)
                using (FileStream result = File.Create(toFilePath))
                {
                    contentStream.CopyTo(result);
                }
            }

            return true;
        }

        private T TryGetAsync<T>(string callParams) where T : class
        {
            // Never throws: it returns the deserialized body, or null after logging the error or
            // status.
            try
            {
                HttpStatusCode statusCode;
                var result = GetAsync<T>(callParams, out statusCode);
                // A successful reply whose body deserializes to null falls through to the switch
                // with status OK and is only logged.
                if (null != result)
                    return result;

                switch (statusCode)
                {
                    case HttpStatusCode.Unauthorized:
                        // On 401 it logs in again and retries exactly once; whatever that attempt
                        // returns, null included, is passed on without further retries.
                        if (AuthenticateHmac())
                            return GetAsync<T>(callParams, out statusCode);
                        break;
                    default:
                        LoggerX.LogDebugX(logger, string.Format("TryGetAsync:: callParams:{0} unhandled statusCode:{1}", callParams, statusCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Network and parsing errors land here, including those from the retry, and the
                // method then returns null.
                logger.LogExceptionTrace(ex);
            }

            return default(T);
        }

        private T GetAsync<T>(string callParams, out HttpStatusCode statusCode) where T : class
        {
            // Sends a blocking GET, relative to the base URL and carrying the current token, and
            // reports the status through statusCode.
            using (var client = InitClientWithToken())
            {
                statusCode = HttpStatusCode.OK;
                var response = client.GetAsync(callParams);
                response.Wait();

                statusCode = response.Result.StatusCode;
                // Only success replies are parsed; for any other status the body is dropped and
                // null returned, so TryGetAsync decides from statusCode.
                if (response.Result.IsSuccessStatusCode)
                {
                    var readTask = response.Result.Content.ReadAsStringAsync();
                    readTask.Wait();

                    return JsonConvert.DeserializeObject<T>(readTask.Result);
                }
            }

            return default(T);
        }

        /// <summary>
        /// Pages through results by advancing Media_Offset by each page's MediaCount until the
        /// running count reaches Hits. Example: Hits 250 with pages of 100, 100 and 50 requests
        /// offsets 0, 100 and 200. The caller's Params object is modified. A failed or empty page
        /// ends the loop with the pages gathered so far.
        /// </summary>
        private Result SearchGetAll(Params searchParams)
        {
            var result = new Result();
            // A preset offset is kept, so paging starts there. Example: offset 200 with 250 hits
            // collects 50 items, still below 250, so offset 250 is requested, comes back empty and
            // ends the loop.
            if (!searchParams.Media_Offset.HasValue)
                searchParams.Media_Offset = 0;

            do
            {

                var response = Search(searchParams);
                // An empty page ends the loop too, as the offset would not move on.
                if (null == response || null == response.Response || null == response.Response.Media || response.MediaCount == 0)
                    break;

                result.Response.Media.AddRange(response.Response.Media);

                // Hits is the server's total and is overwritten by each page; MediaCount counts
                // only what this loop has gathered.
                result.Response.Hits = response.Response.Hits;
                result.MediaCount += response.MediaCount;

                searchParams.Media_Offset = searchParams.Media_Offset + response.MediaCount;
            }
            while (result.MediaCount < result.Response.Hits);

            return result;
        }

        private Result Search(Params searchParams)
        {
            // The string form of Params serves as the request path and query, relative to the base
            // URL.
            return TryGetAsync<Result>(searchParams.ToString());
        }

        /// <summary>
        /// Marked obsolete with the error flag, so the language rejects any call to it;
        /// AuthenticateHmac performs the login instead.
        /// </summary>
        [Obsolete("Use HMAC instead!", true)]
        private bool Authenticate()
        {
            using (var client = InitClient())
            {
                var body = new { username = _username, password = _pass };
                HttpContent content = new StringContent(JsonConvert.SerializeObject(body));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                var response = client.PostAsync("/authenticate/userpass", content);
                response.Wait();

                if (!response.Result.IsSuccessStatusCode)
                    return false;

                var readTask = response.Result.Content.ReadAsStringAsync();
                var authenticationResponse = JsonConvert.DeserializeObject<Authenticate>(readTask.Result);
                _authToken = authenticationResponse.Token;

                return true;
            }

        }

        private bool AuthenticateHmac()
        {
            LoggerX.LogDebugX(logger, "AuthenticateHmac - begin");

            using (var client = InitClient())
            {
                // Whole seconds since the Unix epoch in UTC, truncated to int.
                var now = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
                var timestamp = (int)now.TotalSeconds;

                // The secret itself is not sent; the body carries an HMAC-SHA1, keyed by the
                // secret, of "key:timestamp" in lowercase hex. Example: key k and timestamp 1000
                // sign "k:1000".
                var body = new
                {
                    username = _username,
                    password = _pass,
                    key = _key,
                    ts = timestamp,
                    hmac = GetHmacHashSha1(_secret, _key + ":" + timestamp.ToString()).ToLower()
                };

                HttpContent content = new StringContent(JsonConvert.SerializeObject(body));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                // The leading slash resolves this path from the host root, so any path in the base
                // URL is skipped, unlike the relative paths of the other requests.
                var response = client.PostAsync("/authenticate/userpasshmac", content);

                try
                {
                    // Wait throws when the request cannot be sent, which is taken as no
                    // connection; a reply with any status counts as connected.
                    response.Wait();
                    IsNoInternetConnection = false;
                }
                catch
                {
                    IsNoInternetConnection = true;

                    LoggerX.LogDebugX(logger, "AuthenticateHmac - seems no internet connection to continue");
                    return false;
                }

                LoggerX.LogDebugX(logger, "AuthenticateHmac - after wait, response.Result.IsSuccessStatusCode=" + response.Result.IsSuccessStatusCode);
                // A rejected login keeps the previous token, which InitClientWithToken goes on
                // sending.
                if (!response.Result.IsSuccessStatusCode)
                    return false;

                var readTask = response.Result.Content.ReadAsStringAsync();
                var authenticationResponse = JsonConvert.DeserializeObject<Authenticate>(readTask.Result);
                _authToken = authenticationResponse.Token;

                return true;
            }
        }

        protected string GetHmacHashSha1(string key, string message)
        {
            // ASCII encoding turns each non-ASCII character into "?", so such input is signed as
            // "?".
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] keyByte = encoding.GetBytes(key);

            // HMAC-SHA1 yields 20 bytes, which ByteToString renders as 40 uppercase hex
            // characters.
            HMACSHA1 hmacsha1 = new HMACSHA1(keyByte);
            byte[] messageBytes = encoding.GetBytes(message);
            byte[] hashmessage = hmacsha1.ComputeHash(messageBytes);

            return ByteToString(hashmessage);
        }

        static string ByteToString(byte[] buff)
        {
            string sbinary = "";

            for (int i = 0; i < buff.Length; i++)
            {
                // X2 writes each byte as two zero-padded uppercase hex digits, for example 10 as
                // "0A".
                sbinary += buff[i].ToString("X2"); // hex format
            }
            return (sbinary);
        }

        private HttpClient InitClient()
        {
            // A new client on each call, using the configured base URL; callers dispose it through
            // using.
            var client = new HttpClient { BaseAddress = new Uri(_url) };
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));
            client.DefaultRequestHeaders.Connection.Add("Keep-Alive");

            return client;
        }

        private HttpClient InitClientWithToken()
        {
            var client = InitClient();
            // Sends "CBX-SIMPLE-TOKEN Token=<token>" with whatever _authToken holds at that
            // moment, an empty string included.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AUTH_SHEME, string.Format(AUTH_TOKEN_FORMAT, _authToken));

            return client;
        }
    }
}
