/*
 * Keeps an in-memory list of search index entries, each tying a field to a file, a search part and
 * an id, loaded from and saved back to the XML file chosen by the shopper type. Entries are added
 * through AddIndex and looked up through GetIndex or GetIndexingRank, which both filter the output
 * of GetIndexing. Changes stay in memory until Save writes the whole list back.
 */
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.SearchEngine.Enums;
using BRINENOR.EngineComponents.SearchEngine.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRINENOR.EngineComponents.SearchEngine.Business
{
    using BRINENOR.EngineComponents.CommonLibrary.Logging;
    using NLog;

    internal class IndexSearcher
    {
        public IndexSearcher(Configurations.Enums.ShopperType shopperType, Index index = Index.Tokenized)
        {
            this.shopperType = shopperType;
            Index = index;
            // A missing file gives an empty list; exceptions from loading are not caught, so they
            // leave the constructor.
            indexedItems = Deserialize(shopperType.SearchIndexingXml());
        }
        
        private Configurations.Enums.ShopperType shopperType;
        private List<SearchIndex> indexedItems = new List<SearchIndex>();

        public Index Index { get; set; }
        
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Matches substrings in both directions. For example, "shoe" selects the entries "shoes"
        /// and "sh". Returns null for blank input or when an error is logged.
        /// </summary>
        public List<SearchIndex> GetIndexing(string field)
        {
            if (!string.IsNullOrEmpty(field) && !string.IsNullOrWhiteSpace(field))
            {
                try
                {
                    if (indexedItems != null)
                    {
                        return indexedItems.Where(index => index.Field.Contains(field) || field.Contains(index.Field)).ToList();
                    }
                }
                catch (Exception e)
                {
                    logger.LogExceptionTrace(e);
                }
            }
            return null;
        }

        /// <summary>
        /// Tries terms in dictionary order. The first term that has a current entry gets the term's
        /// value written into that entry's Rank, and the entry is returned.
        /// </summary>
        public SearchIndex GetIndexingRank(Dictionary<string, int> terms, FileInfo fileInfo, SearchIn searchPart, int id = 0)
        {
            SearchIndex searchIndex;
            foreach (KeyValuePair<string, int> term in terms)
            {
                searchIndex = GetIndex(term.Key, fileInfo, searchPart, id);
                if (searchIndex != null)
                {
                    searchIndex.Rank = term.Value;
                    return searchIndex;
                }
            }
            return null;
        }

        public SearchIndex GetIndex(string field, FileInfo fileInfo, SearchIn searchPart, int id = 0)
        {
            return GetIndex(field, fileInfo.FullName, searchPart, fileInfo.LastWriteTime, id);
        }

        /// <summary>
        /// A hit needs an exact field, file and id, and search part bits that all lie inside
        /// searchPart. For example, a requested A|B accepts an entry of B. The entry must also be
        /// newer than lastModified, so a file edited after indexing counts as a miss. If
        /// GetIndexing returns null, FirstOrDefault throws, and the catch turns that into a null
        /// result.
        /// </summary>
        public SearchIndex GetIndex(string field, string fileName, SearchIn searchPart, DateTime lastModified, int id = 0)
        {
            if (!string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(fileName))
            {
                try
                {
                    return GetIndexing(field).FirstOrDefault(index =>
                        index.Field.Equals(field)
                        && index.FileName.Equals(fileName)
                        && (searchPart & index.SearchPart) == index.SearchPart
                        && index.LastIndexed.CompareTo(lastModified) > 0
                        && index.Id == id);
                }
                catch (Exception e)
                {
                    logger.LogExceptionTrace(e);
                }
            }
            return null;
        }

        public void AddIndex(SearchIndex searchIndex)
        {
            if (IsValid(searchIndex))
            {
                if (Index != Index.None)
                {
                    // In Single mode, multi-word fields are never stored.
                    if (Index == Index.Single && searchIndex.Field.Contains(' '))
                    {
                        return;
                    }

                    // The duplicate check compares SearchPart exactly, unlike the subset test in
                    // GetIndex. So A and A|B are kept as separate entries.
                    var index = indexedItems.FirstOrDefault(item =>
                        item.Field.Equals(searchIndex.Field)
                        && item.FileName.Equals(searchIndex.FileName)
                        && item.SearchPart == searchIndex.SearchPart
                        && item.Id == searchIndex.Id);

                    if (index == null)
                    {
                        indexedItems.Add(searchIndex);
                    }
                    else if (index.LastIndexed.CompareTo(searchIndex.LastIndexed) < 0)
                    {
                        index.LastIndexed = searchIndex.LastIndexed;
                    }
                }
            }
        }

        public void AddIndex(string field, string fileName, SearchIn searchPart, int id = 0)
        {
            SearchIndex searchIndex = new SearchIndex(field, fileName, searchPart, 0, id );
            AddIndex(searchIndex);
        }

        public void Save()
        {
            // Sorting by Field gives a stable file order. The file is overwritten in full.
            Serialize(indexedItems.OrderBy(index => index.Field).ToList(), shopperType.SearchIndexingXml());
        }

        /// <summary>
        /// Acts only on the in-memory list; the file changes only after Save.
        /// </summary>
        public void TestClear()
        {
            indexedItems.Clear();
        }

        public int TestCount()
        {
            return indexedItems.Count;
        }

        private bool IsValid(SearchIndex searchIndex)
        {
            bool isValid = false;
            if (searchIndex != null)
            {
                isValid = !string.IsNullOrEmpty(searchIndex.Field);
                isValid = isValid ? !string.IsNullOrEmpty(searchIndex.FileName) : false;
            }
            return isValid;
        }

        private void Serialize(List<SearchIndex> indexedItems, string serializePath)
        {
            try
            {
                ObjectXMLSerializer<List<SearchIndex>>.Save(indexedItems, serializePath);
            }
            catch (Exception e)
            {
                // Save failures are logged and not rethrown.
                logger.LogExceptionTrace(e, "Serializing failed for:" + serializePath);
            }
        }

        private List<SearchIndex> Deserialize(string serializedFile)
        {
            if (File.Exists(serializedFile))
            {
                return ObjectXMLSerializer<List<SearchIndex>>.Load(serializedFile);
            }
            return new List<SearchIndex>();
        }
    }
}
