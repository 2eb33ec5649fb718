using System;
using System.Collections;
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary
{
    public class UpdaterComparer : IEqualityComparer<UpdaterFile>
    {
        private readonly CaseInsensitiveComparer comparer = CaseInsensitiveComparer.DefaultInvariant;
        /// <summary>
        /// Equality check of objects where paths or md5 differ
        /// </summary>
        public bool Equals(UpdaterFile x, UpdaterFile y)
        {
            // Equal only when the archive flag and the source path match (ordinal, case-sensitive)
            // and the checksum for that kind matches: zipped for archives, unzipped otherwise.
            if (x.IsArchive != y.IsArchive || !string.Equals(x.SourceRawPath, y.SourceRawPath))
                return false;
            if (x.IsArchive)
            {
                return x.ZippedCheckSum == y.ZippedCheckSum;
            }
            else
            {
                return x.CheckSum == y.CheckSum;
            }
        }

        /// <summary>
        /// Hash on checksum, to avoid Collection already contains an element error
        /// </summary>
        public int GetHashCode(UpdaterFile obj)
        {
            // Hashes only the checksum that Equals compares, so equal items always share a hash. A
            // null or empty checksum hashes to 0.
            if (obj.IsArchive)
            {
                if (string.IsNullOrEmpty(obj.ZippedCheckSum))
                {
                    return 0;
                }
                return obj.ZippedCheckSum.GetHashCode();
            }
            else
            {
                if (string.IsNullOrEmpty(obj.CheckSum))
                {
                    return 0;
                }
                return obj.CheckSum.GetHashCode();
            }
        }
    }
}
