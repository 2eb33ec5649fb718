namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Holds information about slides that have same purppose
	/// </summary>
	public class SlidePair
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public SlidePair(int index, string checksum, string presentation)
		{
			// All three values are stored as given with no checks; a null checksum or presentation
			// is accepted.
			Index = index;
			Checksum = checksum;
			Presentation = presentation;
		}

		#region properties

		/// <summary>
		/// Original slide index
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Slide checksum
		/// </summary>
		public string Checksum { get; set; }

		/// <summary>
		/// Source presentaiton
		/// </summary>
		public string Presentation { get; set; }

		#endregion
	}
}
