using BRINENOR.EngineComponents.ExtensibleMetadata.Enums;
using BRINENOR.EngineComponents.ExtensibleMetadata.Models;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace BRINENOR.EngineComponents.ExtensibleMetadata.Core
{
    /// <summary>
    /// Loads a file's metadata once, at construction. The CoreData it builds is kept for the life
    /// of this object.
    /// </summary>
    public class ExtendedMetadata
    {
        /// <summary>
        ///  Holds the core metadata for the currently loaded file.
        /// i.e. DublinCore.
        /// </summary>
        private CoreData _coreData;

        /// <summary>
        /// Load the extended metadata from a specified file
        /// </summary>
        /// <param name="filePath">The path of the file to read</param>
        /// <param name="fileMode">The mode to open the file in</param>
        public ExtendedMetadata(string filePath, FileMode fileMode)
        {
            // CoreData is built inside the using block, before the Xmp object is disposed at the
            // end of it.
            using (Xmp xmp = Xmp.FromFile(filePath, fileMode))
            {
                this.CoreData = new CoreData(xmp);
            }
        }

        #region Public Properties

        /// <summary>
        /// The core data for the currently loaded file.
        /// </summary>
        public CoreData CoreData
        {
            get
            {
                return this._coreData;
            }
            private set
            {
                this._coreData = value;
            }
        }

        #endregion
    }
}
