namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Hold settings for update procedure
	/// </summary>
	public class PPUpdateType
	{
		#region properties

		/// <summary>
		/// Update type - all or single selection
		/// </summary>
		public Enums.UpdateType UpdatetType { get; set; }

		/// <summary>
		/// Keep formatting enbale/disable
		/// </summary>
		public bool KeepSourceFormated { get; set; }

		#endregion
	}
}
