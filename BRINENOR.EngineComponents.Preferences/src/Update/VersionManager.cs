/*
 * Runs one-time migration steps on stored preferences, each tied to a version. Update picks the
 * steps newer than the version recorded in the current user's registry and no newer than the
 * calling assembly's version. It runs them in ascending order through TryDoUpdate and DoUpdate and
 * records each finished version, so a later run resumes after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Preferences.Business;

namespace BRINENOR.EngineComponents.Preferences.Update
{
    public static class VersionManager
    {
        public static void Update(ShopperType shopperType)
        {
            Version versionCurrent;
            Version versionPrevious;

            var versionList = new List<Version>();

            // Each version added here needs a matching case in DoUpdate, or its step returns false
            // and halts the run.
            versionList.Add(new Version(1, 7, 1));

            versionList.Sort((x, y) => x.CompareTo(y));

            try
            {
                versionPrevious = new System.Version(RegistryManager.GetStringValue(Registry.CurrentUser, Constants.AddinConfigurationKey, "VersionUpdate"));
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
                // A missing or unparsable registry value lands here, so every step above 1.7.0
                // counts as pending.
                versionPrevious = new Version(1, 7, 0);
            }
            try
            {
                    versionCurrent = Assembly.GetCallingAssembly().GetName().Version;
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
                versionCurrent = versionList.Last();
            }

            var updateVersionlist = versionList.Where(u => u.CompareTo(versionPrevious) > 0 && u.CompareTo(versionCurrent) <= 0);

            foreach (Version entry in updateVersionlist)
            {
                // Three parts match the case labels in DoUpdate.
                var versionToUpdateToString = entry.ToString(3);

                // A failed step stops the loop unrecorded, so it and all later steps are retried
                // on the next call.
                if (TryDoUpdate(versionToUpdateToString))
                {
                    RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(Constants.AddinConfigurationKey.Substring(1), RegistryKeyPermissionCheck.ReadWriteSubTree);

                    // Written after each step, so a later failure does not cause earlier steps to
                    // run again.
                    registryKey.SetValue("VersionUpdate", versionToUpdateToString, RegistryValueKind.String);
                }
                else break;
            }

        }

        private static Logger logger = LogManager.GetCurrentClassLogger();


        private static bool TryDoUpdate(string versiontoUpdateTo)
        {
            // Exceptions and false results from DoUpdate both end as a logged false.
            try
            {
                if (DoUpdate(versiontoUpdateTo))
                    return true;
                else
                    logger.LogDebugX("Update failed, version: " + versiontoUpdateTo);
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e, $"Error Update failed, version:{versiontoUpdateTo}");
            }

            return false;
        }

        private static bool DoUpdate(string versiontoUpdateTo)
        {
            switch (versiontoUpdateTo)
            {
                case "1.7.1":
                    Preferences.Business.Preferences.AddOptionTag(ShopperType.CompanyPc_Dfiling);
                    Preferences.Business.Preferences.AddOptionTag(ShopperType.CompanyPc_Reporting);
                    break;

                default:
                    return false;
            }

            return true;
        }
    }
}
