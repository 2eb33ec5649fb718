using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Search.Models
{
	/// <summary>
	/// Holds information for queued item.
	/// </summary>
	public class QueueItem
	{
		#region Properties

		/// <summary>
		/// Source file in queue to be indexed.
		/// </summary>
		public string Source { get; set; }

		/// <summary>
		/// Repository where file source is.
		/// </summary>
		public RepositoryItem Repository { get; set; }

		/// <summary>
		/// Slide ids to be indexed or removed.
		/// </summary>
		public IEnumerable<int> SlideIds { get; set; }
		#endregion

		#region Overriden methods

		/// <summary>
		/// Compares QueueItem objects.
		/// </summary>
		/// <param name="obj">Queue item.</param>
		/// <returns>True if the objects are same.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;

			QueueItem q = obj as QueueItem;
			// Any object that is not a QueueItem becomes null here and so compares unequal.
			return Equals(q);
		}

		/// <summary>
		/// Compare QueueItem object.
		/// </summary>
		/// <param name="item">Queue item.</param>
		/// <returns>True if the object are same.</returns>
		public bool Equals(QueueItem item)
		{
			if (item == null) return false;

			bool sameRepo = Repository == null ? item.Repository == null : Repository.Equals(item.Repository);
			// Slide ids are compared ignoring order but counting duplicates: {3,1} equals {1,3},
			// and {1,1,2} does not equal {1,2}. Null ids equal only null, never an empty set.
			bool sameids = SlideIds == null ?
				item.SlideIds == null :
				item.SlideIds != null &&
				SlideIds.OrderBy(i => i).SequenceEqual(item.SlideIds.OrderBy(i => i));

			return sameRepo && Source.Equals(item.Source) && sameids;
		}


		/// <summary>
		/// Gets hash code for the object.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The arithmetic is unchecked, so large hashes wrap around. With no repository and no
			// ids, the hash is 91 plus Source's hash.
			int hash = 13;

			if (Repository != null)
				hash = (hash * 7) + Repository.GetHashCode();

			hash = (hash * 7) + Source.GetHashCode();

			if (SlideIds != null)
				hash = (hash * 7) + SlideIds.Aggregate(0, (acc, i) => acc ^ i.GetHashCode());

			return hash;
		}
		#endregion

	}
}
