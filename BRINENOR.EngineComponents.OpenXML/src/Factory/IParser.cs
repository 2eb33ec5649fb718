/*
 * Contract for a parser tied to one source: it builds a list of TData items, returns one item by
 * integer key, and writes its data to or reads it back from a file path.
 */
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.OpenXML.Factory
{
    public interface IParser<TData> where TData : BaseData
    {
        string Source { get; }

        string SourceId { get; }

        bool IsAdminMetaSource { get; }

        ResolutionData ResolutionData { get; }

        List<TData> MetaData { get; }

        TData Get(int key);

        void Serialize(string filePath);

        bool Deserialize(string filePath);

        void Parse();
    }
}
