using System.Drawing;
using System.Linq;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	/// <summary>
	/// Holds information about settings changeable from the Options form.
	/// Singleton.
	/// </summary>
	public class UserSettings
	{
		#region props

		private static readonly object locker = new object();
		private static UserSettings instance = null;

		private Enums.InsertType insertType;
		private bool linkImages;
		private bool keepFormating;
		private bool autoCropView;

		private Color themeColor;
		private int zoom;
		private bool showPath;
		private string repositoryName;

		/// <summary>
		/// RepositoryItem compares by value, so an item from another list with the same fields
		/// counts as equal to these defaults.
		/// </summary>
		private RepositoryItem defaultRepository;
		private RepositoryItem defaultImageRepository;
		private int imageToolsRoundCornersSize;
		private bool showThumbnails;
		private bool showImageThumbnails;
		private bool showDetails;
		private bool showImageDetails;

		private string metaTemplateLocation;

		private int multipagePageSize;
		private string mergeAsPreferedPath;

		/// <summary>
		/// Default constructor.
		/// </summary>
		private UserSettings()
		{
		}
		#endregion

		#region properties

		/// <summary>
		/// Instance of User Settings.
		/// </summary>
		public static UserSettings Instance
		{
			get
			{
				lock (locker)
				{
					if (instance == null)
					{
						// The private constructor sets nothing, so until loaded every option has
						// its type default: false, 0, null, and Color.Empty for ThemeColor.
						instance = new UserSettings();
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Default inserting method.
		/// </summary>
		public Enums.InsertType InsertType
		{
			get { return this.insertType; }
			set { this.insertType = value; }
		}

		/// <summary>
		/// Default insert by link method.
		/// </summary>
		public bool ImageInsertTypeLinked
		{
			get { return this.linkImages; }
			set { this.linkImages = value; }
		}

		/// <summary>
		/// Keep shape formating.
		/// </summary>
		public bool KeepSourceFormating { get { return this.keepFormating; } set { this.keepFormating = value; } }

		/// <summary>
		/// Shows if the view is cropped to see all the content.
		/// </summary>
		public bool AutoCropView
		{
			get { return this.autoCropView; }
			set { this.autoCropView = value; }
		}

		/// <summary>
		/// Color of the window theme.
		/// </summary>
		public Color ThemeColor
		{
			get { return this.themeColor; }
			set { this.themeColor = value; }
		}

		/// <summary>
		/// Color of the window theme for highlighted controls like buttons and tabs.
		/// </summary>
		public Color HighLightColor
		{
			// Each channel is blended halfway toward white (0.5*c+127.5, truncated), so it never
			// exceeds 255. Alpha is kept, for example (0,120,215) gives (127,187,235). With the
			// default Color.Empty the alpha is 0, so the result is transparent.
			get { double f = 0.5; byte r = (byte)(f * Instance.ThemeColor.R + f * 255); byte g = (byte)(f * Instance.ThemeColor.G + f * 255); byte b = (byte)(f * Instance.ThemeColor.B + f * 255); return Color.FromArgb(Instance.ThemeColor.A, r, g, b); }
		}

		/// <summary>
		/// Recognize if the color is for light theme
		/// </summary>
		public bool IsThemeLight
		{
			get
			{
				int c = 128 * 3;
				// A theme counts as light when R+G+B is above 484 (384 plus 100). For example
				// (200,200,100) sums to 500 and is light, while (160,160,160) sums to 480 and is
				// not. Alpha is ignored. Instance is this same object, because the constructor is
				// private.
				int n = c - Instance.ThemeColor.R - Instance.ThemeColor.G - Instance.ThemeColor.B;
				return n < -1 * 100;
			}
		}

		/// <summary>
		/// Window zoom.
		/// </summary>
		public int Zoom
		{
			get { return this.zoom; }
			set { this.zoom = value; }
		}

		/// <summary>
		/// Shows if the path is displayed.
		/// </summary>
		public bool ShowPath
		{
			get { return this.showPath; }
			set { this.showPath = value; }
		}

		/// <summary>
		/// Selected repository name.
		/// </summary>
		public string RepositoryName
		{
			get { return this.repositoryName; }
			set { this.repositoryName = value; }
		}

		/// <summary>
		/// Default Repository
		/// </summary>
		public RepositoryItem DefaultRepository
		{
			get { return this.defaultRepository; }
			set { this.defaultRepository = value; }
		}

		/// <summary>
		/// Default Image Repository
		/// </summary>
		public RepositoryItem DefaultImageRepository
		{
			get { return this.defaultImageRepository; }
			set { this.defaultImageRepository = value; }
		}

		/// <summary>
		/// Roundings size for image
		/// </summary>
		public int ImageToolsRoundCornersSize
		{
			get { return this.imageToolsRoundCornersSize; }
			set { this.imageToolsRoundCornersSize = value; }
		}

		/// <summary>
		/// Shows thumbnails for shapes
		/// </summary>
		public bool ShowThumbnails
		{
			get { return this.showThumbnails; }
			set { this.showThumbnails = value; }
		}

		/// <summary>
		/// Shows thumbnails for images
		/// </summary>
		public bool ShowImageThumbnails
		{
			get { return this.showImageThumbnails; }
			set { this.showImageThumbnails = value; }
		}

		/// <summary>
		/// Shows kb size and dimentions
		/// </summary>
		public bool ShowDetails
		{
			get { return this.showDetails; }
			set { this.showDetails = value; }
		}

		/// <summary>
		/// Shows dimentions fot images
		/// </summary>
		public bool ShowImageDetails
		{
			get { return this.showImageDetails; }
			set { this.showImageDetails = value; }
		}

		/// <summary>
		/// Keeps location of the saving template actions
		/// </summary>
		public string MetaTemplateLocation
		{
			get { return this.metaTemplateLocation; }
			set { this.metaTemplateLocation = value; }
		}

		/// <summary>
		/// How many pages will be used in Multipage layout for Group of images
		/// </summary>
		public int MultipagePageSize { get { return this.multipagePageSize; } set { this.multipagePageSize = value; } }

		/// <summary>
		/// Merging templates order
		/// </summary>
		public string MergePrefferedPath { get { return this.mergeAsPreferedPath; } set { this.mergeAsPreferedPath = value; } }

		#endregion
	}
}
