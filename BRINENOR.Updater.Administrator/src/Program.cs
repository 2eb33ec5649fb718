using System;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.ProfileManager;
using BRINENOR.Updater.Administrator.View;
using BRINENOR.Updater.CommonLibrary.Profile;

namespace BRINENOR.Updater.Administrator
{
    public static class Program
    {
        /// <summary>
        /// Opens the profile folder given on the command line (default: the repository's default
        /// root) in the main window.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var form = new MainForm();
            var profiler = new Profiler(args.Length > 0 ? args[0] : Repository.DefaultRootFolder, form);
            profiler.Load();
            Application.Run(form);
        }
    }
}
