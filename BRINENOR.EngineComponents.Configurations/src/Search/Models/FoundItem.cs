/*
 * A search hit: it wraps an Item and adds a rank, an id and the repository the hit came from.
 * FileName reads and writes straight through to the wrapped Item.
 */
using BRINENOR.EngineComponents.CommonLibrary.API;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Search.Models
{
	public class FoundItem
	{
		private Item _item = new Item();

		public Item Item
		{
			get
			{
				return this._item;
			}
			set
			{
				this._item = value;
			}
		}

		/// <summary>
		/// Goes through Item, so replacing Item changes the FileName returned here.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.Item.FileName;
			}
			set
			{
				this.Item.FileName = value;
			}
		}

		public int Rank { get; set; }

		public int Id { get; set; }

		public RepositoryItem Repository { get; set; }

		public FoundItem(string fileName, RepositoryItem repository, int rank, int id)
		{
			this.Item = new Item()
			{
				FileName = fileName
			};
			this.Rank = rank;
			this.Id = id;
			this.Repository = repository;
		}

		/// <summary>
		/// Sets Rank to 1 and leaves Id at 0, while the other constructor takes both values from
		/// the caller.
		/// </summary>
		public FoundItem(RepositoryItem repository, Item item)
		{
			this.Item = item;
			this.Repository = repository;
			this.Rank = 1;
		}
	}
}
