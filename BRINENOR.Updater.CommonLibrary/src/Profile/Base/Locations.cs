/*
 * Gives derived classes a list of files found in four fixed settings folders, matched by a search
 * pattern that each subclass supplies. The constructor builds the folder-to-pattern map and scans
 * it straight away, so both lists stay fixed for the life of the object. RegistryLocations
 * separately pairs the current-user and local-machine roots with one shared subkey path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Encryption;


namespace BRINENOR.Updater.CommonLibrary.Profile.Base
{
    public abstract class Locations
    {
        protected readonly Dictionary<String, String> commonLocations;
        protected readonly List<String> commonLocationsFileList;


        /// <summary>
        /// Read inside the base constructor before the derived constructor body runs, so an
        /// override must not rely on fields that the derived constructor sets.
        /// </summary>
        protected abstract string FileSearchPattern { 
            get;
        }

        public Locations()
        {
            // The collection initializer calls Add, so the constructor throws if two of these
            // settings resolve to the same folder string.
            commonLocations = new Dictionary<String, String>() 
            {
                { ApplicationSettings.CommonSettingsFolder,FileSearchPattern },
                { ApplicationSettings.UserSettingsFolder, FileSearchPattern },
                { ApplicationSettings.AppDataSettingsFolder, FileSearchPattern },               
                { ApplicationSettings.ExecutingFolder, FileSearchPattern }
            };

            commonLocationsFileList = GetCommonLocationFileList();
        }

        public Dictionary<String, String> CommonLocations
        {
            get { return commonLocations; }
        }

        public List<String> CommonLocationsFileList
        {
            get { return commonLocationsFileList; }
        }

        protected List<String> GetCommonLocationFileList()
        {
            List<String> result = new List<string>();

            foreach (var location in commonLocations)
            {
                // Files are collected in dictionary enumeration order, and a file is listed once
                // for each scanned folder that contains it.
                result.AddRange(GetFileList(location.Key, location.Value));
            }

            return result;
        }

        protected static List<String> GetFileList(string directoryPath, string searchPattern)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);

            // A folder that does not exist adds nothing rather than throwing, and only files
            // directly inside it are matched.
            if (directoryInfo.Exists)
            {
                var files = directoryInfo.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
                return (from fi in files
                        select fi.FullName).ToList();
            }

            return new List<string>();
        }
    }

    public class RegistryLocations
    {
        public const string GalranoSDUPRegKey = @"SOFTWARE\ValroTor\SDUP";
        private Dictionary<RegistryKey, string> defaultRegistryLocations;

        public Dictionary<RegistryKey, string> DefaultRegistryLocations
        {
            get { return defaultRegistryLocations; }
        }

        public RegistryLocations()
        {
            // Both roots map to the same subkey, so callers look in the per-user and the
            // machine-wide copies.
            defaultRegistryLocations = new Dictionary<RegistryKey, string>{
                { Registry.CurrentUser, GalranoSDUPRegKey }, 
                { Registry.LocalMachine, GalranoSDUPRegKey }
            };
        }
    }
}
