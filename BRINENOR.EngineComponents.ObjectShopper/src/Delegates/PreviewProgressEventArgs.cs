using System.ComponentModel;

namespace BRINENOR.EngineComponents.ObjectShopper.Delegates
{
    /// <summary>
    /// Notifies client of preview progress and provides the client the location of the preview file being generated.
    /// </summary>
    public class PreviewProgressEventArgs : ProgressChangedEventArgs
    {
        private string previewFile;

        /// <summary>
        /// Initializes a new instance of PreviewProgressEventArgs
        /// </summary>
        /// <param name="previewFile"></param>
        /// <param name="userState"></param>
        public PreviewProgressEventArgs(string previewFile, object userState) : base(0, userState)
        {
            this.PreviewFile = previewFile;
        }

        /// <summary>
        /// Gets the file path of the generated preview file.
        /// </summary>
        public string PreviewFile
        {
            get
            {
                return this.previewFile;
            }
            private set
            {
                this.previewFile = value;
            }
        }
    }
}
