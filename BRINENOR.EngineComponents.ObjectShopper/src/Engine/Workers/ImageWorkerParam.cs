namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers
{
    /// <summary>The image-library folder an ImageWorker lists: the API wrapper, the folder and the thumbnail size.</summary>
    internal class ImageWorkerParam
    {
        public object Wrapper { get; set; }

        public int FolderId { get; set; }

        public string ImageSize { get; set; }
    }
}
