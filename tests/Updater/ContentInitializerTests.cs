/*
 * Runs the content initializer's entry point end to end against a sandbox profile whose connection
 * points at a local repository folder. The constructor saves that profile with one startup
 * template before every test, so each test starts with files\Word\Startup\init.dotm ready to
 * publish. Tests chain commands through Start, publishing first so that later sign, update,
 * test-run or cleanup runs find content in the repository. Results are checked on disk, in the
 * repository folder and in the user's Word startup folder.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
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
        /// <summary>
        /// xUnit constructs the class once per test, so these folders and the saved profile are
        /// made again for every test; the profile is the working copy and the repository is where
        /// publishing writes.
        /// </summary>
        private readonly string profile = UpdaterSandbox.NewFolder("initializer");
        private readonly string repository = UpdaterSandbox.NewFolder("initializer-repository");

        public ContentInitializerTests()
        {
            var folder = new ProfileFolder("Initialized") { RootPath = profile };
            // The trailing slash makes the source a directory URI, so relative paths resolved
            // against it land inside the folder instead of replacing its last segment.
            folder.Connection.DefaultConnectionSettings.Source = new Uri(repository + "/");
            // Saved before any command runs, because Program.Main is only given the folder path
            // and must read the profile from disk.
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
            // Starts at -1, so an exit code that Main never set fails the check below.
            int exit = -1;
            var thread = new Thread(() => exit = Program.Main(args));
            // The program can show Windows Forms windows, which need a single-threaded apartment;
            // the runner's own thread can't be assumed to be one, so Main runs on a thread of its
            // own.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Two minutes at most; a Join that times out means the program is waiting, for example
            // on a window nobody closes.
            Assert.True(thread.Join(120000), "the program did not end");
            Assert.Equal(0, exit);
        }

        [Fact]
        public void PublishUploadsTheProfileToItsRepository()
        {
            // --noui and --autoexit keep the run headless so that Start's Join returns.
            Start(profile, "--publish", "--noui", "--autoexit");
            Assert.Equal("init", File.ReadAllText(Path.Combine(repository, "files", "Word", "Startup", "init.dotm")));
            Assert.True(File.Exists(Path.Combine(repository, "settings", "filelist.xml")));
        }

        [Fact]
        public void SignedRepositoryIsUpdatedAndCleanedUp()
        {
            Start(profile, "--publish", "--noui", "--autoexit");
            // Signing runs on the repository, not on the profile, and leaves settings\sign.sdsf
            // there.
            Start(repository, "--sign");
            Assert.True(File.Exists(Path.Combine(repository, "settings", "sign.sdsf")));

            // Updating from the signed repository installs init.dotm into Word's startup folder
            // and, as the store check shows, adds the certificate built from the library's
            // resource to the user's trusted publishers.
            Start(repository, "--update", "--noui", "--autoexit");
            Assert.Equal("init", File.ReadAllText(WordStartup("init.dotm")));
            var publisher = new X509Certificate2(BRINENOR.Updater.CommonLibrary.Properties.Resources.PK);
            var trusted = new X509Store(StoreName.TrustedPublisher, StoreLocation.CurrentUser);
            trusted.Open(OpenFlags.ReadOnly);
            // validOnly is false, so the certificate counts by thumbprint alone, whatever its
            // chain or expiry.
            Assert.NotEmpty(trusted.Certificates.Find(X509FindType.FindByThumbprint, publisher.Thumbprint, false));

            Start(repository, "--cleanup", "--noui");
            Assert.False(File.Exists(WordStartup("init.dotm")));
        }

        /// <summary>The preflight installs the connection file the content carries and pulls the repository it names.</summary>
        [Fact]
        public void UpdatePullsTheRepositoryAConnectionFileNames()
        {
            UpdaterSandbox.Write(profile, @"files\Word\Startup\second.dotm", "second");
            Start(profile, "--publish", "--noui", "--autoexit");
            string content = UpdaterSandbox.NewFolder("content");
            UpdaterSandbox.Write(content, @"files\Word\Startup\content.dotm", "content");
            // Written empty first so Write makes the folders and returns the path; the serializer
            // then replaces the content with the profile's connection, which names the local
            // repository.
            string connectionFile = UpdaterSandbox.Write(content, @"files\ApplicationData\ValroTor\SDUP\settings\clientConnection2.xml", "");
            using (var writer = new StreamWriter(connectionFile))
                new XmlSerializer(typeof(ClientConnection)).Serialize(writer, Repository.LoadProfileData(Path.Combine(profile, "profile.xml")).Connection);
            // The place the preflight installs the connection file to; the finally deletes it so
            // it doesn't outlive this test even when an assertion fails.
            string installed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ValroTor", "SDUP", "settings", "clientConnection2.xml");
            try
            {
                // The content folder was never signed, and the update runs on it with
                // --skipvalidation.
                Start(content, "--update", "--noui", "--autoexit", "--skipvalidation");
                Assert.Equal("content", File.ReadAllText(WordStartup("content.dotm")));
                // second.dotm exists only in the repository, not in the content folder, so its
                // arrival shows the installed connection file was followed.
                Assert.Equal("second", File.ReadAllText(WordStartup("second.dotm")));
            }
            finally
            {
                File.Delete(installed);
            }
        }

        [Fact]
        public void TestRunBringsTheProfilesUnpublishedFiles()
        {
            Start(profile, "--publish", "--noui", "--autoexit");
            UpdaterSandbox.Write(profile, @"files\Word\Startup\draft.dotm", "draft");
            // The test run is given the profile's files folder and must bring draft.dotm, which
            // was written after the last publish.
            Start(Path.Combine(profile, "files"), "--testrun", "--noui", "--autoexit");
            Assert.Equal("draft", File.ReadAllText(WordStartup("draft.dotm")));
        }

        [Fact]
        public void NewProfileAndAddFolderNeedALicence()
        {
            // The parent of the profile folder, where a new profile would appear; comparing the
            // counts before and after shows none was made.
            string profiles = Path.GetDirectoryName(profile);
            int count = Directory.GetDirectories(profiles).Length;
            // ClosingDialogs runs Main and collects what its dialogs said; the unregistered notice
            // must be among it.
            Assert.Contains("Unregistered", AdministratorTests.ClosingDialogs(() => Program.Main(new[] { profile, "--newprofile" })));
            Assert.Equal(count, Directory.GetDirectories(profiles).Length);

            Assert.Contains("Unregistered", AdministratorTests.ClosingDialogs(() => Program.Main(new[] { profile, "--addfolder" })));
            // Only the Word folder the constructor made remains, so --addfolder added nothing
            // either.
            Assert.Equal(new[] { "Word" }, Array.ConvertAll(Directory.GetDirectories(Path.Combine(profile, "files")), Path.GetFileName));
        }
    }
}
