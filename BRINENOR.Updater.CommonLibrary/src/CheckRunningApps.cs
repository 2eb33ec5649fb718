/*
 * Decides whether an update may proceed by finding which running desktop applications must be
 * closed first. CheckForRunningApp rebuilds the shared list on each call: it maps running
 * processes to display names, maps the files being updated to the applications they require
 * restarted through the regex table restartRequiredFilterList, and keeps the names found in both.
 * UpdateCanContinue and RunningAppsToCloseList reflect only the last call, so CheckForRunningApp
 * must run before either is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRINENOR.Updater.CommonLibrary
{
    public class CheckRunningApps
    {
        #region [Contants]
        public const string OutlookProcess = "OUTLOOK";
        public const string PowerpointProcess = "POWERPNT";
        public const string WordProcess = "WINWORD";
        public const string ExcelProcess = "EXCEL";

        public const string OutlookDisplayName = "Microsoft Outlook";
        public const string PowerpointDisplayName = "Microsoft PowerPoint";
        public const string WordDisplayName = "Microsoft Word";
        public const string ExcelDisplayName = "Microsoft Excel";
        #endregion

        #region [privatefields]
        private List<string> runningAppsList = new List<string>();
        #endregion

        #region [Properties]
        /// <summary>
        /// Returns the live internal list, not a copy; a caller that changes it also changes
        /// UpdateCanContinue.
        /// </summary>
        public List<string> RunningAppsToCloseList
        {
            get { return runningAppsList; }
        }

        public bool UpdateCanContinue
        {
            get { return runningAppsList.Count == 0; }
        }

        public static IDictionary<string, IList<string>> RestartRequiredFilterList
        {
            get { return CheckRunningApps.restartRequiredFilterList; }
        }
        #endregion

        #region [Constructors]

        public CheckRunningApps()
        {
        }
        #endregion

        #region [Function]

        /// <summary>
        /// Intersect yields each name once, so two instances of the same process produce one entry,
        /// and the order follows the running-process list.
        /// </summary>
        public void CheckForRunningApp(IEnumerable<UpdaterFile> currentFiles)
        {
            runningAppsList.Clear();

            IList<string> officeProcessList = GetRunningOfficeProcesses();
            IList<string> filteredOfficeProcessList = GetRequestedApps(currentFiles);

            runningAppsList.AddRange(officeProcessList.Intersect(filteredOfficeProcessList));
        }

        /// <summary>
        /// ProcessName has no extension and is upper-cased before the switch, so case does not
        /// matter; processes other than the four constant names are ignored.
        /// </summary>
        private IList<string> GetRunningOfficeProcesses()
        {
            IList<string> officeProcessList = new List<string>();
            foreach (Process process in Process.GetProcesses())
            {
                switch (process.ProcessName.ToUpper())
                {
                    case OutlookProcess:
                        officeProcessList.Add(OutlookDisplayName);
                        break;
                    case PowerpointProcess:
                        officeProcessList.Add(PowerpointDisplayName);
                        break;
                    case WordProcess:
                        officeProcessList.Add(WordDisplayName);
                        break;
                    case ExcelProcess:
                        officeProcessList.Add(ExcelDisplayName);
                        break;
                }
            }

            return officeProcessList;
        }

        /// <summary>
        /// Each key of the filter table is compiled with IgnoreCase and tested against every file's
        /// SourceRawPath, and a match adds all display names for that key. For example, a path
        /// ending in addin.ppam matches the second key and adds PowerpointDisplayName. An empty
        /// sequence returns an empty list without building any regex.
        /// </summary>
        private IList<string> GetRequestedApps(IEnumerable<UpdaterFile> currentFiles)
        {
            List<string> requestedAppsList = new List<string>();
            if (currentFiles.Count() > 0)
            {
                Regex regex;
                foreach (string appFilterKey in RestartRequiredFilterList.Keys)
                {
                    regex = new Regex(appFilterKey, RegexOptions.IgnoreCase);
                    foreach (UpdaterFile updaterFile in currentFiles)
                    {
                        if (regex.IsMatch(updaterFile.SourceRawPath))
                        {
                            requestedAppsList.AddRange(CheckRunningApps.RestartRequiredFilterList[appFilterKey]);
                        }
                    }
                }
                return requestedAppsList.Distinct().ToList();
            }
            return requestedAppsList;
        }
        #endregion

        /// <summary>
        /// Keys are regular expressions on SourceRawPath. Values are the display names, in the same
        /// strings GetRunningOfficeProcesses produces, that must be closed when a matching file is
        /// updated. The first and third keys allow zero to two backslashes before and after the
        /// fixed folder names.
        /// </summary>
        private static IDictionary<string, IList<string>> restartRequiredFilterList = new Dictionary<string, IList<string>>()
        {
            {@"^[\\]{0,2}OFFICE\\USERTEMPLATES[\\]{0,2}NORMALMAIL.DOTM$", new List<string>(){OutlookDisplayName, WordDisplayName}},
            {@"^.*.PPAM$", new List<string>(){PowerpointDisplayName}},
            {@"^[\\]{0,2}WORD\\STARTUP[\\]{0,2}.*$", new List<string>(){OutlookDisplayName, WordDisplayName}}
        };
    }
}
