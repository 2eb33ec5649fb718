/*
 * Pairs a slide filename with a source index and a destination index. Both indexes default to 0
 * and are not range-checked here.
 */
using System;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class MetaSlide
	{
		private String _filename;

		private int _sourceIndex;

		private int _destinationIndex;

		public string Filename
		{
			get
			{
				return this._filename;
			}
			set
			{
				this._filename = value;
			}
		}

		public int SourceIndex
		{
			get
			{
				return this._sourceIndex;
			}
			set
			{
				this._sourceIndex = value;
			}
		}

		public int DestinationIndex
		{
			get
			{
				return this._destinationIndex;
			}
			set
			{
				this._destinationIndex = value;
			}
		}

		public MetaSlide()
		{
		}
	}
}
