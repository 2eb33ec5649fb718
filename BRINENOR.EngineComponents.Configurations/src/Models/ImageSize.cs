/*
 * Stores float values for an image: a Left and Top position, four crop amounts (top, left, bottom
 * and right) and two scale factors. All start at 0, and no member here derives one value from
 * another, so consistency is up to the caller.
 */
namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class ImageSize
	{
		private float _left;

		private float _top;

		private float _cropTop;

		private float _cropLeft;

		private float _cropBottom;

		private float _cropRight;

		private float _factor;

		private float _ppFactor;

		public float Left
		{
			get
			{
				return this._left;
			}
			set
			{
				this._left = value;
			}
		}

		public float Top
		{
			get
			{
				return this._top;
			}
			set
			{
				this._top = value;
			}
		}

		public float CropTop
		{
			get
			{
				return this._cropTop;
			}
			set
			{
				this._cropTop = value;
			}
		}

		public float CropLeft
		{
			get
			{
				return this._cropLeft;
			}
			set
			{
				this._cropLeft = value;
			}
		}

		public float CropBottom
		{
			get
			{
				return this._cropBottom;
			}
			set
			{
				this._cropBottom = value;
			}
		}

		public float CropRight
		{
			get
			{
				return this._cropRight;
			}
			set
			{
				this._cropRight = value;
			}
		}

		/// <summary>
		/// Factor and PPFactor are set independently. Neither is computed from the other here.
		/// </summary>
		public float Factor
		{
			get
			{
				return this._factor;
			}
			set
			{
				this._factor = value;
			}
		}

		public float PPFactor
		{
			get
			{
				return this._ppFactor;
			}
			set
			{
				this._ppFactor = value;
			}
		}

		public ImageSize()
		{
		}
	}
}
