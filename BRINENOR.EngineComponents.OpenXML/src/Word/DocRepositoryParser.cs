/*
 * Builds and caches a list of document metadata for one folder. Parse runs a DocumentParser on
 * each qualifying file in the Source directory and collects its DocumentData. Serialize writes
 * that list to an XML file, and Deserialize reloads it unless the file is missing or
 * Source.IsNewerThan reports true. The same list backs MetaData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.OpenXML.Factory;

namespace BRINENOR.EngineComponents.OpenXML.Word
{
    internal class DocRepositoryParser : IParser<BaseData>
    {
        #region Constructors

        /// <summary>
        /// Парсер репозитория файлов MS Word
        /// </summary>
        /// <param name="source"></param>
        public DocRepositoryParser(string source)
        {
            this.Source = source;
            // Starts empty; Parse appends to this list and Deserialize replaces its contents.
            this.documentList = new List<BaseData>();
            this.ResolutionData = null;
        }

        #endregion

        #region Private Fields

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private List<BaseData> documentList;

        #endregion        

        #region Properties

        public string Source { get; private set; }

        public string SourceId { get; private set; }

        public bool IsAdminMetaSource { get; private set; }

        public ResolutionData ResolutionData { get; private set; }

        public List<BaseData> MetaData
        {
            get
            {
                // Returns the live list rather than a copy, so changes made by callers show up in
                // a later Serialize.
                return this.documentList;
            }
        }

        #endregion

        #region Public Methods

        public BaseData Get(int key)
        {
            // Items cannot be looked up by key in this parser.
            throw new NotSupportedException();
        }

        public void Serialize(string filePath)
        {
            // Nothing is written for an empty path or an empty list, so an empty result never
            // overwrites a cache file. The cast needs every item to be a DocumentData, which holds
            // for the items that Parse adds.
            if (!string.IsNullOrEmpty(filePath) && this.documentList.Count > 0)
            {
                // Сериализация в файл Xml
                var xmlMetaData = this.documentList.Cast<DocumentData>().ToList();
                ObjectXMLSerializer<List<DocumentData>>.Save(xmlMetaData, filePath);
            }
        }

        public bool Deserialize(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // Если файл не найден или истек срок условного кеширования метаданных
            if (!File.Exists(filePath) || this.Source.IsNewerThan(filePath))
            {
                return false;
            }

            // Очистить список
            this.documentList.Clear();

            // Загрузить из файла            
            this.documentList.AddRange(ObjectXMLSerializer<List<DocumentData>>.Load(filePath));

            // An empty saved list counts as a miss, so the result is false even though the file
            // loaded.
            return this.documentList.Count == 0 ? false : true;
        }

        /// <summary>
        /// Выполнить разбор документов
        /// </summary>
        public void Parse()
        {
            // The list is not cleared here, so a second call to Parse appends every file again.
            DirectoryInfo directoryInfo;

            try
            {
                // A failure in the constructor, such as an invalid path, is logged and ends the
                // parse with the list unchanged.
                directoryInfo = new DirectoryInfo(this.Source);
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);

                return;
            }

            // Перебор всех поддерживаемых документов
            foreach (var file in directoryInfo.GetFiles()
                .Where(item => item.Filter(ShopperType.Document))
                .Where(document => document.Length != 0))
            {
                // Создать парсер документа
                var parser = new DocumentParser(file.FullName, file.FullName.GetIdentifier());
                // Only the top level of the folder is listed, and a file is kept only if Filter
                // accepts it as a document and its length is not zero. DocumentParser logs its own
                // errors, so a file that fails to open still adds an entry with Source, Identifier
                // and Title set.
                parser.Parse();

                // Добавить в список
                this.documentList.Add(parser.DocumentData);
            }
        }

        #endregion
    }
}
