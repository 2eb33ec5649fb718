using System.IO;
using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using System.Xml.Serialization;
using System.Collections;
using BRINENOR.EngineComponents.CommonLibrary.Enums;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Set of property used by repository
	/// </summary>
	public class RepositoryItem : IEqualityComparer<RepositoryItem>
	{
		private Repository repository;
		private RepositoryItemApi itemApi;
		private string name;
		private string path;
		private ShopperType shopperType;
		private bool isCustom;

		/// <summary>
		/// Constructor for repository item
		/// </summary>
		public RepositoryItem()
		{
			// Name and Path start empty rather than null. ItemApi is created here because it is
			// excluded from XML, so it is still set after XML deserialization.
			this.Name = string.Empty;
			this.Path = string.Empty;
			this.ItemApi = new RepositoryItemApi();
		}

		#region properties

		/// <summary>
		/// Type of the repository
		/// </summary>
		public Repository Repository
		{
			get { return repository; }
			set { repository = value; }
		}

		/// <summary>
		/// API settings for repository
		/// </summary>
		[XmlIgnore]
		public RepositoryItemApi ItemApi
		{
			get { return itemApi; }
			set { itemApi = value; }
		}

		/// <summary>
		/// Repository Key for Search Api request
		/// </summary>
		[XmlIgnore]
		public string ApiRepositoryKey
		{
			// Non-API items yield an empty key, which GetApiRepositoryByKey never matches because
			// it rejects blank keys.
			get { return IsApi == true ? ItemApi.RepositoryKey : string.Empty; }
		}

		/// <summary>
		/// Name of the repository
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Path to the folder/location
		/// </summary>
		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		/// <summary>
		/// Marketplace of the repository
		/// </summary>
		public ShopperType ShopperType
		{
			get { return shopperType; }
			set { shopperType = value; }
		}

		/// <summary>
		///  Shows if the repository is preset, or made from user
		/// </summary>
		public bool IsCustom
		{
			get { return isCustom; }
			set { isCustom = value; }
		}

		#endregion

		#region overridden members

		/// <summary>
		/// Used for UI
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Name;
		}

		/// <summary>
		/// equality comparison with another object
		/// </summary>
		/// <param name="obj">object to compare equalty</param>
		/// <returns>true/false</returns>
		public override bool Equals(object obj)
		{
			return this.Equals(this, obj as RepositoryItem);
		}

		/// <summary>
		/// Gets the hash code for the resource type
		/// </summary>
		/// <returns>hash code</returns>
		public override int GetHashCode()
		{
			return this.GetHashCode(this);
		}

		#endregion

		#region interface iequalitycomprarer members

		/// <summary>
		/// Check if two ResourceType objects are same
		/// </summary>
		/// <param name="x">ResourceType x</param>
		/// <param name="y">ResourceType y</param>
		/// <returns>are the same</returns>
		public bool Equals(RepositoryItem x, RepositoryItem y)
		{
			// Two nulls also compare unequal here.
			if (x == null || y == null)
			{
				return false;
			}

			// Name and Path compare ordinally and case-sensitively. Two null values count as
			// equal, but null against empty does not.
			return (
					x.Repository == y.Repository &&
					x.Name != null == (y.Name != null) && (x.Name == null || x.Name.Equals(y.Name)) &&
					x.Path != null == (y.Path != null) && (x.Path == null || x.Path.Equals(y.Path))   &&
					x.ShopperType == y.ShopperType &&
				    x.IsCustom == y.IsCustom
			   );
		}

		/// <summary>
		/// Provide hash code for the object
		/// </summary>
		/// <param name="obj">object</param>
		/// <returns>hash code</returns>
		public int GetHashCode(RepositoryItem obj)
		{
			if (obj == null)
			{
				return 0;
			}

			// IsCustom is left out, so items differing only in it share a hash. Any field added
			// here must also be in Equals. Changing these fields while the item is a dictionary
			// key hides it from lookup.
			return (
					obj.Repository.GetHashCode() ^
					(obj.Name == null ? 0 : obj.Name.GetHashCode()) ^
					(obj.Path == null ? 0 : obj.Path.GetHashCode()) ^
					(obj.ShopperType.GetHashCode())
				).GetHashCode();
		}

		/// <summary>
		/// Is valid path or API
		/// </summary>
		public bool IsValidPathOrAPI
		{
			get
			{
				// && binds tighter than ||, so API items pass without touching the disk. Otherwise
				// every read checks the directory.
				return IsApi || !string.IsNullOrWhiteSpace(this.Path) && Directory.Exists(this.Path);
			}
		}

		/// <summary>
		/// Is itemApi is valid
		/// </summary>
		public bool IsApi
		{
			get
			{
				if (ItemApi != null && ItemApi.IsValid)
					return true;

				return false;
			}
		}

		#endregion
	}
}
