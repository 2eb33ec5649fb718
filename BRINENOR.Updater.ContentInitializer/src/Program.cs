using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BRINENOR.Updater.ContentInitializer
{
    public static class Program
    {
        /// <summary>
        /// ContentInitializer.exe [PATH] [--update|--cleanup|--sign|--about|--newprofile|--addfolder|
        /// --cleanfolders|--createcustominstaller|--connectionsettings|--markasrepository|
        /// --unmarkasrepository|--createcustomprofileview|--deploy|--publish|--testrun]
        /// [--noui] [--autoexit] [--skipvalidation] [--skippreflight] [--donotmergewithlocal]
        /// [--waitbeforestarting MIN,MAX]
        /// PATH (default: the current folder) is the profile or content folder, or for --deploy the
        /// view file. Commands that start work in the background keep running until the progress
        /// window is closed, or, with --noui, until the run ends with --autoexit.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var switches = args.Where(arg => arg.StartsWith("--")).Select(arg => arg.Substring(2).ToLowerInvariant()).ToList();
            string path = args.FirstOrDefault(arg => !arg.StartsWith("--") && !IsWaitValue(args, arg)) ?? Environment.CurrentDirectory;
            Func<string, bool> has = name => switches.Contains(name);

            var runner = new ContentInitRunner(path)
            {
                UpdateFlag = has("update"),
                DeleteFlag = has("cleanup"),
                SignFlag = has("sign"),
                AboutFlag = has("about"),
                NewProfileFlag = has("newprofile"),
                AddFolderFlag = has("addfolder"),
                CleanFoldersFlag = has("cleanfolders"),
                CreateCustomInstallerFlag = has("createcustominstaller"),
                ConnectionSettingsFlag = has("connectionsettings"),
                MarkAsRepositoryFlag = has("markasrepository"),
                UnmarkAsRepositoryFlag = has("unmarkasrepository"),
                CreateCustomProfileViewFlag = has("createcustomprofileview"),
                DeployFlag = has("deploy"),
                PublishFlag = has("publish"),
                TestRunFlag = has("testrun"),
                NouiFlag = has("noui"),
                AutoExitFlag = has("autoexit"),
                SkipValidationFlag = has("skipvalidation"),
                SkipPreflightFlag = has("skippreflight"),
                DoNotMergeWithLocalFlag = has("donotmergewithlocal")
            };
            int wait = Array.FindIndex(args, arg => arg.ToLowerInvariant() == "--waitbeforestarting");
            if (wait >= 0 && wait + 1 < args.Length)
            {
                int[] seconds = args[wait + 1].Split(',').Select(int.Parse).ToArray();
                runner.WaitBeforeStartingFlag = Tuple.Create(seconds[0], seconds[1]);
            }
            if (!runner.NouiFlag)
                runner.UiSync = new ManualResetEvent(false);

            runner.Initialize();
            try
            {
                // Without a window the run's end (auto-exit) ends the context from the worker's
                // thread; the start waits for that instead of a message loop.
                var exited = new ManualResetEvent(false);
                runner.ThreadExit += (s, e) => exited.Set();
                if (runner.Run())
                {
                    if (runner.NouiFlag)
                        exited.WaitOne();
                    else
                        Application.Run(runner);
                }
                else if (!runner.AutoExitFlag && runner.MainForm is ProgressForm form && form.Result.Length > 0)
                {
                    // An error the run handed to the window is shown as a finished run's result.
                    form.RunFinished();
                    Application.Run(runner);
                }
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }

        private static bool IsWaitValue(string[] args, string arg)
        {
            int index = Array.IndexOf(args, arg);
            return index > 0 && args[index - 1].ToLowerInvariant() == "--waitbeforestarting";
        }
    }
}
