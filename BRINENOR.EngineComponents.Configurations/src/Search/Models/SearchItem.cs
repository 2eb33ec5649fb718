using System;
using System.IO;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Search.Models
{
	/// <summary>
	/// Search index result item.
	/// </summary>
	public class SearchItem
	{
		/// <summary>
		/// Initializes search item with file information.
		/// </summary>
		/// <param name="fileInfo">File information.</param>
		/// <param name="rank">Search rank.</param>
		/// <param name="id">Slide id.</param>
		/// <param name="repository">Repository for the item.</param>
		public SearchItem(FileInfo fileInfo, int rank = 0, int id = 0, RepositoryItem repository = null) : this(fileInfo.FullName, fileInfo.LastWriteTime, rank, id, repository) { }

		/// <summary>
		/// Initializes search item with file name and last modified date.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="lastModified">last modified date.</param>
		/// <param name="rank">Search rank.</param>
		/// <param name="id">Slide id.</param>
		/// <param name="repository">Repository for the item.</param>
		public SearchItem(string fileName, DateTime lastModified, int rank = 0, int id = 0, RepositoryItem repository = null)
		{
			// Neither constructor sets Description or Content, so they stay null until assigned
			// internally. A null fileInfo throws in the other constructor before this runs.
			this.FileName = fileName;
			// LastModified is internal, so code outside this assembly can only set it through the
			// constructors.
			this.LastModified = lastModified;
			// By default Rank and Id are 0 and Repository is null, so an Id of 0 may mean no slide
			// id was given.
			this.Rank = rank;
			this.Id = id;
			this.Repository = repository;

		}

		#region Properties

		/// <summary>
		/// File name.
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// Slide id.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Repository of item.
		/// </summary>
		public RepositoryItem Repository { get; set; }

		/// <summary>
		/// Last modified date.
		/// </summary>
		internal DateTime LastModified { get; set; }

		/// <summary>
		/// Rank of search item (relevance to search term).
		/// </summary>
		public int Rank { get; set; }

		/// <summary>
		/// Slide description.
		/// </summary>
		internal string Description { get; set; }

		/// <summary>
		/// Slide content.
		/// </summary>
		internal string Content { get; set; }
		#endregion
	}
}
