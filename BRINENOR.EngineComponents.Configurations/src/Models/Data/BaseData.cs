/*
 * Holds the fields shared by the document, slide and image records, most of them mapped to XML
 * attributes. Three properties differ between their code name and their serialized form:
 * RawDescription and RepositoryFilePath are written under other attribute names, and MetaTags and
 * DescriptionOnly are not serialized. The ignored pair must therefore be filled by other code
 * after loading. Ints, bools and enums start at their defaults (0, false and the first enum value)
 * when an attribute is missing.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Interfaces;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models.Data
{
	public class BaseData : IData, IResolution
	{
		private string _identifier;

		private int _id;

		private int _folderId;

		private string _repositoryKey;

		private string _title;

		private string _file;

		private string _description;

		private string _metaTags;

		private string _descriptionNoTags;

		private string _source;

		private string _repositoryFilePath;

		private bool _isAdminMetaSource;

		private AspectRatio _aspectRatio;

		private Orientation _orientation;

		private Quality _quality;

		private int _width;

		private int _height;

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
		public int Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		[XmlAttribute]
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

		[XmlAttribute]
		public string RepositoryKey
		{
			get
			{
				return this._repositoryKey;
			}
			set
			{
				this._repositoryKey = value;
			}
		}

		[XmlAttribute]
		public string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
			}
		}

		[XmlAttribute]
		public string Filename
		{
			get
			{
				return this._file;
			}
			set
			{
				this._file = value;
			}
		}

		/// <summary>
		/// Serialized as "Description". Renaming the property keeps existing XML readable, but
		/// changing AttributeName breaks files that are already stored.
		/// </summary>
		[XmlAttribute(AttributeName="Description")]
		public string RawDescription
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}

		/// <summary>
		/// XmlIgnore: never stored, so it is empty after deserialization until code sets it.
		/// </summary>
		[XmlIgnore]
		public string MetaTags
		{
			get
			{
				return this._metaTags;
			}
			set
			{
				this._metaTags = value;
			}
		}

		/// <summary>
		/// XmlIgnore, like MetaTags. It holds description text kept apart from RawDescription,
		/// which is the only description value that is persisted.
		/// </summary>
		[XmlIgnore]
		public string DescriptionOnly
		{
			get
			{
				return this._descriptionNoTags;
			}
			set
			{
				this._descriptionNoTags = value;
			}
		}

		[XmlAttribute]
		public string Source
		{
			get
			{
				return this._source;
			}
			set
			{
				this._source = value;
			}
		}

		/// <summary>
		/// Stored under the attribute name "RepositoryName", not under the property name.
		/// </summary>
		[XmlAttribute(AttributeName="RepositoryName")]
		public string RepositoryFilePath
		{
			get
			{
				return this._repositoryFilePath;
			}
			set
			{
				this._repositoryFilePath = value;
			}
		}

		[XmlAttribute]
		public bool IsAdminMetaSource
		{
			get
			{
				return this._isAdminMetaSource;
			}
			set
			{
				this._isAdminMetaSource = value;
			}
		}

		/// <summary>
		/// Enum attributes are written as member names by XmlSerializer. Renaming an enum member
		/// stops older XML from loading.
		/// </summary>
		[XmlAttribute]
		public AspectRatio AspectRatio
		{
			get
			{
				return this._aspectRatio;
			}
			set
			{
				this._aspectRatio = value;
			}
		}

		[XmlAttribute]
		public Orientation Orientation
		{
			get
			{
				return this._orientation;
			}
			set
			{
				this._orientation = value;
			}
		}

		[XmlAttribute]
		public Quality Quality
		{
			get
			{
				return this._quality;
			}
			set
			{
				this._quality = value;
			}
		}

		/// <summary>
		/// Width and Height are plain ints with no range check. They are 0 when the attribute is
		/// missing.
		/// </summary>
		[XmlAttribute]
		public int Width
		{
			get
			{
				return this._width;
			}
			set
			{
				this._width = value;
			}
		}

		[XmlAttribute]
		public int Height
		{
			get
			{
				return this._height;
			}
			set
			{
				this._height = value;
			}
		}

		public BaseData()
		{
		}
	}
}
