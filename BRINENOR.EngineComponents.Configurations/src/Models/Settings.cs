using System.Collections.Generic;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.CommonLibrary.Enums;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Holds information about application settings.
	/// Singleton.
	/// </summary>
	public sealed class Settings
	{
		#region props

		/// <summary>
		/// One lock guards the lazy creation in Instance, and every read of Instance takes it, so
		/// keep that getter short.
		/// </summary>
		private static readonly object locker = new object();
		private static Settings instance = null;

		private bool isFilesLimitExceeded = false;
		private int scaleFactor;
		private int scaleValue;
		private AspectRatio aspectRatio;
		private Orientation orientation;
		private int windowWidth;
		private int windowHeight;
		
		private Repository standardRepository;
		private Repository imageRepository;

		private OfficeApplication officeApplication;
		private OfficeVersion officeVersion;
		/// <summary>
		/// Held as object, so callers cast it to the host's application type themselves.
		/// </summary>
		private object applicationObject;
		private InsertType insertType;
		private Cache currentCache;

		#endregion

		#region ctro

		/// <summary>
		/// Initializes default options.
		/// </summary>
		private Settings()
		{
			// The field initializers below set these to null and run before this body, so these
			// assignments are what remains. Nothing else assigns these fields, so their getters
			// never return null.
			repositories = new List<RepositoryItem>();
			customRepositories = new List<RepositoryItem>();

			imageRepositories = new List<RepositoryItem>();
			imageRepositoriesDictionary = new Dictionary<RepositoryItem, ImageItem>();
			imageCustomRepositories = new List<RepositoryItem>();

			cacheRepositories = new List<Cache>();

			// These flags start false. The other flags rely on the bool default, which is also
			// false.
			ArePresentationOpenCloseEventAttached = false;
			KeepPresentationOpenCloseEventCurrentState = false;

			AlwaysKeepLinkToMasterContentSource = false;
		}
		#endregion

		#region properties

		/// <summary>
		/// Instance of Settings.
		/// </summary>
		public static Settings Instance
		{
			get
			{
				lock (locker)
				{
					if (instance == null)
					{
						// Created on first access; the private constructor makes this the only
						// instance.
						instance = new Settings();
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Shows that files limit have been exceeded while loading.
		/// </summary>
		public bool IsFilesLimitExceeded
		{
			get { return this.isFilesLimitExceeded; }
			set { this.isFilesLimitExceeded = value; }
		}

		/// <summary>
		/// Factor from width and height.
		/// </summary>
		public int ScaleFactor
		{
			get { return this.scaleFactor; }
			set { this.scaleFactor = value; }
		}

		/// <summary>
		/// Max value from width / height.
		/// </summary>
		public int ScaleValue
		{
			get { return this.scaleValue; }
			set { this.scaleValue = value; }
		}

		/// <summary>
		/// Selected aspect ratio.
		/// </summary>
		public AspectRatio AspectRatio
		{
			get { return this.aspectRatio; }
			set { this.aspectRatio = value; }
		}

		/// <summary>
		/// Selected orientation (portrait/landscape).
		/// </summary>
		public Orientation Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		/// <summary>
		/// Width of the window.
		/// </summary>
		public int WindowWidth
		{
			get { return this.windowWidth; }
			set { this.windowWidth = value; }
		}

		/// <summary>
		/// Height of the window.
		/// </summary>
		public int WindowHeight
		{
			get { return this.windowHeight; }
			set { this.windowHeight = value; }
		}

		/// <summary>
		/// Default repository type.
		/// </summary>
		public Repository StandardRepository
		{
			get { return standardRepository; }
			set { standardRepository = value; }
		}

		/// <summary>
		/// Default image repository type.
		/// </summary>
		public Repository ImageRepository
		{
			get { return imageRepository; }
			set { imageRepository = value; }
		}

		/// <summary>
		/// Office application.
		/// </summary>
		public OfficeApplication OfficeApplication
		{
			get { return officeApplication; }
			set { officeApplication = value; }
		}

		/// <summary>
		/// Office version.
		/// </summary>
		public OfficeVersion OfficeVersion
		{
			get { return officeVersion; }
			set { officeVersion = value; }
		}

		/// <summary>
		/// Gets or sets the Office application object
		/// </summary>
		public object Application
		{
			get { return applicationObject; }
			set { applicationObject = value; }
		}

		/// <summary>
		/// Sets the inserting behavior type for the UI to consume
		/// </summary>
		public InsertType InsertType
		{
			get { return insertType; }
			set { insertType = value; }
		}

		/// <summary>
		/// Currently used cache
		/// </summary>
		public Cache CurrentCache
		{
			get { return currentCache; }
			set { currentCache = value; }
		}

		#endregion

		#region repositories

		/// <summary>
		/// The lists are handed out directly, so callers add and remove items on the shared
		/// instance, not on a copy.
		/// </summary>
		private List<RepositoryItem> repositories = null;
		private List<RepositoryItem> imageRepositories = null;
		private List<RepositoryItem> customRepositories = null;
		private List<RepositoryItem> imageCustomRepositories = null;
		/// <summary>
		/// Keyed by RepositoryItem's value equality. Editing an item's Repository, Name, Path or
		/// ShopperType after it is added makes it unfindable.
		/// </summary>
		private Dictionary<RepositoryItem, ImageItem> imageRepositoriesDictionary = null;
		private List<Cache> cacheRepositories = null;

		/// <summary>
		/// Predefined repositories.
		/// </summary>
		public List<RepositoryItem> PredefinedRepositories
		{
			get { return repositories; }
		}

		/// <summary>
		/// Custom repositories.
		/// </summary>
		public List<RepositoryItem> CustomRepositories
		{
			get { return customRepositories; }
		}

		/// <summary>
		/// Predefined Image repositories.
		/// </summary>
		public List<RepositoryItem> PredefinedImageRepositories
		{
			get { return imageRepositories; }
		}

		/// <summary>
		/// Custom Image repositories.
		/// </summary>
		public List<RepositoryItem> CustomImageRepositories
		{
			get { return imageCustomRepositories; }
		}

		/// <summary>
		/// Image repositories.
		/// </summary>
		public Dictionary<RepositoryItem, ImageItem> ImageRepositoriesDictionary
		{
			get { return imageRepositoriesDictionary; }
		}

		/// <summary>
		/// Get repositoryItem by plugin API repository Key
		/// </summary>
		/// <param name="repoKey">Key from backend API</param>
		/// <returns>RepositoryItem or NULL</returns>
		public RepositoryItem GetApiRepositoryByKey(string repoKey)
		{
			// Blank keys return null at once. Without this check, an empty request could match
			// non-API items, whose key is empty.
			if (string.IsNullOrWhiteSpace(repoKey))
				return null;

			// Only the image dictionary keys are searched, not the repository lists. The first
			// match wins, so duplicate keys resolve to whichever entry the dictionary enumerates
			// first.
			return imageRepositoriesDictionary.Keys.FirstOrDefault(key => key.ApiRepositoryKey == repoKey);
		}
		
		/// <summary>
		/// Cache repositories
		/// </summary>
		public List<Cache> CacheRepositories
		{
			get { return cacheRepositories; }
		}

		/// <summary>
		/// Shapes roundsize for image
		/// </summary>
		public int ImageToolsRoundSize { get; set; }

		#endregion

		#region flags
		public bool IsGeneratorRunning { get; set; }

		/// <summary>
		/// Hidden flag, indicating the presentation open/close events from the add-in.
		/// </summary>
		public bool IsOpenByCode { get; set; }

		/// <summary>
		/// Hidden flag, indicating the presentation open/close events from the add-in.
		/// </summary>
		public bool IsCloseByCode { get; set; }
		
		/// <summary>
		/// Hidden flag, indicating the presentation open/close events monitoring must be switched off.
		/// </summary>
		public bool ArePresentationOpenCloseEventAttached { get; set; }

		/// <summary>
		/// Hidden flag, memorising the current state of the presentation open/close events monitoring.
		/// </summary>
		public bool KeepPresentationOpenCloseEventCurrentState { get; set; }

		/// <summary>
		/// Shows the AddIn notification upon insert result
		/// </summary>
		public bool DontShowTagNotification { get; set; }

		/// <summary>
		/// Establish link with master shape always or whenever is transparent
		/// </summary>
		public bool AlwaysKeepLinkToMasterContentSource { get; set; }
		public bool IsInsertionRunning { get; set; }
		#endregion
	}
}
