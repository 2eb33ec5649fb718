namespace BRINENOR.EngineComponents.Configurations.Application.Constants
{
    /// <summary>
    /// These values are compile-time constants, so assemblies that use them hold a copy of the
    /// value; changing one takes effect there only after those assemblies are rebuilt. Each
    /// encrypted file name is the plain name plus the ".sd" extension, while the plain names carry
    /// no extension. The image folder paths begin with a backslash. Appending one to a folder path
    /// that has no trailing separator therefore gives exactly one separator, as in a base folder
    /// plus "\SDPE". Passed as the second argument to Path.Combine, such a path is treated as
    /// rooted and returned on its own.
    /// </summary>
    public class AppConstants
    {
        /// <summary>
        /// The name of the app
        /// </summary>
        public const string EngineName = "Engine";

        /// <summary>
        /// The value of the app
        /// </summary>
        public const string EngineValue = "GalranoEngine";

        /// <summary>
        /// Represent property name of meta template
        /// </summary>
        public const string MetaTemplate = "MetaTemplate";

        /// <summary>
        /// Represent property name of edit meta template
        /// </summary>
        public const string EditMetaTemplate = "EditMetaTemplate";

        /// <summary>
        /// Represent property name of admin meta presentation
        /// </summary>
        public const string AdminMetaPresentation = "AdminMetaPresentation";

        /// <summary>
        /// Represent property name of tag
        /// </summary>
        public const string SlideTagName = "GuidProperty";

        /// <summary>
        /// Represent property name of tag
        /// </summary>
        public const string SlideMetaTag = "MetaTag";

        /// <summary>
        /// Represent property name of slide empty
        /// </summary>
        public const string SlideEmpty = "SlideEmpty";

        /// <summary>
        ///Represent property name of keep source formatting
        /// </summary>
        public const string KeepSourceFormatting = "KeepSourceFormatting";

        /// <summary>
        ///Represent property name of contained image path
        /// </summary>
        public const string ContainedImagePath = "ContainedImagePath";

        /// <summary>
        ///Represent property name of initial shape name
        /// </summary>
        public const string InitialShapeName = "InitialShapeName";

        /// <summary>
        /// Represent property name of quality
        /// </summary>
        public const string Quality = "Quality";

        /// <summary>
        /// Represent property name of description
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Represent property name of repository
        /// </summary>
        public const string Repository = "Repository";
        /// <summary>
        /// Represents repository API
        /// </summary>
        public const string RepositoryApi = "API";

        /// <summary>
        /// Represent property name of cache Version(for PE)
        /// </summary>
        public const string CacheVersionPE = "CacheVersionPE";

        /// <summary>
        /// Represent property name of cache Version(for DB)
        /// </summary>
        public const string CacheVersionDB = "CacheVersionDB";

        /// <summary>
        /// Represent property name of favorites Version(PE)
        /// </summary>
        public const string FavoritesVersionPE = "FavoritesVersionPE";

        /// <summary>
        /// Represent property name of favorites Version(DB)
        /// </summary>
        public const string FavoritesVersionDB = "FavoritesVersionDB";

        /// <summary>
        /// Represent property name of favorites Version(ISP)
        /// </summary>
        public const string FavoritesVersionISP = "FavoritesVersionISP";

        /// <summary>
        /// Represent property name of favorites Version(ISW)
        /// </summary>
        public const string FavoritesVersionISW = "FavoritesVersionISW";

        /// <summary>
        /// Represent property name of version update
        /// </summary>
        public const string VersionUpdate = "VersionUpdate";

        /// <summary>
        /// Represent name of config file
        /// </summary>
        public const string Config = "Config";
        /// <summary>
        /// Represents name of encripted config file file
        /// </summary>
        public const string EncriptedConfig = "Config.sd";

        /// <summary>
        /// Represent name of ribbon file
        /// </summary>
        public const string Ribbon = "Ribbon";
        /// <summary>
        /// Represents name of encrypted ribbon file
        /// </summary>
        public const string EncryptedRibbon = "Ribbon.sd";

        /// <summary>
        /// Represents name of language file
        /// </summary>
        public const string Language = "Language";

        /// <summary>
        ///  Represent name of ribbon settings file
        /// </summary>
        public const string RibbonSettings = "RibbonSettings";
        /// <summary>
        ///  Represents name of encrypted ribbon settings file
        /// </summary>
        public const string EncryptedRibbonSettings = "RibbonSettings.sd";

        /// <summary>
        /// Represents the path for old common images used from application
        /// </summary>
        public const string Common = @"\Common";

        /// <summary>
        /// Represents the new path of document engine related images
        /// </summary>
        public const string DocumentEngine = @"\SDDE";

        /// <summary>
        /// Represents the new path of presentation engine related images
        /// </summary>
        public const string PresentationEngine = @"\SDPE";

        /// <summary>
        /// Represents the new path of image engine related images
        /// </summary>
        public const string ImageEngine = @"\SDIS";

        /// <summary>
        /// Represents the new path of shared images
        /// </summary>
        public const string ImageShared = @"\Shared";

        /// <summary>
        /// Represents the new path of Word related images
        /// </summary>
        public const string ImageWord = @"\Word";

        /// <summary>
        /// Represents the new path of PowerPoint related images
        /// </summary>
        public const string ImagePowerPoint = @"\PP";
    }
}
