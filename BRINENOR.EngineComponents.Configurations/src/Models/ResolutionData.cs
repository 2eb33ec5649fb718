/*
 * Groups an aspect ratio, an orientation and a quality value with a System.Drawing.Size. It holds
 * no logic linking the size to the other three values.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using System.Drawing;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class ResolutionData
	{
		private AspectRatio _aspectRatio;

		private Orientation _orientation;

		private Quality _quality;

		private Size _size;

		public AspectRatio AspectRatio
		{
			get
			{
				return this._aspectRatio;
			}
			set
			{
				this._aspectRatio = value;
			}
		}

		public Orientation Orientation
		{
			get
			{
				return this._orientation;
			}
			set
			{
				this._orientation = value;
			}
		}

		public Quality Quality
		{
			get
			{
				return this._quality;
			}
			set
			{
				this._quality = value;
			}
		}

		/// <summary>
		/// Size is a struct, so the getter returns a copy. Code such as item.Size.Width = 5 does
		/// not compile, and the whole Size must be assigned instead.
		/// </summary>
		public Size Size
		{
			get
			{
				return this._size;
			}
			set
			{
				this._size = value;
			}
		}

		public ResolutionData()
		{
		}
	}
}
