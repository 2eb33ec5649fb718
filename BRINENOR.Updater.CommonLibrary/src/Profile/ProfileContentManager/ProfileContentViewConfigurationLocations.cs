/*
 * Gives the Locations base class the search pattern used to find custom profile content view
 * files.
 */
using BRINENOR.Updater.CommonLibrary.Profile.Base;
using System.Text;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileContentManager
{
    public class ProfileContentViewConfigurationLocations : Locations
    {
        public const string ProfileContentViewFileNameNoExtension = "profileContentcustomView";
        public const string ProfileContentViewFileExtension = ".xsdp";

        private const string ProfileContentViewConfigurationSearchPattern = ProfileContentViewFileNameNoExtension + "*.xml";


        /// <summary>
        /// The built value equals the pattern constant, profileContentcustomView*.xml. The ".xsdp"
        /// extension plays no part in the search.
        /// </summary>
        protected override string FileSearchPattern
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(ProfileContentViewFileNameNoExtension);
                sb.Append("*");
                sb.Append(".xml");
                return sb.ToString();
            }
        }
    }
}
