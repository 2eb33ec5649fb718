using SE.Halligang.CsXmpToolkit.Schemas;

namespace BRINENOR.EngineComponents.ExtensibleMetadata.Models
{
    /// <summary>
    /// Provides access to the core data structures.
    /// </summary>
    public class CoreData
    {
        /// <summary>
        /// Holds all the DublinCore infromation.
        /// </summary>
        private DublinCore dublicCore;

        /// <summary>
        /// Create and initalize the underlying data structures from the supplied xmp object.
        /// </summary>
        /// <param name="xmp">The xmp object the data structures are being built upon.</param>
        internal CoreData(Xmp xmp)
        {
            // The DublinCore object is created once here. Every later Subject read goes through
            // it.
            dublicCore = new DublinCore(xmp);
        }

        /// <summary>
        /// Gets the subjects contained in this image. 
        /// </summary>
        public XmpList<string> Subject
        {
            // Each read returns a new wrapper around whatever dublicCore.Subject gives, so the
            // list is never cached here.
            get { return new XmpList<string>(this.dublicCore.Subject); }
        }
    }
}
