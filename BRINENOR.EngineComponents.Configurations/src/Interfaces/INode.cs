using System;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.Configurations.Interfaces
{
    /// <summary>A node of a repository tree: a folder with children, or a file without.</summary>
    public interface INode<T> where T : class
    {
        string Identifier { get; set; }

        int FolderId { get; set; }

        string Label { get; set; }

        string FullPath { get; set; }

        int FilesCount { get; set; }

        DateTime LastModifiedDate { get; set; }

        List<T> Children { get; set; }
    }
}
