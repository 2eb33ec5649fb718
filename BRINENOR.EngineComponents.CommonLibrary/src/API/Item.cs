/*
 * Holds one file record: its identifier, name, thumbnail address, title, keywords, creation text
 * and the number of the folder it belongs to.
 */
namespace BRINENOR.EngineComponents.CommonLibrary.API
{
    public class Item
    {
        public string FileId { get; set; }

        public string FileName { get; set; }

        public string FileThumbnailUrl { get; set; }

        public string FileTitle { get; set; }

        public string FileKeywords { get; set; }

        public string Created { get; set; }

        public int FolderId { get; set; }
    }
}
