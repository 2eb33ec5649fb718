/*
 * A node in a tree of image entries, implementing INode<ImageItem>. Each node carries an
 * identifier, a folder id, a label, a file count, a full path, a checksum and a last-modified
 * time, and links to its child nodes. Nothing here computes FilesCount or Checksum, so they hold
 * whatever the builder assigns.
 */
using BRINENOR.EngineComponents.Configurations.Interfaces;
using System;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class ImageItem : INode<ImageItem>
	{
		private string _identifier;

		private int _folderId;

		private string _label;

		private int _filesCount;

		private string _fullPath;

		/// <summary>
		/// Null until assigned; the constructor creates no list. Code walking the tree must treat
		/// null as having no children.
		/// </summary>
		private List<ImageItem> _children;

		private string _checksum;

		private DateTime _lastModifiedDate;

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

		public int FolderId
		{
			get
			{
				return this._folderId;
			}
			set
			{
				this._folderId = value;
			}
		}

		public string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				this._label = value;
			}
		}

		public int FilesCount
		{
			get
			{
				return this._filesCount;
			}
			set
			{
				this._filesCount = value;
			}
		}

		public string FullPath
		{
			get
			{
				return this._fullPath;
			}
			set
			{
				this._fullPath = value;
			}
		}

		public List<ImageItem> Children
		{
			get
			{
				return this._children;
			}
			set
			{
				this._children = value;
			}
		}

		public string Checksum
		{
			get
			{
				return this._checksum;
			}
			set
			{
				this._checksum = value;
			}
		}

		public DateTime LastModifiedDate
		{
			get
			{
				return this._lastModifiedDate;
			}
			set
			{
				this._lastModifiedDate = value;
			}
		}

		/// <summary>
		/// Leaves Children null, the ints at 0 and LastModifiedDate at DateTime.MinValue.
		/// </summary>
		public ImageItem()
		{
		}
	}
}
