/*
 * Holds the full paths of every file found under one name. Both constructors leave Paths non-null,
 * and the path constructor chains to the default one before adding its first entry.
 */
using System;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    public class ClientContentItem
    {
        public ClientContentItem()
        {
            FileName = String.Empty;
            Paths = new List<String>();
        }

        public ClientContentItem(string path)
            : this()
        {
            Paths.Add(path);
        }

        public String FileName { get; set; }

        public List<string> Paths { get; set; }
    }
}
