/*
 * Holds a profile's display name, path and published path, with a comparer that treats two
 * locations as equal when their Path strings match exactly and case-sensitively.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileManager
{
    using System.Collections.Generic;

    public class ProfileLocation
    {
        public string DisplayName { get; set; }

        public string Path { get; set; }

        public string PublishedPath { get; set; }
    }

    public class ProfileLocationEqualityComparer : IEqualityComparer<ProfileLocation>
    {
        public bool Equals(ProfileLocation x, ProfileLocation y)
        {
            return string.Equals(x.Path, y.Path);
        }

        public int GetHashCode(ProfileLocation obj)
        {
            // A null location or a null or empty path hashes to 0.
            if (obj != null && !string.IsNullOrEmpty(obj.Path))
            {
                return obj.Path.GetHashCode();
            }

            return 0;
        }
    }
}
