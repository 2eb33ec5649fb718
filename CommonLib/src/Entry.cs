/*
 * Builds the ribbon XML for an Office add-in and dispatches its button clicks from static state.
 * MakeRibbon stores the application code, product name and window callback, then calls Prebuild.
 * Prebuild reads the license and folder settings from the registry and expands %…% placeholders.
 * It then passes the content folders to FileHandling, loads the module configuration into _config
 * and checks the license. After that, FinalRibbonMods patches the template, LanguageHandling is
 * built, and RibbonHandling writes the result to a per-user path. The path properties and
 * ButtonClick all rely on Prebuild having filled the folder fields and _config first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using CommonLib.Enum;
using CommonLib.GUI;
using CommonLib.Interfaces;
using Microsoft.Win32;

namespace CommonLib
{
    public class Entry
    {
        /// <summary>
        /// Module configuration returned by RibbonModules.ReadModules in Prebuild; ButtonClick
        /// walks its descendants, so it must be filled before any click is handled.
        /// </summary>
        public static XDocument _config;
        /// <summary>
        /// Written only by CheckLicense, holding the last License.Check result.
        /// </summary>
        private static bool _validLicense = false;
        /// <summary>
        /// Expanded RootFolder from the registry; GetRootFolder and every path built on it are
        /// null-based until Prebuild has run.
        /// </summary>
        private static string _programData = null;
        /// <summary>
        /// Filled lazily on the first read of GetUnpackDirectory.
        /// </summary>
        private static string _unpackDirectory = null;
        
        /// <summary>
        /// Maps lower-case placeholders such as "%appdata%" to real special-folder paths; keys are
        /// lower case because registry strings are lower-cased before replacement.
        /// </summary>
        internal static Dictionary<string, string> MapDirs;
        /// <summary>
        /// These three folders are UserRootFolder with "\Temp", "\Modules" and "\Logs" appended.
        /// </summary>
        internal static string UserTempFolder;
        internal static string UserConfigurationFolder;
        internal static string UserLogFolder;
        
        /// <summary>
        /// Language registry value from the same hive as ClientName, or "OFFICE" when none is
        /// found.
        /// </summary>
        internal static string LanguagePref;
        internal static string ProductName;
        /// <summary>
        /// Application code as defined in AppEnum, set by MakeRibbon and read by GetShowInAppName.
        /// </summary>
        internal static int App;
        internal static Func<int> NativeWindowPointer;
        
        /// <summary>
        /// Cache for GetShowInAppName.
        /// </summary>
        private static string _showApp;

        private static Func<string, KeyValuePair<string, string>, string> _itemSearchFunc;
        private static Func<string, KeyValuePair<string, string>, string> _itemReplaceFunc;

        /// <summary>
        /// Delegates to License.Check and keeps the outcome in _validLicense as well as returning
        /// it.
        /// </summary>
        private static bool CheckLicense(string encString, int excel_powerpoint_word, string product)
        {
            _validLicense = License.Check(encString, excel_powerpoint_word, product);
            return _validLicense;
        }

        private static void Prebuild(int excel_powerpoint_word, string product, IFileHelper fileHelper)
        {
            int moduleid = 1, contentid = 1;
            var globallicense = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + product, "License", null);
            var userlicense = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\" + product, "License", null);
            object license;
            string kegenkey;
            // A per-user License value takes precedence over the machine-wide one, and kegenkey
            // records that hive so all later settings are read from the same place as the license.
            if (userlicense != null)
            {
                license = userlicense;
                kegenkey = @"HKEY_CURRENT_USER\SOFTWARE\" + product;
            }
            else if (globallicense != null)
            {
                license = globallicense;
                kegenkey = @"HKEY_LOCAL_MACHINE\SOFTWARE\" + product;
            }
            else
            {
                // With no license in either hive nothing else is set up; MakeRibbon rethrows this
                // exception without its launch-error log entry.
                Log.Append(2, "NO LICENSE FOUND");
                throw new LicenseException(typeof(Entry));
            }
            
            // The defaults apply when the values are missing; lower-casing lets "%AppData%" typed
            // in the registry still match the lower-case MapDirs keys, since string.Replace is
            // case-sensitive.
            var programdata = Registry.GetValue(kegenkey, "RootFolder", @"%programdata%\ValroTor\" + product);
            string programdataString = programdata.ToString().ToLower();
            var userData = Registry.GetValue(kegenkey, "UserRootFolder", @"%appdata%\" + product + @"\User");
            string userDataString = userData.ToString().ToLower();
            MapDirs = new Dictionary<string, string>();
            MapDirs.Add("%programdata%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            MapDirs.Add("%appdata%", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            MapDirs.Add("%localappdata%", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            MapDirs.Add("%userprofile%", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
            MapDirs.Add("%programfiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            MapDirs.Add("%programfiles(x86)%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));

            // The folder lists and flag lists are parallel: position n in each belongs to the
            // registry value numbered n.
            var foldersList = new LinkedList<string>();
            var contentList = new LinkedList<string>();

            var ignoreLessThanList = new LinkedList<bool>();
            var ignoreLessThanListContent = new LinkedList<bool>();

            object folder;
            object ignoreLessThan;
            string foldertostr;
            bool foldertoBool; 
            // Values are read as ModulesFolder1, ModulesFolder2 and so on until the first missing
            // number, so a gap ends the scan; ModulesFolder1 and ModulesFolder3 without
            // ModulesFolder2 yield only the first folder.
            while ((folder = Registry.GetValue(kegenkey, "ModulesFolder" + moduleid, null)) != null)
            {
                foldertostr = folder.ToString().ToLower(); //normalise
                //Replace registery values with actual folder paths.
                foldertostr = MapDirs.Aggregate(foldertostr, (current, pair) => current.Replace(pair.Key, pair.Value)); 
                // For example "%appdata%\x\modules" becomes the ApplicationData folder followed by
                // "\x\modules".
                foldersList.AddLast(foldertostr);

                ignoreLessThan = Registry.GetValue(kegenkey, "IgnoreBelowModules" + moduleid, null);
                // The parsed flag is stored negated: "True" stores false and "False" stores true,
                // while a missing or unparsable value stores false.
                if (ignoreLessThan != null && Boolean.TryParse(ignoreLessThan.ToString(), out foldertoBool))
                    ignoreLessThanList.AddLast(!foldertoBool);
                else ignoreLessThanList.AddLast(false);
                moduleid++;
            }
            // Content folders use the same numbered scan and negated flags, and are handed to
            // FileHandling as ContentLoadPaths and ContentMerge.
            while ((folder = Registry.GetValue(kegenkey, "ContentFolder" + contentid, null)) != null)
            {
                foldertostr = folder.ToString().ToLower(); //normalise
                //Replace registery values with actual folder paths.
                foldertostr = MapDirs.Aggregate(foldertostr, (current, pair) => current.Replace(pair.Key, pair.Value)); 
                contentList.AddLast(foldertostr);

                ignoreLessThan = Registry.GetValue(kegenkey, "IgnoreBelowContent" + contentid, null);
                if (ignoreLessThan != null && Boolean.TryParse(ignoreLessThan.ToString(), out foldertoBool))
                    ignoreLessThanListContent.AddLast(!foldertoBool);
                else ignoreLessThanListContent.AddLast(false);
                contentid++;
            }
            FileHandling.ContentLoadPaths = contentList;
            FileHandling.ContentMerge = ignoreLessThanListContent;


            // The user and program-data roots get the same placeholder expansion before the
            // derived folders are built from them.
            foreach (var pair in MapDirs)
            {
                userDataString = userDataString.Replace(pair.Key, pair.Value);
                programdataString = programdataString.Replace(pair.Key, pair.Value);
            }
            var userContent = userDataString + "\\Content";
            UserConfigurationFolder = userDataString + "\\Modules";
            UserLogFolder = userDataString + "\\Logs";
            UserTempFolder = userDataString + "\\Temp";
            _programData = programdataString;

            //Set up logging etc.
            FileHandling.UserContent = userContent;
            // UserContent and the content lists are assigned before this call so they are already
            // in place when Build runs.
            FileHandling.Build(fileHelper);

            //Read modules
            _config = RibbonModules.ReadModules(foldersList, ignoreLessThanList, UserConfigurationFolder, product);

            // The license is validated only after folders, file handling and modules are set up,
            // so a failed check still leaves those statics filled while the exception propagates.
            var result = CheckLicense(license.ToString(), excel_powerpoint_word, product);
            if (!result)
            {
                Log.Append(2, "License not valid for product '" + excel_powerpoint_word + "'");
                throw new LicenseException(typeof(Entry));
            }
        }
        
        /// <summary>
        /// Gets the ribbon path for the respective application: Word, Powerpoint, or Excel.
        /// </summary>
        /// <param name="excel_powerpoint_word">0: excel, 1: powerpoint, 2: word</param>
        /// <returns>Path to the generated ribbon xml.</returns>
        internal static string GetRibbonPath(int excel_powerpoint_word)
        {
            // Each application gets its own file under "autoconfig" in the user temp folder; any
            // code other than the three AppEnum values throws.
            if (excel_powerpoint_word == AppEnum.EXCEL)
            {
                return UserTempFolder+"\\autoconfig\\auto_excel_ribbon.xml";
            }
            else if (excel_powerpoint_word == AppEnum.POWERPOINT)
            {
                return UserTempFolder+"\\autoconfig\\auto_powerpoint_ribbon.xml";
            }
            else if (excel_powerpoint_word == AppEnum.WORD)
            {
                return UserTempFolder+"\\autoconfig\\auto_word_ribbon.xml";
            }
            throw new InvalidProgramException("Internal mismatch - Expected 0||1||2 was " + excel_powerpoint_word);
        }

        /// <summary>
        /// Output: Ribbon path where finished ribbon xml is.
        /// </summary>
        /// <param name="excel_powerpoint_word">excel = 0; powerpoint = 1; word = 2</param>
        /// <param name="productName">Product name, also used as the registry key.</param>
        internal static string MakeRibbon(int excel_powerpoint_word, string productName, IRibbonBuilder ribbonBuilder,
            IFileHelper fileHelper, Func<int> nativeWindowPointer)
        {
            // The order matters: Prebuild sets UserTempFolder and _programData, which
            // GetRibbonPath, GetTmplRibbonPath and GetLanguageFolderPath read, and FinalRibbonMods
            // sets LanguagePref before LanguageHandling.Build runs.
            try
            {
                // Stored first so that GetShowInAppName and GetKeyFile can read them during and
                // after the build.
                App = excel_powerpoint_word;
                ProductName = productName;
                NativeWindowPointer = nativeWindowPointer;

                Prebuild(excel_powerpoint_word, productName, fileHelper);


                //Set target paths
                string targetPath = GetRibbonPath(excel_powerpoint_word);
                string basePath = GetTmplRibbonPath;

                //Modify template based on ribbon configuration path over putting in the tabname,
                //awk strings etc.
                var template = FinalRibbonMods(basePath, excel_powerpoint_word, productName);

                //Setup language packs and put in current one marked in registry.
                LanguageHandling.Build(GetLanguageFolderPath, productName);

                //Do the actual hard work - build a functioning Ribbon
                RibbonHandling.BuildRibbonXml(template, targetPath, excel_powerpoint_word, ribbonBuilder);

                return targetPath;
            }
            catch (LicenseException)
            {
                // License failures pass through unlogged here, while any other exception is logged
                // with its stack trace and rethrown, so the caller sees every failure.
                throw;
            }
            catch (Exception ex) {
                Log.Append(Log.EX_UNEXPECTED, 
                    "Launch error - "+ex.Message+". Stack trace: "+ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Everything up to the first ':' is dropped (with no colon, IndexOf gives -1 and the whole
        /// tag is kept), and the rest splits at the first '#'; for example "g:save#t1" gives button
        /// "save" and template "t1".
        /// </summary>
        internal static void ButtonClick(string tag, ICaseHandling CaseHandling)
        {
            int pos = tag.IndexOf(':');
            tag = tag.Substring(pos + 1);

            string button;

            string template = "";

            if (tag.Contains('#'))
            {
                int index = tag.IndexOf('#');
                button = tag.Remove(index);
                template = tag.Substring(index + 1);
            }
            else
                button = tag;

            // Only the first element whose rRef equals the button is handled, because of the
            // break; if none matches, the click does nothing.
            foreach (XElement descend in _config.Descendants())
            {
                if (descend.Attribute("rRef") != null && descend.Attribute("rRef").Value == button)
                {
                    var items = descend.Descendants().ToList();
                    string use = null;
                    // A "use" of "@templ" is replaced by the template taken from the tag, and a
                    // missing attribute means "@cur".
                    if (descend.Attribute("use") != null)
                    {
                        use = descend.Attribute("use").Value;
                        if (use == "@templ")
                            use = template;
                    }
                    else
                        use = "@cur";//use current dir

                    CaseHandling.PreLaunch(descend, use);

                    string targetFile = null;
                    string code = "-";
                    
                    // Descendants are visited at every depth in document order. An element with
                    // "case" takes its target file from the "input" attribute of the next
                    // descendant, or "_" when there is none. "code" starts as "-" and is passed by
                    // ref, so each command sees what the previous one left. Elements with neither
                    // "case" nor "splash-id", including those that only carry "input", are logged
                    // as configuration mistakes.
                    for (int i = 0; i < items.Count(); i++)
                    {
                        if (items[i].Attribute("case") != null)
                        {
                            try
                            {
                                if (i + 1 < items.Count && items[i + 1].Attribute("input") != null)
                                    targetFile = items[i + 1].Attribute("input").Value;
                                else targetFile = "_";
                                CaseHandling.HandleCase(items[i], template, ref code, targetFile);
                            }
                            catch (Exception ex)
                            {
                                // A failing command is logged and the loop moves on to the next
                                // one.
                                Log.Append(Log.EX_UNEXPECTED, 
                                    "Internal fault- "+ex.Message+". stack: "+ex.StackTrace);
                            }
                        }
                        else if (items[i].Attribute("splash-id") != null)
                        {
                            HandleSplash(items[i]);
                        }
                        else
                        {
                            Log.Append(Log.CONF_MISTAKE,
                                "No case for command " + i);
                        }
                    }
                    // Runs after every command has been tried, whether or not any of them failed.
                    CaseHandling.PostLaunch();
                    break;
                }
            }


        }

        

        //----Ribbontype properties, for reuse
        public static string GetRootFolder { get { return _programData; } }
        /// <summary>
        /// The first result is cached, so later reads reflect UserTempFolder as it was at that
        /// first read.
        /// </summary>
        public static string GetUnpackDirectory
        {
            get
            {
                if (_unpackDirectory == null)
                {
                    _unpackDirectory = UserTempFolder + "/TempContent";
                }
                return _unpackDirectory;
            }
        }


        /// <summary>
        /// Returns the current tick count as digits; two reads within the same tick return the same
        /// name.
        /// </summary>
        public static string GetTempName
        {
            get { return DateTime.Now.Ticks.ToString(); }
        }

        /// <summary>
        /// Like the other configuration paths, this is relative to GetRootFolder and only
        /// meaningful after Prebuild.
        /// </summary>
        internal static string GetTmplRibbonPath
        {
            get { return GetRootFolder + "\\Configuration\\RibbonTemplate.xml"; }
        }

        internal static string GetIdqNsOverridePath
        {
            get { return GetRootFolder + "\\Configuration\\RibbonConfig.xml"; }
        }

        public static string GetAboutPath { get { return GetRootFolder + "\\Configuration\\About.txt"; } }

        internal static string GetLanguageFolderPath
        {
            get { return GetRootFolder + "\\Language"; }
        }

        internal static string GetIconFolderPath
        {
            get { return Path.Combine(GetRootFolder, "Icons"); }
        }

        internal static string SplashShownFilePath
        {
            get { return UserTempFolder + "\\ShownSplash.txt"; }
        }

        internal static string GetKeyFile 
        { 
            get { return GetRootFolder + "\\Configuration\\" + ProductName + ".keys.xml"; } 
        }

        /// <summary>
        /// Gives the attribute name for the current application, such as "showInExcel" for
        /// AppEnum.EXCEL. It is cached once found; for any other App value it stays null and is
        /// recomputed on each read.
        /// </summary>
        internal static string GetShowInAppName
        {
            get
            {
                if (_showApp == null)
                {
                    switch (App)
                    {
                        case AppEnum.WORD:
                            _showApp = "showInWord";
                            break;
                        case AppEnum.POWERPOINT:
                            _showApp = "showInPowerpoint";
                            break;
                        case AppEnum.EXCEL:
                            _showApp = "showInExcel";
                            break;
                    }
                }
                return _showApp;
            }
        }

        /// <summary>
        /// Only succeeds when label is present on element. If not present, then
        /// method returns the value NO LABEL.
        /// </summary>
        /// <param name="elemt">Xml element with a label attribute</param>
        /// <returns>Value of label translated to current language pack where present. If translation is
        /// not present, then the untranslated value is returned.</returns>
        public static string GetLabel(XElement elemt) {
            if (elemt.Attribute("label") != null)
                return LanguageHandling.Translate(elemt.Attribute("label").Value);
            else return "NO LABEL";
        }

        /// <summary>
        /// Reads the template at autoPath, puts the client tab name in place of TABNAME, applies
        /// the per-application replacements from RibbonConfig.xml and resolves the V markers,
        /// returning the XML text without writing it.
        /// </summary>
        private static string FinalRibbonMods(string autoPath, int excel_powerpoint_word, string productName)
        {
            var globalName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ValroTor\Global", "ClientName", null);
            var userName = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\ValroTor\Global", "ClientName", null);
            string tabName;
            string registryPath;
            // A per-user ClientName wins over the machine-wide one; with neither, the product name
            // becomes the tab name and the "non" marker makes the language default to "OFFICE".
            if (userName != null)
            {
                tabName = userName.ToString();
                registryPath = @"HKEY_CURRENT_USER\SOFTWARE\ValroTor\Global";
            }
            else if (globalName != null)
            {
                tabName = globalName.ToString();
                registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\ValroTor\Global";
            }
            else
            {
                Log.Append(Log.EX_CONTINUE, "NO GLOBAL FOUND");
                tabName = productName;
                registryPath = "non";
            }

            if(registryPath != "non")
                LanguagePref = Registry.GetValue(registryPath, "Language", "OFFICE").ToString();
            else
                LanguagePref = "OFFICE";

            if (Specifics.AllCaps()) {
                tabName = tabName.ToUpper();
            }

            // Every occurrence of TABNAME in the template text is replaced by the tab name.
            var contents = Regex.Replace(File.ReadAllText(autoPath), "TABNAME", tabName);

            var overridePath = GetIdqNsOverridePath;
            // The override file is required; without it the miss is logged and
            // FileNotFoundException ends the build.
            if (File.Exists(overridePath))
            {
                var foverride = XDocument.Load(overridePath);
                string appNames;
                switch (excel_powerpoint_word)
                {
                    case AppEnum.WORD:
                        appNames = "word";
                        break;
                    case AppEnum.EXCEL:
                        appNames = "excel";
                        break;
                    case AppEnum.POWERPOINT:
                        appNames = "powerpoint";
                        break;
                    default:
                        appNames = "nil";
                        break;

                }

                // Only children of the root element whose name matches the application, ignoring
                // case, are used, and each child's name is replaced in the template by its text.
                // RibbonConfigs is static and case-insensitive, so only the first value seen for a
                // name is recorded and substituted.
                foreach (var appBlocks in foverride.Elements().First().Elements())
                {
                    if (appBlocks.Name.LocalName.Equals(appNames, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var head in appBlocks.Elements())
                        {
                            if (!RibbonConfigs.ContainsKey(head.Name.LocalName))
                            {
                                RibbonConfigs.Add(head.Name.LocalName, head.Value);
                                contents = contents.Replace(head.Name.LocalName, head.Value);
                            }
                        }
                    }
                }

                // In compatibility mode the V markers become XML comment delimiters, hiding their
                // content, and the 2006 customUI namespace is used. Otherwise the markers are
                // removed, keeping their content, and the 2009 namespace is used. For example
                // "<V><x/></V>" becomes "<!--<x/>-->" or "<x/>".
                var markerOpen = "<V>";
                var markerClose = "</V>";
                var markerNamespace = "~V~";
                string openReplacement, closeReplacement, customUiNamespace;
                if (Specifics.CompatabilityMode())
                {
                    openReplacement = "<!--";
                    closeReplacement = "-->";
                    customUiNamespace = "http://schemas.microsoft.com/office/2006/01/customui";
                }
                else {
                    openReplacement = "";
                    closeReplacement = "";
                    customUiNamespace = "http://schemas.microsoft.com/office/2009/07/customui";
                }
                contents = contents.Replace(markerOpen, openReplacement).Replace(markerClose, closeReplacement).Replace(markerNamespace, customUiNamespace);

                return contents;
            }
            else
            {
                Log.Append(Log.EX_HANDLED, "No idq/namespace file was found. Path was: " + overridePath);
                throw new FileNotFoundException("idq/namespace");
            }
        }

        /// <summary>
        /// Shows each splash at most once per user, keyed by its "splash-id", which is recorded in
        /// a semicolon-separated file under the user temp folder.
        /// </summary>
        public static void HandleSplash(XElement cmd)
        {
            if (cmd.Attribute("path") == null)
            {
                Log.Append(Log.CONF_MISTAKE,
                    "No path for splash: " + cmd);
            }
            else
            {
                if (File.Exists(SplashShownFilePath)) /*Shown splash before, now check we have not shown this one splash*/
                {
                    var contents = File.ReadAllText(SplashShownFilePath);
                    var ids = contents.Split(';');
                    if (ids.Contains(cmd.Attribute("splash-id").Value)) return;
                }

                var formatting = new Dictionary<string, string>();
                // For example content "a=1;b=2" gives "[a]"→"1" and "[b]"→"2". Entries without '='
                // are skipped, text after a second '=' is dropped, and a repeated key makes Add
                // throw.
                if (cmd.Attribute("content") != null && !string.IsNullOrWhiteSpace(cmd.Attribute("content").Value)) {
                    var settings = cmd.Attribute("content").Value.Split(';');
                    foreach (var setting in settings) {
                        var pair = setting.Split('=');
                        if (pair.Count() > 1)
                        {
                            formatting.Add('[' + pair[0] + ']', pair[1]);
                        }
                    }
                }

                // "[@root]" defaults to the root folder unless the content attribute already set
                // it.
                if (!formatting.ContainsKey("[@root]")) formatting.Add("[@root]", Entry.GetRootFolder);
                Splash.ShowHtmlSplash(cmd.Attribute("path").Value, formatting);

                // The id is recorded only after the splash is shown, and the folder is created so
                // the first append can succeed.
                if (!Directory.Exists(UserTempFolder)) Directory.CreateDirectory(UserTempFolder);
                File.AppendAllText(SplashShownFilePath, cmd.Attribute("splash-id").Value + ';');
            }
        }
    
        /// <summary>
        /// Placeholder names and values from RibbonConfig.xml, filled by FinalRibbonMods; names are
        /// compared ignoring case.
        /// </summary>
        internal static Dictionary<string, string> RibbonConfigs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void ErrorHandler(string message, string details, string stacktrace)
        {
            // MessageBox.Show takes the text first and the caption second, so the message is the
            // body and the details with the stack trace form the window title.
            MessageBox.Show(message, details + "\n===\n" + stacktrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
