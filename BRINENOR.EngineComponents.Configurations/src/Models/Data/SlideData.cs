/*
 * Extends BaseData with slide-specific values: a link meta tag, a position index, a checksum and
 * content text, all as XML attributes. It also references the RepositoryItem the slide belongs to.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Interfaces;
using System;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models.Data
{
	public class SlideData : BaseData
	{
		private string _linkMetaTag;

		private int _index;

		private string _checksum;

		private string _content;

		private RepositoryItem _repository;

		[XmlAttribute]
		public string LinkMetaTag
		{
			get
			{
				return this._linkMetaTag;
			}
			set
			{
				this._linkMetaTag = value;
			}
		}

		/// <summary>
		/// Defaults to 0 and has no range check. Its meaning as a position comes from the code that
		/// sets it.
		/// </summary>
		[XmlAttribute]
		public int Index
		{
			get
			{
				return this._index;
			}
			set
			{
				this._index = value;
			}
		}

		[XmlAttribute]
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

		[XmlAttribute]
		public string Content
		{
			get
			{
				return this._content;
			}
			set
			{
				this._content = value;
			}
		}

		/// <summary>
		/// Carries no XmlAttribute, so if XmlSerializer handles this type it writes the
		/// RepositoryItem as a child element rather than an attribute.
		/// </summary>
		public RepositoryItem Repository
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

		public SlideData()
		{
		}
	}
}
