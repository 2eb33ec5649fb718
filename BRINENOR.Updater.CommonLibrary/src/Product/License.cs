/*
 * Stores which product identifiers and special-folder filters a license grants, and moves that
 * data between memory and a compressed XML file on disk. Load decompresses the file into a
 * temporary file and deserializes it with XmlSerializer. Save runs the same steps in reverse, and
 * both delete the temporary file whatever happens. The parameterless Load tries the user settings
 * folder first and then the folder of the executing assembly. GetLicenseHolder and
 * IsCustomProfileLicensed reload the license from disk on every call, so they reflect the file as
 * it is at that moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary.Product
{
    /// <summary>
    /// This class reads the clf.slf file and deserializes it to a License object.
    /// </summary>
    public class License
    {
        /// <summary>
        /// These identifiers are the values looked up in Applications by IsApplicationEnabled and
        /// added by RegisterApp; the custom profile one is the value checked by
        /// IsCustomProfileLicensed.
        /// </summary>
        public const string FULiteIdentifier = "{E53FE497-9C51-446A-88E5-5743ACEF69B0}";
        public const string FUEnterpriseIdentifier = "{AEAD041F-2CD4-4E4F-9CD7-92165540E4F5}";
        public const string FUEnterpriseIdentifierCustomProfile = "{7033765F-7618-4D67-BDE4-95F07BDB159B}";
        public const string FUAdminIdentifier = "{CBF58C3A-F6B4-46A6-9362-31FD44F9F3EA}";
        public const string FUAdminPublishIdentifier = "{93294463-06A5-45F2-9ED9-6E67B2B63E43}";//SDUP Admin only publish option
        public const string FUAdminDomainIdentifier = "{E303C21C-E5DD-4EBD-92B2-EF5B3A840AD1}";

        public const string LicenseFileName = "clf.slf";
        /// <summary>
        /// Evaluated once when the type is first used, so UploadLicense and the parameterless Load
        /// keep using the folder captured at that moment.
        /// </summary>
        static string defaultLicensePath = SDHelper.PathCombine(ApplicationSettings.UserSettingsFolder, LicenseFileName);
        static string defaultLicenseFolder = ApplicationSettings.UserSettingsFolder;

        public List<SpecialFoldersFilter> FolderFilters
        {
            // The getter always returns the same instance-owned list, which is never null; the
            // setter discards whatever it is given.
            get { return folderFilters; }
            set { }
        }

        private List<SpecialFoldersFilter> folderFilters = new List<SpecialFoldersFilter>();

        public List<String> Applications { get; set; }
        public string Company { get; set; }

        /// <summary>
        /// Check if the application is enabled in the license
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public bool IsApplicationEnabled(string appId)
        {
            // A license deserialized without an Applications element leaves this null, which
            // counts as no application enabled.
            if (this.Applications == null)
                return false;
            
            return this.Applications.Contains(appId);

        }

        /// <summary>
        /// Add the application to the license
        /// </summary>
        /// <param name="appId"></param>
        public void RegisterApp(string appId)
        {
            if (this.Applications == null)
            {
                this.Applications = new List<string>();
            }
            // The membership check keeps each identifier at most once, so registering the same one
            // twice leaves a single entry.
            if (!IsApplicationEnabled(appId))
                this.Applications.Add(appId);
        }

        /// <summary>
        /// Remove the application from the license
        /// </summary>
        /// <param name="appId"></param>
        public void UnregisterApp(string appId)
        {
            // Going through IsApplicationEnabled also covers a null Applications list, so
            // unregistering on a license with no applications does nothing.
            if (IsApplicationEnabled(appId))
            {
                this.Applications.Remove(appId);
            }
        }

        public IList<string> AvailableFinalFolders
        {
            get
            {
                // The join keeps the order of DefaultFinalFolders and yields only names that have
                // an enabled filter with the same FolderName. A folder with two enabled matching
                // filters appears twice, and a folder with no filter is left out.
                var result = (from c in ProfileFolder.DefaultFinalFolders
                              join lf in this.FolderFilters on c equals lf.FolderName
                              where lf.Enabled == true
                              select c).ToList();
                return result;
            }
        }

        /// <summary>
        /// Reads the clf.slf file and deserializes it to a License.
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public static License Load(string folderPath)
        {
            // GetTempFileName creates an empty file that Decompress fills; the finally block
            // deletes it even when the license file is missing.
            string tempPath = Path.GetTempFileName();
            string filePath = SDHelper.PathCombine(folderPath, LicenseFileName);
            License license = null;

            try
            {
                // A missing file or any decompression or XML error yields null, and errors are
                // logged rather than thrown, so callers must treat null as no license.
                if (File.Exists(filePath))
                {
                    Compressor.Default.Decompress(filePath, tempPath);
                    license = Deserialize(tempPath);
                }
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            finally
            {
                File.Delete(tempPath);
            }

            return license;
        }
        public static License Load()
        {
            // A null from the default folder covers both a missing and an unreadable file, and
            // either way the executing folder is tried next.
            var result = Load(defaultLicenseFolder);
            if (result != null)
                return result;
            //try again to load it from the executing folder
            string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Load(folderPath);
        }

        /// <summary>
        /// Serialize the License object and save it to the clf.slf filepath.
        /// </summary>
        /// <param name="license">License object to be save</param>
        /// <param name="folderPath">The folder path of the clf.slf file</param>
        public static void Save(License license, string folderPath)
        {
            // The XML is written to a temporary file first so that Compress can produce the final
            // file from a finished source.
            string tempPath = Path.GetTempFileName();
            string filePath = SDHelper.PathCombine(folderPath, LicenseFileName);

            try
            {
                Serialize(license, tempPath);
                Compressor.Default.Compress(tempPath, filePath);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                // Unlike Load, failures are logged and then rethrown wrapped, so callers learn
                // that the license was not saved.
                throw new Exception("Unable to save license file.", ex);
            }
            finally
            {
                File.Delete(tempPath);
            }
        }

        /// <summary>
        /// Copies the given file byte for byte over the default license path, so it must already be
        /// in the compressed form Load expects. Returns false if the source is missing or the copy
        /// throws.
        /// </summary>
        public static bool UploadLicense(string targetPath)
        {
            if (File.Exists(targetPath))
            {
                try
                {
                    File.Copy(targetPath, defaultLicensePath, true);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public static string GetLicenseHolder()
        {
            try
            {
                var license = Load();
                if (license != null)
                {
                    // Null means no license could be loaded, while an empty string means a license
                    // exists but has no Company value.
                    return license.Company == null ? string.Empty : license.Company;
                }
                return null;
            }catch(Exception){
                return null;
            }
        }

        /// <summary>
        /// Checks if the license support the custom profile.
        /// </summary>
        /// <returns></returns>
        public static bool IsCustomProfileLicensed()
        {
            License currentLicense = License.Load();
            // Reads the license from disk on each call, and a missing license counts as not
            // licensed.
            return (currentLicense != null && currentLicense.IsApplicationEnabled(FUEnterpriseIdentifierCustomProfile));
        }
        /// <summary>
        /// Deserilize teh License content from the file xml
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static License Deserialize(string filePath)
        {
            var serializer = new XmlSerializer(typeof(License));
            StreamReader sr = null;
            License result = null;

            try
            {
                sr = new StreamReader(filePath);
                // Exceptions from reading or deserializing are not caught here; they reach the
                // catch in Load.
                result = (License)serializer.Deserialize(sr);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }

            return result;
        }
        
        /// <summary>
        /// Serialize the license object to the file path
        /// </summary>
        /// <param name="license"></param>
        /// <param name="filePath"></param>
        private static void Serialize(License license, string filePath)
        {
            var serializer = new XmlSerializer(typeof(License));
            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(filePath);
                // This is the uncompressed XML that Save then compresses into the license file.
                serializer.Serialize(sw, license);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }
    }

    public class Signature
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the type.
        /// </summary>
        public Signature()
        {
        }

        public string HashValue { get; set; }    
    }
}
