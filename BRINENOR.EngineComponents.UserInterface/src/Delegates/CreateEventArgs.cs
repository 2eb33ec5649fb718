using System;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// Event args for opening a copy of a presentation from the repository.
    /// </summary>
    public class CreateEventArgs : EventArgs
    {
        public CreateEventArgs(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }
    }
}
