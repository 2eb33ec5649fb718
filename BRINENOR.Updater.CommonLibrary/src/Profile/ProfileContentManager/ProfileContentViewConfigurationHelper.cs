/*
 * Reports whether any view configuration in a list no longer matches its stored checksum, by
 * serializing each entry again and hashing the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileContentManager
{
    public class ProfileContentViewConfigurationHelper
    {
        public static bool InvalidCheckSum(List<ProfileContentViewConfiguration> profileContentViewConfig)
        {
            // The first mismatch returns true at once. An empty list returns false.
            foreach (ProfileContentViewConfiguration x in profileContentViewConfig)
            {
                string oldCheckSum = x.CheckSum;
                Stream stream = new MemoryStream();
                HelperFunctions.SaveToStreamDataContractSerializer<ProfileContentViewConfiguration>(x, stream);
                string currentCheckSum = HelperFunctions.CheckSum(stream);

                if (!String.Equals(oldCheckSum, currentCheckSum))
                    return true;
            }
            return false;
        }
    }
}
