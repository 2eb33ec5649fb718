/*
 * Holds a document's page orientation and aspect ratio as two settable values, using enums from
 * the configurations library.
 */
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.WordExtensions
{
	public class DocumentProperties
	{
		#region Constructor
		public DocumentProperties() { }
		#endregion

		#region Properties
		public Orientation DocumentOrientation { get; set; }
		public AspectRatio DocumentAspectRatio { get; set; }
		#endregion
	}
}
