/*
 * Builds an index of Word documents under the configured client content folder, keyed by
 * lower-cased file name. Get logs the three merge paths, then scans the folder and all its
 * subfolders for .docx files. It hands the results to MapFiles, which groups files that share a
 * name into one item holding several paths.
 */
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;

namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    public class ClientContent
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static ClientContentItems Get()
        {
            var debugText = String.Format("ClientContent:: LOAD:{0}" + 
                "ClientContentPath:{1}{0}" + 
                "ExcelData:{2}{0}" + 
                "Relations{3}{0}",
                Environment.NewLine,
                ConfigValue.Get_MergeExcelClientContentPath(ShopperType.Document),
                ConfigValue.Get_MergeExcelDataDefaultPath(ShopperType.Document),
                ConfigValue.Get_MergeExcelRelationsFullPath(ShopperType.Document));
            
            LoggerX.LogDebugX(logger, debugText);

            ClientContentItems mappedContent = new ClientContentItems();
            // Read again here, after logging. A blank setting returns an empty index, while a
            // folder that does not exist makes Directory.GetFiles throw.
            var contentFolder = ConfigValue.Get_MergeExcelClientContentPath(ShopperType.Document);
            
            if (!String.IsNullOrWhiteSpace(contentFolder))
            {
                List<string> contentFiles = Directory.GetFiles(contentFolder, "*.docx", SearchOption.AllDirectories).ToList();

                mappedContent = MapFiles(contentFiles);
            }           
            return mappedContent;
        }

        private static ClientContentItems MapFiles(List<string> contentFiles)
        {
            ClientContentItems mappedContent = new ClientContentItems();

            foreach (var content in contentFiles)
            {
                var contentFileInfo = new FileInfo(content);
                // Lower-casing lets names that differ only in case share a key; for example,
                // A\Report.docx and B\report.docx end up as one item holding both full paths.
                var key = contentFileInfo.Name.ToLower();
                // Only files that pass IsDocument() are indexed; the rest are skipped without
                // logging.
                if (contentFileInfo.IsDocument())
                {
                    if (mappedContent.ContainsKey(key))
                    {
                        LoggerX.LogDebugX(logger, "ClientContent::MapFiles:: file name duplicate: " + key);
                        mappedContent[key].Paths.Add(contentFileInfo.FullName);
                    }
                    else
                    {
                        LoggerX.LogDebugX(logger, "ClientContent::MapFiles:: add new filename: " + key);
                        // New items leave FileName empty; only Paths is filled.
                        mappedContent.Add(key, new ClientContentItem(contentFileInfo.FullName));
                    }
                }                
            }
            LoggerX.LogDebugX(logger, "ClientContent::MapFiles:: mappedContent.count: " + mappedContent.Count);
            
            return mappedContent;
        }

            public const string FILE_EXTENSION = ".docx";
        }
}
