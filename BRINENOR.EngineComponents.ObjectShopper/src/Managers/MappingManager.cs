using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
    /// <summary>
    /// The cache map: one Cache per repository, kept in a folder named by the repository path's
    /// identifier below the predefined or custom cache folder, with one CacheItem per previewed
    /// file. The map is saved to and loaded from the shopper type's mapping XML.
    /// </summary>
    public static class MappingManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>The mapped cache of the repository, or null when it has none yet.</summary>
        public static Cache Has(this List<Cache> caches, RepositoryItem repository)
        {
            if (caches == null || repository == null) return null;

            var identifier = repository.Path.GetIdentifier();
            return caches.FirstOrDefault(cache => cache.Identifier == identifier);
        }

        /// <summary>A new cache for the repository, with its cache folder created.</summary>
        public static Cache MapCache(RepositoryItem repository)
        {
            var identifier = repository.Path.GetIdentifier();
            var root = repository.IsCustom ? repository.ShopperType.Custom() : repository.ShopperType.Predefined();
            var cache = new Cache
            {
                Path = repository.Path,
                Name = repository.Name,
                Identifier = identifier,
                Repository = repository.Repository,
                CachePath = root + "\\" + identifier
            };
            Directory.CreateDirectory(cache.CachePath);
            return cache;
        }

        /// <summary>The cache item of a source file (and slide, given as additionalMapName), or null.</summary>
        public static CacheItem GetCacheItem(Cache cache, string sourceFile, string fileFormat, string additionalMapName)
        {
            var mapPath = MapPath(cache, sourceFile, fileFormat, additionalMapName);
            lock (cache.CacheItems)
            {
                return cache.CacheItems.FirstOrDefault(item => item.MapPath == mapPath);
            }
        }

        /// <summary>
        /// The cache item of a source file, added to the cache when it is new. Its MapPath is where
        /// the preview image is (or is to be) kept: the file's identifier, "_" and the slide for
        /// slides, and the image format.
        /// </summary>
        public static CacheItem AddCacheItem(Cache cache, string sourceFile, string fileFormat, string additionalMapName = null)
        {
            lock (cache.CacheItems)
            {
                var cacheItem = GetCacheItem(cache, sourceFile, fileFormat, additionalMapName);
                if (cacheItem == null)
                {
                    cacheItem = new CacheItem
                    {
                        SourceFile = sourceFile,
                        Parent = cache.Identifier,
                        Identifier = sourceFile.GetIdentifier(),
                        MapPath = MapPath(cache, sourceFile, fileFormat, additionalMapName)
                    };
                    cache.CacheItems.Add(cacheItem);
                }
                return cacheItem;
            }
        }

        public static void Serialize(List<Cache> caches, ShopperType shopperType)
        {
            var mappingXml = shopperType.MappingXml();
            try
            {
                ObjectXMLSerializer<List<Cache>>.Save(caches, mappingXml);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex, string.Format("Serializing {0} --", mappingXml));
            }
        }

        /// <summary>The caches saved in the mapping XML, or null when there is none or it can't be read.</summary>
        public static List<Cache> Deserialize(string mappingXml)
        {
            if (!File.Exists(mappingXml)) return null;
            try
            {
                return ObjectXMLSerializer<List<Cache>>.Load(mappingXml);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex, string.Format("Deserializing {0} --", mappingXml));
                return null;
            }
        }

        private static string MapPath(Cache cache, string sourceFile, string fileFormat, string additionalMapName)
        {
            var name = sourceFile.GetIdentifier() + (string.IsNullOrEmpty(additionalMapName) ? string.Empty : "_" + additionalMapName);
            // The image is saved by GDI+, which takes the path as it is: its separators are the system's.
            return (cache.CachePath + "\\" + name + "." + fileFormat).Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
