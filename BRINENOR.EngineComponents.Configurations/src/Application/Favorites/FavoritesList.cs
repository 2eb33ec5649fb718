/*
 * Keeps one shopper type's favorites in two lists: allFavorites holds every loaded or added entry,
 * and favoritesList is the filtered view that callers read through Favorites. The constructor
 * loads saved entries from the path given by FavoritesXml() and then copies them into the view.
 * Add and the Remove overloads update both lists and raise FavoriteAdded or FavoriteRemoved.
 * Filter rebuilds the view from allFavorites, and Serialize writes allFavorites back as a list
 * typed by the shopper type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models.Data;

namespace BRINENOR.EngineComponents.Configurations.Application.Favorites
{
    public class FavoritesList : IFavoritesList
    {
        /// <summary>
        /// Serialize saves allFavorites, so entries hidden by the current filter are still
        /// persisted.
        /// </summary>
        private List<BaseData> allFavorites, favoritesList;
        private ShopperType shopperType;

        public event FavoriteAddedHandler FavoriteAdded;
        public event FavoriteRemovedHandler FavoriteRemoved;

        public FavoritesList(ShopperType shopperType)
        {
            this.shopperType = shopperType;
            allFavorites = new List<BaseData>();

            // Image lists load from the Specific type's path rather than their own, but still as
            // ImageFavorite items; a missing file leaves both lists empty.
            Deserialize(shopperType == ShopperType.Image ? ShopperType.Specific.FavoritesXml() : shopperType.FavoritesXml());
            favoritesList = new List<BaseData>(allFavorites);
        }

        public IEnumerable<BaseData> Favorites { get { return favoritesList; } }

        public void Add(BaseData data)
        {
            // The item goes into both lists even when the active filter would exclude it, so it
            // shows in Favorites until Filter runs again.
            Add(allFavorites, data);
            Add(favoritesList, data);

            // raise event
            OnFavoriteAdded(new FavoriteEventArgs { Data = data });
        }

        public void Remove(BaseData data)
        {
            // Only the view is searched, so an entry hidden by Filter cannot be removed here; the
            // event carries the caller's object, not the stored one.
            BaseData favoriteToRemove = favoritesList.FirstOrDefault(item => item.Identifier.Equals(data.Identifier)
                                                                             && item.Id == data.Id);
            if (favoriteToRemove != null)
            {
                allFavorites.Remove(favoriteToRemove);
                favoritesList.Remove(favoriteToRemove);

                // raise event
                OnFavoriteRemoved(new FavoriteEventArgs { Data = data });
            }
        }

        public bool IsEmpty()
        {
            return favoritesList.Count == 0;
        }

        public void Filter(Func<BaseData, bool> filterPredicate)
        {
            // Each call starts from allFavorites, so predicates do not stack: filtering by A and
            // then by B leaves only B's matches.
            favoritesList = new List<BaseData>(allFavorites.Where(filterPredicate));
        }

        public bool SyncRequired(string repositoryPath)
        {
            if (allFavorites.Count == 0) return false;
            // Plain substring match on Source: a path of C:\Repo matches a Source of
            // C:\Repo\deck.pptx.
            return allFavorites.Exists(data => data.Source.Contains(repositoryPath));
        }

        public void Serialize(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                switch (shopperType)
                {
                    case ShopperType.Slide:
                        // Cast throws InvalidCastException if any stored entry is not the matching
                        // favorite type; other shopper types write nothing.
                        ObjectXMLSerializer<List<SlideFavorite>>.Save((allFavorites.Cast<SlideFavorite>().ToList()), filePath);
                        break;
                    case ShopperType.Document:
                        ObjectXMLSerializer<List<DocumentFavorite>>.Save((allFavorites.Cast<DocumentFavorite>().ToList()), filePath);
                        break;
                        
                    case ShopperType.Image:
                        ObjectXMLSerializer<List<ImageFavorite>>.Save((allFavorites.Cast<ImageFavorite>().ToList()), filePath);
                        break;
                }
            }
        }

        public bool Deserialize(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;
            if (!System.IO.File.Exists(filePath)) return false;

            // Clearing first makes a reload replace the entries instead of appending; only the
            // constructor copies the result into favoritesList, so a later call leaves the view
            // unchanged until Filter runs.
            allFavorites.Clear();

            switch (shopperType)
            {
                case ShopperType.Slide:
                    allFavorites.AddRange(ObjectXMLSerializer<List<SlideFavorite>>.Load(filePath));
                    break;
                case ShopperType.Document:
                    allFavorites.AddRange(ObjectXMLSerializer<List<DocumentFavorite>>.Load(filePath));
                    break;
                 case ShopperType.Image:
                    allFavorites.AddRange(ObjectXMLSerializer<List<ImageFavorite>>.Load(filePath));
                    break;
            }

            // Returns true only when the file held at least one entry.
            return allFavorites.Count != 0;
        }

        protected void OnFavoriteAdded(FavoriteEventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (FavoriteAdded != null)
            {
                FavoriteAdded(this, e);
            }
        }

        protected void OnFavoriteRemoved(FavoriteEventArgs e)
        {
            if (FavoriteRemoved != null)
            {
                FavoriteRemoved(this, e);
            }
        }

        public virtual void Remove(string identifier)
        {
            // The first match by Identifier alone is taken; with no match, FirstOrDefault gives
            // null, Remove returns false, and no event is raised.
            BaseData favoriteToRemove = favoritesList.FirstOrDefault(item => item.Identifier.Equals(identifier));
            if (favoritesList.Remove(favoriteToRemove))
            {
                allFavorites.Remove(favoriteToRemove);

                // raise event
                OnFavoriteRemoved(new FavoriteEventArgs { Data = favoriteToRemove });
            }
        }

        public virtual void Remove(string identifier, int id)
        {
            BaseData favoriteToRemove = favoritesList.FirstOrDefault(item => (item.Identifier.Equals(identifier) && (item.Id == id)));
            if (favoritesList.Remove(favoriteToRemove))
            {
                allFavorites.Remove(favoriteToRemove);

                // raise event
                OnFavoriteRemoved(new FavoriteEventArgs { Data = favoriteToRemove });
            }
        }

        /// <summary>
        /// Replace-or-append keeps at most one entry per Identifier and Id pair, and an updated
        /// entry moves to the end of the list.
        /// </summary>
        private void Add(List<BaseData> list, BaseData data)
        {
            BaseData favoriteToRemove = list.FirstOrDefault(item => item.Identifier.Equals(data.Identifier)
                                                                    && item.Id == data.Id);
            if (favoriteToRemove != null)
            {
                list.Remove(favoriteToRemove);
            }

            list.Add(data);
        }
    }
}
