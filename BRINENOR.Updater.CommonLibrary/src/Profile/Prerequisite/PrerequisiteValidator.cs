/*
 * Decides whether one prerequisite is met by checking its registry entries and files on this
 * machine. Validate builds a RegistryValidator and a FileValidator over the two lists, and both
 * share the PrerequisiteCache passed in, so an item already in that cache is answered from the
 * stored result. The generic Validator base walks a list under the All or Any rule, while each
 * subclass supplies only the actual check and the cache calls for its item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;

namespace BRINENOR.Updater.CommonLibrary.Profile.Prerequisite
{
    /// <summary>
    /// Validates all prerequistes in this instance
    /// </summary>
    public class PrerequisiteValidator
    {
        private PrerequisiteContent prerequisitecontent;
        /// <summary>
        /// Supplied by the caller and written to during validation, so results outlive this
        /// instance.
        /// </summary>
        private PrerequisiteCache prerequisiteCache;

        public PrerequisiteValidator(
            PrerequisiteContent prerequisitecontent,
            PrerequisiteCache prerequisiteCache)
        {
            this.prerequisitecontent = prerequisitecontent;
            this.prerequisiteCache = prerequisiteCache;
        }

        /// <summary>
        /// In All mode both lists must pass. The &amp;&amp; stops before the files when a registry
        /// entry fails, so those files are neither checked nor cached.
        /// </summary>
        public bool Validate()
        {
            // No content, no item list, or two empty lists count as satisfied.
            if (
                (this.prerequisitecontent == null) ||
                (this.prerequisitecontent.ItemList == null) ||
                ((this.prerequisitecontent.ItemList.RegistryEntries.Count == 0) && (this.prerequisitecontent.ItemList.FileList.Count == 0)))
            {
                return true; // true since there was nothing to validate anyway
            }

            var itemList = this.prerequisitecontent.ItemList;

            // Initialize the validator
            var validationcontext = 
                new RegistryValidator { PrerequisiteCache = this.prerequisiteCache, 
                    ValidationType = this.prerequisitecontent.ValidationType, 
                    CollectionToValidate = itemList.RegistryEntries };
            var generictypevalidator = 
                new FileValidator { PrerequisiteCache = this.prerequisiteCache, 
                    ValidationType = this.prerequisitecontent.ValidationType, 
                    CollectionToValidate = itemList.FileList };
            
            // handle Any validation
            if (this.prerequisitecontent.ValidationType != PrerequisiteValidationType.All)
            {
                // In Any mode an empty side is skipped, because ValidateList on an empty list
                // returns true and would pass the prerequisite by itself. The registry side runs
                // first, and the file side runs only if the registry side fails.
                return ((validationcontext.CollectionToValidate.Count > 0 && validationcontext.ValidateList()) ||
                        (generictypevalidator.CollectionToValidate.Count > 0 && generictypevalidator.ValidateList()));
            }

            // handle All validation
            return (validationcontext.ValidateList() && generictypevalidator.ValidateList());
        }

        /// <summary>
        /// Runs a list under the validation rule and consults the cache before each real check;
        /// subclasses supply Validate and the three cache calls.
        /// </summary>
        private abstract class Validator<T>
        {
            public List<T> CollectionToValidate { get; set; }
            public PrerequisiteCache PrerequisiteCache { get; set; }
            public PrerequisiteValidationType ValidationType { get; set; }

            public abstract void AddValidatedItemToCache(T item, bool validationResult);
            public abstract bool ItemCacheValidationResult(T item);
            public abstract bool IsItemAlreadyValidated(T item);
            protected abstract bool Validate(T item);

            public bool ValidateList()
            {
                if (this.CollectionToValidate == null)
                {
                    return true;
                }

                var allValidated = true;

                foreach (var item in this.CollectionToValidate)
                {
                    var result = this.ValidateItem(item);
                    if (result)
                    {
                        // Any: the first passing item settles the list.
                        if (this.ValidationType.Equals(PrerequisiteValidationType.Any))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        allValidated = false;
                        // All: stop at the first failure. For any other type, every item is
                        // checked and the list passes only if all of them do.
                        if (this.ValidationType.Equals(PrerequisiteValidationType.All))
                        {
                            break;
                        }
                    }
                }

                // In Any mode this is reached only when no item passed; for example, [fail, fail]
                // gives false, while an empty list gives true.
                return allValidated;
            }

            private bool ValidateItem(T item)
            {
                var validationResult = true;

                // Cached results skip the real check, and fresh results are stored so later
                // lookups reuse them.
                if (this.IsItemAlreadyValidated(item))
                {
                    validationResult = this.ItemCacheValidationResult(item);
                }
                else
                {
                    validationResult = this.Validate(item);
                    AddValidatedItemToCache(item, validationResult);
                }

                return validationResult;
            }
        }

        private class RegistryValidator : Validator<RegistryValue>
        {
            /// <summary>
            /// Unique sentinel. Registry.GetValue returns it when the key exists but the named
            /// value does not, and returns null when the key itself is missing.
            /// </summary>
            private readonly object defaultRegValue = new object();

            #region Validator<RegistryValue> Members

            protected override bool Validate(RegistryValue item)
            {
                // An entry with no key has nothing to check and passes.
                if (!string.IsNullOrEmpty(item.Key))
                {
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        var valueFromRegistry = (object)null;
                        valueFromRegistry = Registry.GetValue(item.Key, item.Name, this.defaultRegValue);
                        
                        // Fails when the key or value is missing. When a StringValue is given, the
                        // value read must also equal item.GetValue().
                        if ((valueFromRegistry == null) || valueFromRegistry.Equals(this.defaultRegValue))
                        {
                            return false;
                        }
                        else if (
                            !string.IsNullOrEmpty(item.StringValue) && 
                            (item.GetValue() != null)
                            && !item.GetValue().Equals(valueFromRegistry))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        var keyValue = (object)null;
                        // With no value name only the key's existence matters: null means the key
                        // is missing, while the sentinel still passes.
                        keyValue = Registry.GetValue(item.Key, null, this.defaultRegValue);
                        
                        if (keyValue == null)
                        {
                            return false;
                        }
                    }

                    return true;
                }
                return true;
            }

            public override void AddValidatedItemToCache(RegistryValue item, bool validationResult)
            {
                this.PrerequisiteCache.AddValidatedItemToCache(item, validationResult);
            }

            public override bool ItemCacheValidationResult(RegistryValue item)
            {
                return this.PrerequisiteCache.ItemValidationResult(item);
            }

            public override bool IsItemAlreadyValidated(RegistryValue item)
            {
                return this.PrerequisiteCache.IsItemAlreadyValidated(item);
            }
            #endregion
        }

        private class FileValidator : Validator<UpdaterFile>
        {
            #region Validator<UpdaterFile> Members
            /// <summary>
            /// A null item or one with no destination path passes; otherwise the file must exist.
            /// </summary>
            protected override bool Validate(UpdaterFile item)
            {
                return item == null ||
                       string.IsNullOrEmpty(item.FullDestinationPath) ||
                       File.Exists(item.FullDestinationPath);
            }

            public override void AddValidatedItemToCache(UpdaterFile item, bool validationResult)
            {
                this.PrerequisiteCache.AddValidatedItemToCache(item, validationResult);
            }

            public override bool ItemCacheValidationResult(UpdaterFile item)
            {
                return this.PrerequisiteCache.ItemValidationResult(item);
            }

            public override bool IsItemAlreadyValidated(UpdaterFile item)
            {
                return this.PrerequisiteCache.IsItemAlreadyValidated(item);
            }
            #endregion
        }
    }
}
