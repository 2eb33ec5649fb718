/*
 * Describes one cache entry by four string attributes and defines equality and hashing over all
 * four. Because the type also implements IEqualityComparer<CacheItem>, an instance can be passed
 * as the comparer to collection operations, and it gives the same results as the overridden Equals
 * and GetHashCode.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class CacheItem : IEqualityComparer<CacheItem>
	{
		private string _sourceFile;

		private string _parent;

		private string _identifier;

		private string _mapPath;

		[XmlAttribute]
		public string SourceFile
		{
			get
			{
				return this._sourceFile;
			}
			set
			{
				this._sourceFile = value;
			}
		}

		[XmlAttribute]
		public string Parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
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
		public string MapPath
		{
			get
			{
				return this._mapPath;
			}
			set
			{
				this._mapPath = value;
			}
		}

		public CacheItem()
		{
		}

		public override bool Equals(object obj)
		{
			return this.Equals(this, obj as CacheItem);
		}

		/// <summary>
		/// Uses the static string.Equals on each field, which is ordinal and treats two nulls as
		/// equal. A null item on either side gives false, even when both are null.
		/// </summary>
		public bool Equals(CacheItem x, CacheItem y)
		{
			if (x == null || y == null)
			{
				return false;
			}
			return string.Equals(x.Identifier, y.Identifier) && string.Equals(x.MapPath, y.MapPath) && string.Equals(x.Parent, y.Parent) && string.Equals(x.SourceFile, y.SourceFile);
		}

		/// <summary>
		/// XORs the four field hashes, with null fields counting as 0. Equal items therefore hash
		/// alike. Values swapped between fields, such as Identifier "a" with MapPath "b" against
		/// Identifier "b" with MapPath "a", also collide, and Equals then tells them apart.
		/// </summary>
		public int GetHashCode(CacheItem obj)
		{
			if (obj == null)
			{
				return 0;
			}
			return ((obj.Identifier == null ? 0 : obj.Identifier.GetHashCode()) ^ (obj.MapPath == null ? 0 : obj.MapPath.GetHashCode()) ^ (obj.Parent == null ? 0 : obj.Parent.GetHashCode()) ^ (obj.SourceFile == null ? 0 : obj.SourceFile.GetHashCode())).GetHashCode();
		}

		public override int GetHashCode()
		{
			return this.GetHashCode(this);
		}
	}
}
