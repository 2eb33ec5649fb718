/*
 * Holds one cache entry, whose name, paths, identifier and repository are stored as XML
 * attributes, plus a content XML reference and a list of cache items. IsProcessed is marked
 * XmlIgnore, so it is runtime state that is never written or read back. Copy builds a separate
 * Cache whose item list is new, and AttrEquals compares only the identifying attributes.
 */
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class Cache
	{
		private string _path;

		private string _name;

		private string _identifier;

		private Repository _repository;

		private string _cachePath;

		private bool _isProcessed;

		private ContentXml _xmlFile;

		/// <summary>
		/// Created by the constructor and exposed without a setter, so callers and deserialization
		/// add items to this same list instead of replacing it.
		/// </summary>
		private List<CacheItem> cacheItems = null;

		[XmlAttribute]
		public string Path
		{
			get
			{
				return this._path;
			}
			set
			{
				this._path = value;
			}
		}

		[XmlAttribute]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		[XmlAttribute]
		public string Identifier
		{
			get
			{
				return this._identifier;
			}
			set
			{
				this._identifier = value;
			}
		}

		[XmlAttribute]
		public Repository Repository
		{
			get
			{
				return this._repository;
			}
			set
			{
				this._repository = value;
			}
		}

		[XmlAttribute]
		public string CachePath
		{
			get
			{
				return this._cachePath;
			}
			set
			{
				this._cachePath = value;
			}
		}

		[XmlIgnore]
		public bool IsProcessed
		{
			get
			{
				return this._isProcessed;
			}
			set
			{
				this._isProcessed = value;
			}
		}

		public ContentXml XmlFile
		{
			get
			{
				return this._xmlFile;
			}
			set
			{
				this._xmlFile = value;
			}
		}

		public List<CacheItem> CacheItems
		{
			get
			{
				return this.cacheItems;
			}
		}

		public Cache()
		{
			this.cacheItems = new List<CacheItem>();
		}

		/// <summary>
		/// Builds a new ContentXml from the source's FilePath and Name instead of sharing it. The
		/// CacheItem objects themselves are shared: AddRange copies references into the new list,
		/// so adding or removing items in one copy leaves the other alone, but editing an item
		/// shows in both.
		/// </summary>
		public Cache Copy()
		{
			Cache cache = new Cache()
			{
				CachePath = this.CachePath,
				Identifier = this.Identifier,
				IsProcessed = this.IsProcessed,
				Name = this.Name,
				Path = this.Path,
				Repository = this.Repository,
				XmlFile = new ContentXml()
				{
					FilePath = this.XmlFile.FilePath,
					Name = this.XmlFile.Name
				}
			};
			if (this.CacheItems == null)
			{
				return cache;
			}
			cache.CacheItems.AddRange(this.CacheItems);
			return cache;
		}

		/// <summary>
		/// Compares CachePath, Identifier, Name, Path and Repository only, so two caches with
		/// different items, XmlFile or IsProcessed still count as equal. A null argument yields
		/// false.
		/// </summary>
		public bool AttrEquals(Cache cache)
		{
			if (cache == null)
			{
				return false;
			}
			return (this.CachePath.Equals(cache.CachePath) && this.Identifier.Equals(cache.Identifier) && this.Name.Equals(cache.Name) && this.Path.Equals(cache.Path) && this.Repository.Equals(cache.Repository) ? true : false);
		}
	}
}
