/*
 * An image favorite that carries only the inherited BaseData fields.
 */
namespace BRINENOR.EngineComponents.Configurations.Models.Data
{
	public class ImageFavorite : BaseData
	{
		public ImageFavorite()
		{
		}
	}
}
