/*
 * Remembers prerequisite check outcomes so the same item is not checked twice. Three dictionaries
 * hold results for registry values, files and whole prerequisite contents, each used the same way:
 * IsItemAlreadyValidated asks whether a result is stored, AddValidatedItemToCache stores the first
 * result and ignores later ones, and ItemValidationResult returns the stored result.
 */
using BRINENOR.Updater.CommonLibrary.Profile;
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.Profile.Prerequisite
{
    public class PrerequisiteCache
    {
        private Dictionary<RegistryValue, bool> prerequisiteCacheRegistry;
        /// <summary>
        /// Keyed by FullDestinationPath, so two UpdaterFile objects with the same path share one
        /// result.
        /// </summary>
        private Dictionary<string, bool> prerequisiteCacheFile;
        private Dictionary<PrerequisiteContent, bool> prerequisiteContentCacheStore;

        public PrerequisiteCache()
        {
            // Registry entries are matched by KeyValueRegistryComparer rather than by
            // RegistryValue's own equality.
            this.prerequisiteCacheRegistry = new Dictionary<RegistryValue, bool>(new KeyValueRegistryComparer());
            this.prerequisiteCacheFile = new Dictionary<string, bool>();
            // Relies on PrerequisiteContent's Equals and GetHashCode, which compare the messages,
            // the item checksum and the validation type.
            this.prerequisiteContentCacheStore = new Dictionary<PrerequisiteContent, bool>();
        }

        public void AddValidatedItemToCache(UpdaterFile updaterFile, bool validationresult)
        {
            // The already-validated check keeps Dictionary.Add from throwing on a duplicate key.
            // Files without a destination path are never cached.
            if ((false == this.IsItemAlreadyValidated(updaterFile)) && (false == string.IsNullOrEmpty(updaterFile.FullDestinationPath)))
            {
                this.prerequisiteCacheFile.Add(updaterFile.FullDestinationPath, validationresult);
            }
        }

        public void AddValidatedItemToCache(RegistryValue registryValue, bool validationresult)
        {
            if (false == this.IsItemAlreadyValidated(registryValue))
            {
                this.prerequisiteCacheRegistry.Add(registryValue, validationresult);
            }
        }

        public void AddValidatedItemToCache(PrerequisiteContent prerequisiteContent, bool validationresult)
        {
            if (false == this.IsItemAlreadyValidated(prerequisiteContent))
            {
                this.prerequisiteContentCacheStore.Add(prerequisiteContent, validationresult);
            }
        }

        public bool IsItemAlreadyValidated(UpdaterFile updaterFile)
        {
            if (string.IsNullOrEmpty(updaterFile.FullDestinationPath))
            {
                // Files with no destination path count as never validated, so they are checked
                // again every time.
                return false;
            }
            else
            {
                return this.prerequisiteCacheFile.ContainsKey(updaterFile.FullDestinationPath);
            }
        }

        public bool IsItemAlreadyValidated(RegistryValue registryValue)
        {
            return this.prerequisiteCacheRegistry.ContainsKey(registryValue);
        }

        public bool IsItemAlreadyValidated(PrerequisiteContent prerequisiteContent)
        {
            return this.prerequisiteContentCacheStore.ContainsKey(prerequisiteContent);
        }

        public bool ItemValidationResult(RegistryValue registryValue)
        {
            // Returns false both for an uncached item and for a cached failure; only
            // IsItemAlreadyValidated tells the two apart.
            return ((true == this.IsItemAlreadyValidated(registryValue)) && (true == this.prerequisiteCacheRegistry[registryValue]));
        }

        public bool ItemValidationResult(UpdaterFile updaterFile)
        {
            return ((true == this.IsItemAlreadyValidated(updaterFile)) && (true == this.prerequisiteCacheFile[updaterFile.FullDestinationPath]));
        }

        public bool ItemValidationResult(PrerequisiteContent prerequisiteContent)
        {
            return ((true == this.IsItemAlreadyValidated(prerequisiteContent)) && (true == this.prerequisiteContentCacheStore[prerequisiteContent]));
        }
    }
}
