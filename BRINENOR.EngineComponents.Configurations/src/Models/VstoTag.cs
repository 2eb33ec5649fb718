using System.Linq;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Contains vosto tag information and logic
	/// </summary>
	public class VstoTag
	{
		private string fileName;
		private string checkSum;

		/// <summary>
		/// Filename where the shape comes from
		/// </summary>
		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		/// <summary>
		/// Shape checksum
		/// </summary>
		public string CheckSum
		{
			get { return this.checkSum; }
			set { this.checkSum = value; }
		}

		/// <summary>
		/// Template helper to make a vsto tag
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Joined as FileName|CheckSum, and a null part becomes empty: "deck.pptx|" when
			// CheckSum is null.
			return this.FileName + '|' + this.CheckSum;
		}
	}
}
