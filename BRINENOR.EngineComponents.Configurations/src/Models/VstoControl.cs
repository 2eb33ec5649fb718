using System.Collections.Generic;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Hold information for VSTO host control
	/// </summary>
	public sealed class VstoControl
	{
		private static readonly object locker = new object();
		private static VstoControl instance = null;

		/// <summary>
		/// Private constructor for the singleton
		/// </summary>
		private VstoControl()
		{
		}

		/// <summary>
		/// Instance of VstoControl.
		/// </summary>
		public static VstoControl Instance
		{
			get
			{
				lock (locker)
				{
					if (instance == null)
					{
						// Created lazily under the lock; the private constructor makes this the
						// only instance.
						instance = new VstoControl();
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Created once with the singleton and never replaced, so callers mutate these shared
		/// dictionaries directly. Keys use the default ordinal, case-sensitive string comparison.
		/// </summary>
		private Dictionary<string, string> customProperties = new Dictionary<string, string>();
		private Dictionary<string, bool> eventHooks = new Dictionary<string, bool>();

		private string tag;
		/// <summary>
		/// Control tag
		/// </summary>
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		private string title;
		/// <summary>
		/// Control title
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// Custom propreties
		/// </summary>
		public Dictionary<string, string> CustomProperties
		{
			get { return customProperties; }
		}

		/// <summary>
		/// Event hooks
		/// </summary>
		public Dictionary<string, bool> EventHooks
		{
			get { return eventHooks; }
		}
	}
}
