/*
 * A plain property bag that a worker fills for each published item. It carries the data object,
 * the shopper type that produced it, whether it is a favorite, the preview file path, and the
 * PreviewState telling the receiver how to present that preview. Each property reads and writes
 * its backing field with no checks.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.Enumerations;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers
{
    #region Progress Class
    internal class WorkerProgressArgs
    {
        #region Members

        #region Private
        private ShopperType shopperType;
        private BaseData data;
        private bool isFavorite;
        private PreviewState previewState;
        private string previewFile;
        #endregion

        #region Public
        public ShopperType ShopperType
        {
            get { return shopperType; }
            set { shopperType = value; }
        }

        public BaseData Data
        {
            get { return data; }
            set { data = value; }
        }


        public bool IsFavorite
        {
            get { return isFavorite; }
            set { isFavorite = value; }
        }

        public PreviewState PreviewState
        {
            get { return previewState; }
            set { previewState = value; }
        }

        public string PreviewFile
        {
            get { return previewFile; }
            set { previewFile = value; }
        }
        #endregion

        #endregion
    }
    #endregion
}
