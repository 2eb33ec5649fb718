/*
 * Groups a media id, file name and folder id, all as strings.
 */
namespace BRINENOR.EngineComponents.Skyfish.Model.Search
{
    public class Identifier
    {
        public string UniqueMediaId { get; set; }
        public string Filename { get; set; }
        public string FolderId { get; set; }
    }
}
