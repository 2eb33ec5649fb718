/*
 * Runs the updater client end to end with a plain folder as the repository. Profiles are built in
 * sandbox folders, then published by Publish and installed by Download, and both go through Run.
 * Run starts a client and blocks until its UpdateFinished event delivers the result, so each test
 * reads Error and Result synchronously. Downloads write into the current user's real Word STARTUP
 * folder and HKEY_CURRENT_USER, and one test holds the updater's mutex. The Updater collection
 * makes xUnit run these tests one after another with the other updater tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRINENOR.Updater.ClientLibrary;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Product;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration;
using BRINENOR.Updater.CommonLibrary.Util;
using Ionic.Zip;
using Microsoft.Win32;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// The client library's jobs against a repository that is a local folder: a profile is
    /// published into it the way the content initializer does (export, then upload), and
    /// downloaded into the Office folders the settings name.
    /// </summary>
    [Collection("Updater")]
    public class ClientLibraryTests
    {
        /// <summary>
        /// A .reg file in the profile writes this key, and the key's value must disappear once that
        /// file leaves the profile.
        /// </summary>
        private const string RegistryKey = @"HKEY_CURRENT_USER\Software\ValroTorTests\Client";

        private static string WordStartup
        {
            // The current user's real Word startup folder under AppData, where files from
            // Word\Startup are installed.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Word", "STARTUP"); }
        }

        private static ProfileFolder NewProfile(string repository)
        {
            var profile = new ProfileFolder("Profile") { RootPath = UpdaterSandbox.NewFolder("profile") };
            // The trailing slash makes the Uri name the repository folder, so relative paths
            // resolve inside it.
            profile.Connection.DefaultConnectionSettings.Source = new Uri(repository + "/");
            return profile;
        }

        internal static UpdateCompletedEventArgs Run(ClientBaseSync client, ITransferParam argument)
        {
            UpdateCompletedEventArgs finished = null;
            var done = new ManualResetEvent(false);
            // finished is assigned before the event is set, so it holds the run's result once
            // WaitOne returns true.
            client.UpdateFinished += (s, e) => { finished = e; done.Set(); };
            client.StartUpdater(argument);
            // Fails the test after 60000 ms, that is 60 seconds, instead of hanging if the client
            // never finishes.
            Assert.True(done.WaitOne(60000), "the run did not finish");
            return finished;
        }

        /// <summary>Exports the profile to a temporary folder and uploads that copy.</summary>
        internal static UpdateCompletedEventArgs Publish(ProfileFolder profile)
        {
            string exportRoot = UpdaterSandbox.NewFolder("export");
            new Exporter(new ProfileCompiler()).PublishProfile(exportRoot, profile);
            // The exported copy sits under exportRoot in a folder named after the profile and
            // shares the original's Connection, so the upload goes to the same repository.
            var exported = new ProfileFolder(profile.Name) { RootPath = Path.Combine(exportRoot, profile.Name), Connection = profile.Connection };
            // The uploader's configuration is built from the exported copy, not from the working
            // profile.
            var uploader = new ClientUploader { ProfileConfig = new ProfileConfigFactory(exported).CreateProfileConfig(null) };
            return Run(uploader, exported);
        }

        internal static UpdateCompletedEventArgs Download(ProfileFolder profile, bool signingRequired = false)
        {
            // Settings are loaded from the profile's connection. Preflight is skipped, source
            // paths are applied to files, and signing is required only when a caller asks for it.
            ApplicationSettings settings = ApplicationSettings.Load(profile.Connection);
            settings.SkipPreflight = true;
            settings.ApplySourceToFiles = true;
            settings.SigningRequired = signingRequired;
            return Run(new ClientDownloader(), settings);
        }

        [Fact]
        public void PublishedProfileIsDownloadedUpdatedAndCleanedUp()
        {
            string repository = UpdaterSandbox.NewFolder("repository");
            ProfileFolder profile = NewProfile(repository);
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\a.dotm", "a");
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\b.dotm", "b");
            // pack.zip holds inner.dotm, which the download must unpack into the Word startup
            // folder.
            using (var zip = new ZipFile())
            {
                zip.AddEntry("inner.dotm", "inner");
                Directory.CreateDirectory(Path.Combine(profile.FilesFolder, "Word", "Startup"));
                zip.Save(Path.Combine(profile.FilesFolder, "Word", "Startup", "pack.zip"));
            }
            // On download, this .reg file sets Version to 1 under RegistryKey.
            UpdaterSandbox.Write(profile.FilesFolder, @"Registry entries\values.reg",
                "Windows Registry Editor Version 5.00\r\n\r\n[" + RegistryKey + "]\r\n\"Version\"=\"1\"\r\n");

            UpdateCompletedEventArgs published = Publish(profile);
            Assert.Null(published.Error);
            Assert.True(File.Exists(Path.Combine(repository, "files", "Word", "Startup", "a.dotm")));
            Assert.True(File.Exists(Path.Combine(repository, "settings", "filelist.xml")));

            UpdateCompletedEventArgs downloaded = Download(profile);
            Assert.Null(downloaded.Error);
            Assert.Equal("a", File.ReadAllText(Path.Combine(WordStartup, "a.dotm")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(WordStartup, "b.dotm")));
            Assert.Equal("inner", File.ReadAllText(Path.Combine(WordStartup, "inner.dotm")));
            Assert.Equal("1", Registry.GetValue(RegistryKey, "Version", null));

            // Waits over a second before rewriting a.dotm, so its write time is later than that of
            // the copy already published.
            Thread.Sleep(1100);
            File.WriteAllText(Path.Combine(profile.FilesFolder, "Word", "Startup", "a.dotm"), "a changed");
            File.Delete(Path.Combine(profile.FilesFolder, "Word", "Startup", "b.dotm"));
            File.Delete(Path.Combine(profile.FilesFolder, "Registry entries", "values.reg"));
            // The second publish must remove b.dotm from the repository, since it has left the
            // profile.
            Assert.Null(Publish(profile).Error);
            Assert.False(File.Exists(Path.Combine(repository, "files", "Word", "Startup", "b.dotm")));

            // The second download brings the changed a.dotm and removes both b.dotm and the
            // Version value, whose files were dropped from the profile.
            downloaded = Download(profile);
            Assert.Null(downloaded.Error);
            Assert.Equal("a changed", File.ReadAllText(Path.Combine(WordStartup, "a.dotm")));
            Assert.False(File.Exists(Path.Combine(WordStartup, "b.dotm")));
            Assert.Null(Registry.GetValue(RegistryKey, "Version", null));
        }

        [Fact]
        public void SignatureCheckRefusesATamperedFileList()
        {
            string repository = UpdaterSandbox.NewFolder("signed");
            ProfileFolder profile = NewProfile(repository);
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\signed.dotm", "signed");
            Assert.Null(Publish(profile).Error);
            // The repository's own files are compiled to get their checksum, which is saved as the
            // signature in settings\sign.sdsf.
            FileListWrapper repositoryFiles = new ProfileCompiler().Compile(Path.Combine(repository, "files") + Path.DirectorySeparatorChar, true);
            Compressor.Default.Save(new Signature { HashValue = repositoryFiles.GetLocalChecksum() }, Path.Combine(repository, "settings", "sign.sdsf"));

            // With a matching signature, the download that requires signing succeeds.
            Assert.Null(Download(profile, true).Error);

            string fileList = Path.Combine(repository, "settings", "filelist.xml");
            // Renaming an entry in the published list makes it differ from what was signed, so the
            // signed download fails with an error mentioning corrupted.
            File.WriteAllText(fileList, File.ReadAllText(fileList).Replace("signed.dotm", "other.dotm"));
            UpdateCompletedEventArgs refused = Download(profile, true);
            Assert.NotNull(refused.Error);
            Assert.Contains("corrupted", refused.Error.Message);
        }

        [Fact]
        public void PartialDownloadReturnsTheSelectedSubFolder()
        {
            string repository = UpdaterSandbox.NewFolder("partial");
            ProfileFolder profile = NewProfile(repository);
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\w.dotm", "w");
            UpdaterSandbox.Write(profile.FilesFolder, @"MyDocuments\d.docx", "d");
            Assert.Null(Publish(profile).Error);

            // SelectedPath points at files\Word in the repository. The result is a profile of type
            // PartialFolder holding only that subtree, so MyDocuments is left out.
            UpdateCompletedEventArgs result = Run(new ClientPartialDownloader(), new PartialDownloadClientConnection
            {
                Connection = profile.Connection,
                SelectedPath = new Uri(Path.Combine(repository, "files", "Word") + "/")
            });

            Assert.Null(result.Error);
            var partial = (ProfileFolder)result.Result;
            Assert.Equal(ProfileType.PartialFolder, partial.ProfileFolderType);
            Assert.Equal("w", File.ReadAllText(Path.Combine(partial.FilesFolder, "Word", "Startup", "w.dotm")));
            Assert.False(File.Exists(Path.Combine(partial.FilesFolder, "MyDocuments", "d.docx")));
        }

        [Fact]
        public void SecondUpdaterIsToldTheFirstIsRunning()
        {
            string repository = UpdaterSandbox.NewFolder("busy");
            ProfileFolder profile = NewProfile(repository);
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\busy.dotm", "busy");
            Assert.Null(Publish(profile).Error);

            var holder = new SDMutexHelper();
            // Takes the updater mutex within 1000 ms and keeps it for the whole download.
            Assert.True(holder.WaitToAcquireMutex(1000));
            try
            {
                UpdateCompletedEventArgs second = Download(profile);
                Assert.Null(second.Error);
                // A taken mutex is not reported as an error: the run ends with no Error and the
                // already-running text as its Result.
                Assert.Equal(BRINENOR.Updater.CommonLibrary.Resources.SDResourceProvider.Instance.CommonResourceText.FuIsAlreadyRunning, second.Result);
            }
            finally
            {
                // Released in finally, so a failed assert still leaves the mutex free for later
                // tests.
                holder.ReleaseMutex();
            }
        }
    }
}
