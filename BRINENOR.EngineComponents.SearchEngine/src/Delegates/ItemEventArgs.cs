/*
 * Event data for one search hit: the file, its repository, the rank and the item id, such as a
 * slide id.
 */
using BRINENOR.EngineComponents.Configurations.Models;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.SearchEngine.Delegates
{
    public class ItemEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// The progress percentage passed to the base is always 0, because these args carry a hit,
        /// not progress. An id of 0 means no item id was given.
        /// </summary>
        public ItemEventArgs(string fileName, RepositoryItem repository, int rank, int id = 0, object userState = null)
            : base(0, userState)
        {
            FileName = fileName;
            Rank = rank;
            Id = id;
            Repository = repository;
        }

        public string FileName { get; private set; }
        public int Rank { get; private set; }
        public int Id { get; private set; }

		/// <summary>
		/// Unlike the other properties, this one can be set publicly after construction.
		/// </summary>
		public RepositoryItem Repository { get; set; }
    }
}
