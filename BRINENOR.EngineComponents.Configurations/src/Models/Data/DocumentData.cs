/*
 * A BaseData record that adds a last-modified timestamp. The timestamp is kept as a DateTime and
 * exposed as a string XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models.Data
{
	public class DocumentData : BaseData
	{
		private DateTime _lastModifiedDate;

		/// <summary>
		/// The getter formats with DateTime.ToString() and the setter uses DateTime.Parse, both in
		/// the current culture. Text written under one culture may not parse under another, and a
		/// null or unparsable value throws.
		/// </summary>
		[XmlAttribute]
		public string LastModified
		{
			get
			{
				return this.LastModifiedDate.ToString();
			}
			set
			{
				this.LastModifiedDate = DateTime.Parse(value);
			}
		}

		[XmlIgnore]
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

		public DocumentData()
		{
		}
	}
}
