/*
 * A name and file path pair stored as XML attributes. ToString returns Name, so an instance
 * displays as its name, or as null when Name is unset.
 */
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class ContentXml
	{
		private string _name;

		private string _filePath;

		[XmlAttribute]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		[XmlAttribute]
		public string FilePath
		{
			get
			{
				return this._filePath;
			}
			set
			{
				this._filePath = value;
			}
		}

		public ContentXml()
		{
		}

		public ContentXml(string name, string filePath)
		{
			this.Name = name;
			this.FilePath = filePath;
		}

		public override string ToString()
		{
			return this.Name;
		}
	}
}
