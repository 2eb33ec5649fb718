/*
 * Resolves the root folders for shared content and for SDUP data, letting registry values under
 * the local machine hive redirect them. Each root is read once and kept in a static field, so
 * every instance in the process shares it, but a null or empty result is not cached and is read
 * again on the next access. When no redirect is set, both roots fall back to the same folder under
 * CommonApplicationData.
 */
namespace BRINENOR.Updater.CommonLibrary.DestinationTranslator
{
    using System;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Centralized information on file path beginning substitutions.
    /// 
    /// This class gives a central access to the redirect root for ValroTor Content root and ValroTor Administration
    /// </summary>
    internal class GalranoPathProvider
    {
        #region [PrivateFields]

        private static string _valroTorPath;
        private static string _sdupPath;

        #endregion
        #region [Properties]

        /// <summary>
        /// This value will be the redirect location for ValroTor all versions if a registry value has been set to
        /// RedirectValroTorContent is set.  If the value is not set or cannot be found in the registry the default 
        /// value is Common Application Data\ValroTor returned
        /// </summary>
        internal string ValroTorFolder
        {
            get
            {
                if (String.IsNullOrEmpty(_valroTorPath))
                {
                    _valroTorPath = _RetrieveValroTorPath();
                }

                return _valroTorPath;
            }
        }


        /// <summary>
        /// This value will be the SDUP subfolder of the redirect location if a registry value has been set to
        /// RedirectSDUPFolder.  If the value is not set or cannot be found in the registry the default 
        /// value is Common Application Data\ValroTor\SDUP returned
        /// </summary>
        internal string SDUPFolder
        {
            get
            {
                if (String.IsNullOrEmpty(_sdupPath))
                {
                    _sdupPath = _RetrieveSDUPPath();
                }

                return _sdupPath;
            }
        }

        #endregion [Properties]

        #region [Private/Protected Methods]

        /// <summary>
        /// The SDUP folder is always a subfolder named SDUP of the redirect or fallback root. For
        /// example, a RedirectSDUPFolder value of D:\Data becomes D:\Data\ and then D:\Data\SDUP;
        /// with no value, it becomes the SDUP subfolder of the common fallback folder.
        /// </summary>
        private string _RetrieveSDUPPath()
        {
            String redirectSDUPFolder = this._GetValueForRedirectContent("RedirectSDUPFolder");
            var redirectValroTorContentPath = ParseRedirectFolder(redirectSDUPFolder);
            return Path.Combine(redirectValroTorContentPath, "SDUP");
        }

        private string _RetrieveValroTorPath()
        {
            String redirectValroTorContentPath = this._GetValueForRedirectContent("RedirectValroTorContent");
            return ParseRedirectFolder(redirectValroTorContentPath);
        }

        /// <summary>
        /// Only an empty value selects the fallback, and any other string, even a relative path, is
        /// returned as given. The fallback ends with a directory separator to match the normalized
        /// registry values.
        /// </summary>
        private static string ParseRedirectFolder(string redirectValroTorContentPath)
        {
            // Falls back to the common application data folder
            const string defaultPath = "ValroTor";

            if (String.IsNullOrEmpty(redirectValroTorContentPath))
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    defaultPath) + Path.DirectorySeparatorChar;
            }

            // Use the registry value
            return redirectValroTorContentPath;
        }

        /// <summary>
        /// Registry.GetValue returns null when the key itself does not exist and the supplied
        /// default when only the value is missing, so both cases end as an empty string here. A
        /// non-empty value gets a trailing separator if it lacks one.
        /// </summary>
        private string _GetValueForRedirectContent(string key)
        {
            //Set up initial default value for redirection and set the registry path for where this is to be checked.
            object defaultValue = String.Empty;
            object redirectResult = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\ValroTor\\SDUP", key, defaultValue);
            if (redirectResult != null)
            {
                string directo = redirectResult.ToString();
                if (!String.IsNullOrEmpty(directo) && !directo.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    return directo + Path.DirectorySeparatorChar;
                }

                return directo;
            }

            return defaultValue.ToString();
        }

        #endregion
    }
}
