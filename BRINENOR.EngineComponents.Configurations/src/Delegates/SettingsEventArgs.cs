using System;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.Configurations.Delegates
{
    /// <summary>The insert settings the preferences dialog hands to the open panes.</summary>
    public class SettingsEventArgs : EventArgs
    {
        public SettingsEventArgs(bool keepSourceFormatting, InsertType insertType)
        {
            KeepSourceFormatting = keepSourceFormatting;
            InsertType = insertType;
        }

        public bool KeepSourceFormatting { get; private set; }

        public InsertType InsertType { get; private set; }
    }
}
