using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.OpenXML.PowerPoint;
using BRINENOR.EngineComponents.OpenXML.Word;
using System.IO;

namespace BRINENOR.EngineComponents.OpenXML.Factory
{
    /// <summary>
    /// Fábrica de parsers de documentos.
    /// </summary>
    public static class ParserFactory
    {
        /// <summary>
        /// Crea la instancia del objeto que busca y analiza los contenidos de un documento.
        /// </summary>
        /// <param name="source">Ruta del documento o repositorio.</param>
        /// <param name="sourceId">Identificador del documento en Subastas.</param>
        /// <returns>Instancia del parser del documento o repositorio.</returns>
        public static IParser<BaseData> CreateInstance(string source, string sourceId)
        {
            if (source.IsPresentation())
            {
                return new PresentationParser(source, sourceId);
            }
            else if ((File.GetAttributes(source) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return new DocRepositoryParser(source);
            }
            // Reached for an existing path that is neither a presentation nor a folder, so callers
            // must handle null. A missing path throws from File.GetAttributes instead of returning
            // null.
            return null;
        }
    }
}
