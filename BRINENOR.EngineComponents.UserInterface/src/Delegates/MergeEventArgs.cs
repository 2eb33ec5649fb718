using System;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// Event args for merging exported data from a file.
    /// </summary>
    public class MergeEventArgs : EventArgs
    {
        public MergeEventArgs(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }
    }
}
