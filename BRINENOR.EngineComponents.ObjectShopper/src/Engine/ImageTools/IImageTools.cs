using BRINENOR.EngineComponents.ObjectShopper.Delegates;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.ImageTools
{
    /// <summary>The picture commands of the ribbon, done on the selected picture of PowerPoint or Word.</summary>
    public interface IImageTools
    {
        void Fit();

        void Fill();

        void Crop();

        void Insert(ImageEventArgs eventArgs = null);

        void Paste();

        void Compress();

        void RoundCorners(int roundSize = 0);

        void Reset();
    }
}
