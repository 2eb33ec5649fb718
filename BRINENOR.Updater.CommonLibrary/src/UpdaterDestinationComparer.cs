using System;
using System.Collections;
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary
{
    public class UpdaterDestinationComparer : IEqualityComparer<UpdaterFile>
    {
        private readonly CaseInsensitiveComparer comparer = CaseInsensitiveComparer.DefaultInvariant;

        public bool Equals(UpdaterFile x, UpdaterFile y)
        {
            // Full destination paths are compared ignoring case. When x has no destination path,
            // the source paths are compared instead.
            if (!string.IsNullOrEmpty(x.FullDestinationPath))
            {
                return comparer.Compare(x.FullDestinationPath, y.FullDestinationPath) == 0;
            }
            return comparer.Compare(x.SourceRawPath, y.SourceRawPath) == 0;
        }

        public int GetHashCode(UpdaterFile obj)
        {
            if (!string.IsNullOrEmpty(obj.FullDestinationPath))
            {
                // Lowercasing follows the case-insensitive Equals, so paths differing only in case
                // share a hash.
                return obj.FullDestinationPath.ToLower().GetHashCode();
            }
            else if (!string.IsNullOrEmpty(obj.SourceRawPath))
            {
                return obj.SourceRawPath.ToLower().GetHashCode();
            }

            return 0;
        }
    }
}
