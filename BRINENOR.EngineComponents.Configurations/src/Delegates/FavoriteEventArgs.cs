using System;
using BRINENOR.EngineComponents.Configurations.Models.Data;

namespace BRINENOR.EngineComponents.Configurations.Delegates
{
    /// <summary>A favourite that was added or removed, or toggled on an item.</summary>
    public class FavoriteEventArgs : EventArgs
    {
        public BaseData Data { get; set; }

        public bool IsFavorite { get; set; }
    }
}
