/*
 * Holds one priority location, given either as a folder path or as a registry key, with the other
 * left null. The two-argument constructors also set IsMapped to true and record the ShopperType.
 * The one-argument constructors leave IsMapped false and ShopperType at its default value. All
 * four properties have private setters, so they are fixed once the constructor has run.
 */
using Microsoft.Win32;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public class Priority
    {
        private string path;
        private RegistryKey registryKey;
        private bool isMapped;
        private ShopperType shopperType;

        public Priority(string path)
        {
            this.Path = path;
        }

        public Priority(RegistryKey key)
        {
            this.RegistryKey = key;
        }

        /// <summary>
        /// Chains to the path constructor so that Path is set before the mapping fields.
        /// </summary>
        public Priority(string path, ShopperType shopperType): this(path)
        {
            this.IsMapped = true;
            this.ShopperType = shopperType;
        }

        public Priority(RegistryKey key, ShopperType shopperType): this(key)
        {
            this.IsMapped = true;
            this.ShopperType = shopperType;
        }

        public string Path
        {
            get { return this.path; }
            private set { this.path = value; }
        }

        public RegistryKey RegistryKey
        {
            get { return this.registryKey; }
            private set { this.registryKey = value; }
        }

        public bool IsMapped
        {
            get { return this.isMapped; }
            private set { this.isMapped = value; }
        }

        public ShopperType ShopperType
        {
            get { return this.shopperType; }
            private set { this.shopperType = value; }
        }
    }
}
