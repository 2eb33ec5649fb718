namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Hold PowerPoint specific information
	/// </summary>
	public class PowerPointProperty
	{
		/// <summary>
		/// Source presentation file location
		/// </summary>
		public string Presentation { get; set; }

		/// <summary>
		/// Source slide id
		/// </summary>
		public int SourceSlideID { get; set; }

		/// <summary>
		/// Destination slide id
		/// </summary>
		public int DestinationSlideID { get; set; }

		/// <summary>
		/// Checksum of the Destination slide
		/// </summary>
		public string CheckSum { get; set; }

		/// <summary>
		/// Hepler function to receive string row for saving meta
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Fields are joined with '|' in this fixed order, and a null Presentation or CheckSum
			// becomes an empty field. For example, ids 3 and 7 with both strings null give
			// "|3|7|".
			return Presentation + "|" + SourceSlideID + "|" + DestinationSlideID + "|" + CheckSum;
		}
	}
}
