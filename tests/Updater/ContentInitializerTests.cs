using System;
using System.IO;
using System.Threading;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.ContentInitializer;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// The content initializer's commands through its start, as a user or a script runs them
    /// (without the progress window where the command allows). No licence file exists.
    /// </summary>
    [Collection("Updater")]
    public class ContentInitializerTests
    {
        private readonly string profile = UpdaterSandbox.NewFolder("initializer");
        private readonly string repository = UpdaterSandbox.NewFolder("initializer-repository");

        public ContentInitializerTests()
        {
            var folder = new ProfileFolder("Initialized") { RootPath = profile };
            folder.Connection.DefaultConnectionSettings.Source = new Uri(repository + "/");
            Repository.Save(folder);
            UpdaterSandbox.Write(profile, @"files\Word\Startup\init.dotm", "init");
        }

        private static string WordStartup(string file)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Word", "STARTUP", file);
        }

        /// <summary>Starts the program as a script does and waits for its end.</summary>
        private static void Start(params string[] args)
        {
            int exit = -1;
            var thread = new Thread(() => exit = Program.Main(args));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(120000), "the program did not end");
            Assert.Equal(0, exit);
        }

        [Fact]
        public void PublishUploadsTheProfileToItsRepository()
        {
            Start(profile, "--publish", "--noui", "--autoexit");
            Assert.Equal("init", File.ReadAllText(Path.Combine(repository, "files", "Word", "Startup", "init.dotm")));
            Assert.True(File.Exists(Path.Combine(repository, "settings", "filelist.xml")));
        }

        [Fact]
        public void SignedRepositoryIsUpdatedAndCleanedUp()
        {
            Start(profile, "--publish", "--noui", "--autoexit");
            Start(repository, "--sign");
            Assert.True(File.Exists(Path.Combine(repository, "settings", "sign.sdsf")));

            Start(repository, "--update", "--noui", "--autoexit");
            Assert.Equal("init", File.ReadAllText(WordStartup("init.dotm")));

            Start(repository, "--cleanup", "--noui");
            Assert.False(File.Exists(WordStartup("init.dotm")));
        }

        [Fact]
        public void TestRunBringsTheProfilesUnpublishedFiles()
        {
            Start(profile, "--publish", "--noui", "--autoexit");
            UpdaterSandbox.Write(profile, @"files\Word\Startup\draft.dotm", "draft");
            Start(Path.Combine(profile, "files"), "--testrun", "--noui", "--autoexit");
            Assert.Equal("draft", File.ReadAllText(WordStartup("draft.dotm")));
        }

        [Fact]
        public void NewProfileAndAddFolderNeedALicence()
        {
            string profiles = Path.GetDirectoryName(profile);
            int count = Directory.GetDirectories(profiles).Length;
            Assert.Contains("Unregistered", AdministratorTests.ClosingDialogs(() => Program.Main(new[] { profile, "--newprofile" })));
            Assert.Equal(count, Directory.GetDirectories(profiles).Length);

            Assert.Contains("Unregistered", AdministratorTests.ClosingDialogs(() => Program.Main(new[] { profile, "--addfolder" })));
            Assert.Equal(new[] { "Word" }, Array.ConvertAll(Directory.GetDirectories(Path.Combine(profile, "files")), Path.GetFileName));
        }
    }
}
