/*
 * A favorite slide record: BaseData plus an index, a checksum and content as XML attributes, and a
 * repository reference. It has no LinkMetaTag, unlike SlideData.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Interfaces;
using System;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models.Data
{
	public class SlideFavorite : BaseData
	{
		private int _index;

		private string _checksum;

		private string _content;

		private RepositoryItem _repository;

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
		/// Carries no XmlAttribute, so XmlSerializer would write it as a child element, not an
		/// attribute.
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

		public SlideFavorite()
		{
		}
	}
}
