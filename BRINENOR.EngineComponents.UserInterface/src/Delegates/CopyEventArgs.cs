using System;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// Event args for copying all slides of a presentation into the active one.
    /// </summary>
    public class CopyEventArgs : EventArgs
    {
        public CopyEventArgs(string filePath, bool keepSourceFormatting, InsertType insertType)
        {
            FilePath = filePath;
            KeepSourceFormatting = keepSourceFormatting;
            InsertType = insertType;
        }

        public string FilePath { get; private set; }

        public bool KeepSourceFormatting { get; private set; }

        public InsertType InsertType { get; private set; }
    }
}
