/*
 * Holds one repository's connection settings and acts as its own equality comparer. Two items are
 * equal only when both are valid, their type, name, URL and user name match ignoring case, and
 * their passwords match exactly. GetHashCode hashes the same fields under the same case rules, so
 * equal items share a hash. RepositoryKey is a separate, case-sensitive hash turned into text.
 */
using System;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public class RepositoryItemApi: IEqualityComparer<RepositoryItemApi>
    {
        /// <summary>
        /// Starts every string as empty so IsValid and the comparers never see null; Wrapper stays
        /// null.
        /// </summary>
        public RepositoryItemApi()
        {
            Type = string.Empty;
            RepositoryName = string.Empty;
            Url = string.Empty;
            Username = string.Empty;
            Pass = string.Empty;
            ApiKey = string.Empty;
            ApiSecret = string.Empty;
            ImageThumbnailSize = string.Empty;
            ImageInsertSize = string.Empty;
            Wrapper = null;
          }
        /// <summary>
        /// Does not chain to the default constructor, so an empty dictionary leaves every property
        /// null. Otherwise each listed key must be present, because the indexer throws
        /// KeyNotFoundException on a missing one; Wrapper is not set here.
        /// </summary>
        public RepositoryItemApi(Dictionary<string, string> registryValues)
        {
            if (registryValues.Count == 0)
                return;

            this.Type = registryValues["type"];
            this.RepositoryName = registryValues["repositoryname"];
            this.Url = registryValues["url"];
            this.Username = registryValues["username"];
            this.Pass = registryValues["pass"];
            this.ApiKey = registryValues["apikey"];
            this.ApiSecret = registryValues["apisecret"];
            ImageThumbnailSize = registryValues["imagethumbnailsize"];
            ImageInsertSize = registryValues["imageinsertsize"];            
        }

        public string ApiKey { get; set; }

        public string ApiSecret { get; set; }
        
        public string Pass { get; set; }

        public string Type { get; set; }

        public string Url { get; set; }

        public string Username { get; set; }

        public string RepositoryName { get; set; }

        public object Wrapper { get; set; }

        public string ImageThumbnailSize { get; set; }

        public string ImageInsertSize { get; set; }

        /// <summary>
        /// Requires seven fields to be non-blank; the two image sizes and Wrapper are not checked.
        /// </summary>
        public bool IsValid {
            get {                
                if (string.IsNullOrWhiteSpace(this.Url) ||
                    string.IsNullOrWhiteSpace(this.Type) || 
                    string.IsNullOrWhiteSpace(this.RepositoryName) || 
                    string.IsNullOrWhiteSpace(this.Pass) ||
                    string.IsNullOrWhiteSpace(this.Username) ||
                    string.IsNullOrWhiteSpace(this.ApiKey) ||
                    string.IsNullOrWhiteSpace(this.ApiSecret))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }        

        /// <summary>
        /// ApiKey and ApiSecret must be non-blank on both sides but are not compared with each
        /// other. Only the user name, ignoring case, and the password, compared exactly by ordinal,
        /// decide the result.
        /// </summary>
        private bool EqualsCredentials(RepositoryItemApi x, RepositoryItemApi y)
        {
            if (string.IsNullOrWhiteSpace(x.Username) || 
                string.IsNullOrWhiteSpace(y.Username) ||
                string.IsNullOrWhiteSpace(x.Pass) ||
                string.IsNullOrWhiteSpace(y.Pass) ||
                string.IsNullOrWhiteSpace(x.ApiKey) ||
                string.IsNullOrWhiteSpace(y.ApiKey) ||
                string.IsNullOrWhiteSpace(x.ApiSecret) ||
                string.IsNullOrWhiteSpace(y.ApiSecret))
            {
                return false;
            }

            return x.Username.Equals(y.Username, StringComparison.OrdinalIgnoreCase) && x.Pass.Equals(y.Pass);
        }
        /// <summary>
        /// Null or invalid arguments compare unequal, so an invalid item is not equal even to
        /// itself.
        /// </summary>
        public bool Equals(RepositoryItemApi x, RepositoryItemApi y)
        {
            if (x == null || y == null)
            {
                return false;
            }
            else if (!x.IsValid || !y.IsValid)
            {
                return false;
            }

            return x.Type.Equals(y.Type, StringComparison.OrdinalIgnoreCase) &&
                x.RepositoryName.Equals(y.RepositoryName, StringComparison.OrdinalIgnoreCase) &&
                x.Url.Equals(y.Url, StringComparison.OrdinalIgnoreCase) &&
                this.EqualsCredentials(x, y);
        }

        /// <summary>
        /// This is the decimal text of a case-sensitive hash, so it changes whenever Type, RepositoryName,
        /// Url, Username or Pass changes.
        /// </summary>
        public string RepositoryKey
        {
            get
            {
                // Int32.GetHashCode returns the value itself, so the text is the decimal form of
                // the XOR of the five string hashes.
                return (GetHCode(this.Type) ^
                        GetHCode(this.RepositoryName) ^
                        GetHCode(this.Url) ^
                        GetHCode(this.Username) ^
                        GetHCode(this.Pass)).GetHashCode().ToString();
            }
        }

        /// <summary>
        /// Uses case-insensitive hashes wherever Equals ignores case and an exact hash for Pass, so
        /// equal items get equal hashes; a null item gives 0.
        /// </summary>
        public int GetHashCode(RepositoryItemApi obj)
        {
            if (obj == null)
            {
                return 0;
            }

            return (GetHCodeIgnoreCase(obj.Type) ^
                    GetHCodeIgnoreCase(obj.RepositoryName) ^
                    GetHCodeIgnoreCase(obj.Url) ^
                    GetHCodeIgnoreCase(obj.Username) ^
                    GetHCode(obj.Pass)).GetHashCode();
        }

        private int GetHCodeIgnoreCase(string obj)
        {
            return obj == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }

        private int GetHCode(string obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}
