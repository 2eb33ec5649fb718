/*
 * A favorite document record: the BaseData fields plus a last-modified timestamp, exposed as a
 * string attribute.
 */
using System;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Models.Data
{
	public class DocumentFavorite : BaseData
	{
		private DateTime _lastModifiedDate;

		/// <summary>
		/// Converts through DateTime.ToString and DateTime.Parse in the current culture. Invalid or
		/// null text throws when the value is set.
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

		public DocumentFavorite()
		{
		}
	}
}
