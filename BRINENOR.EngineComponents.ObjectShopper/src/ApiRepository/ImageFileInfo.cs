/*
 * Describes one image to fetch or show: either a remote item from search results or a file on
 * disk, with its title, keywords, folder and creation time. The private constructor sets every
 * string to empty and FolderId to zero, and both public constructors chain back to it. The two
 * GetFrom factories also start from that constructor, so fields a factory does not assign stay
 * empty rather than null. Created can only be written from outside and is read back through
 * CreatedDate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Skyfish.Model.Search.Response;

namespace BRINENOR.EngineComponents.ObjectShopper.ApiRepository
{
    public class ImageFileInfo
    {        
        public string DownloadSourceUri { get; set; }
        public string LocalSourcePath { get; set; }
        
        public string Identifier { get; set; }
        public string DownloadSize { get; set; }
        public string Title { get; set; }
        public string Filename { get; set; }

        public int FolderId { get; set; }
        
        public string Keywords { get; set; }
        public string Created { private get; set; }
        
        public DateTime CreatedDate
        {
            // The date is converted again on every read and not cached; items built from local
            // files never set Created, so it is still null when read here.
            get { return Conversion.ConvertDate(Created); }
        }
        
        /// <summary>
        /// Private, but still used by the object initializers in both GetFrom overloads.
        /// </summary>
        private ImageFileInfo()
        {
            DownloadSourceUri = string.Empty;
            LocalSourcePath = string.Empty;

            Identifier = string.Empty;
            DownloadSize = string.Empty;
            Title = string.Empty;
            Filename = string.Empty;

            FolderId = 0;
            
            Keywords = string.Empty;
        }
        
        public ImageFileInfo(string identifier, string downloadSourceUri, string downloadsize, string created) : this()
        {
            Identifier = identifier;
            DownloadSourceUri = downloadSourceUri;
            DownloadSize = downloadsize;
            Created = created;
        }

        /// <summary>
        /// Chains to the four-argument constructor, which chains to the private one, so FolderId is
        /// the only extra field set here.
        /// </summary>
        public ImageFileInfo(string identifier, string downloadSourceUri, string downloadsize, string created, int folderId) : this(identifier, downloadSourceUri, downloadsize, created)
        {
            FolderId = folderId;
        }
        
        /// <summary>
        /// Every result gets the same requested size, and ThumbnailUrl becomes the download source.
        /// Keywords are joined with the tag parser's delimiter. ToList runs the projection at once,
        /// so the source is enumerated only during this call.
        /// </summary>
        public static IEnumerable<ImageFileInfo> GetFrom(IEnumerable<MediaFields> source, string imageSize)
        {
            return source.Select(m => new ImageFileInfo
            {
                DownloadSourceUri = m.ThumbnailUrl,
                Identifier = m.UniqueMediaId,
                DownloadSize = imageSize,
                Title = m.Title,
                Filename = m.Filename,
                Keywords = string.Join(BRINENOR.EngineComponents.Common.Tags.TagParser.MetatagDelimiter, m.Keywords),
                Created = m.Created,
                FolderId = m.FolderId
            }).ToList();
        }

        /// <summary>
        /// The full path serves as both download source and local path, and the title is the file
        /// name without its extension; DownloadSize, Filename and Keywords stay empty and FolderId
        /// stays zero.
        /// </summary>
        public static IEnumerable<ImageFileInfo> GetFrom(IEnumerable<FileInfo> source)
        {
            return source.Select(m => new ImageFileInfo
            {
                DownloadSourceUri = m.FullName,
                LocalSourcePath = m.FullName,
                Identifier = m.FullName.GetIdentifier(),
                Title = Path.GetFileNameWithoutExtension(m.FullName)
            }).ToList();
        }
    }
}
