/*
 * Declares one pane's favourites: the items can be read, added, removed and narrowed with a
 * predicate. It also declares events for additions and removals, an emptiness check, a check of
 * whether a repository path needs syncing, and saving to a file path.
 */
using System;
using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Models.Data;

namespace BRINENOR.EngineComponents.Configurations.Application.Favorites
{
    /// <summary>The favourites of one pane (FavoritesList).</summary>
    public interface IFavoritesList
    {
        event FavoriteAddedHandler FavoriteAdded;

        event FavoriteRemovedHandler FavoriteRemoved;

        IEnumerable<BaseData> Favorites { get; }

        void Add(BaseData data);

        void Remove(BaseData data);

        bool IsEmpty();

        void Filter(Func<BaseData, bool> filterPredicate);

        bool SyncRequired(string repositoryPath);

        void Serialize(string filePath);
    }
}
