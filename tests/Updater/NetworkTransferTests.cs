using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.FileTransferObjects;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// A profile published to and downloaded from a repository on a server of each kind the
    /// transferers reach, running on 127.0.0.1.
    /// </summary>
    [Collection("Updater")]
    public class NetworkTransferTests
    {
        /// <summary>
        /// Downloads land in the real per-user Word startup folder, the destination the translator
        /// gives to Word\Startup files.
        /// </summary>
        private static string WordStartup
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Word", "STARTUP"); }
        }

        /// <summary>
        /// Fills the profile's default connection settings; the type defaults to Standard, and the
        /// tests that need Azure or SharePointWS pass that type.
        /// </summary>
        private static ProfileFolder NewProfile(string source, string userName, string password, ConnectionType type = ConnectionType.Standard)
        {
            var profile = new ProfileFolder("Profile") { RootPath = UpdaterSandbox.NewFolder("profile") };
            ConnectionSettings connection = profile.Connection.DefaultConnectionSettings;
            connection.Source = new Uri(source);
            connection.UserName = userName;
            connection.Password = password;
            connection.ConnectionType = type;
            return profile;
        }

        /// <summary>Publishes a file, downloads it, then publishes its removal (which for a server with folders takes the emptied folder too).</summary>
        private static void PublishAndDownload(ProfileFolder profile, string served, bool folders = true, string prefix = "net-")
        {
            // A random six-hex-digit suffix keeps the file name apart from names left by other
            // runs in the shared startup folder.
            string name = prefix + Guid.NewGuid().ToString("N").Substring(0, 6) + ".dotm";
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\" + name, "over the network");

            UpdateCompletedEventArgs published = ClientLibraryTests.Publish(profile);
            Assert.Null(published.Error);
            // A published file appears under the repository's files folder with its relative path.
            Assert.Equal("over the network", File.ReadAllText(Path.Combine(served, "files", "Word", "Startup", name)));

            UpdateCompletedEventArgs downloaded = ClientLibraryTests.Download(profile);
            Assert.Null(downloaded.Error);
            Assert.Equal("over the network", File.ReadAllText(Path.Combine(WordStartup, name)));

            // Deleting the file and adding one directly under Word leaves Word\Startup empty in
            // the profile while Word still holds a file.
            File.Delete(Path.Combine(profile.FilesFolder, "Word", "Startup", name));
            UpdaterSandbox.Write(profile.FilesFolder, @"Word\kept.dotm", "kept");
            published = ClientLibraryTests.Publish(profile);
            Assert.Null(published.Error);
            Assert.False(File.Exists(Path.Combine(served, "files", "Word", "Startup", name)));
            // For servers with folders the emptied Startup folder must be gone; when folders is
            // false, the directory must still exist.
            Assert.Equal(!folders, Directory.Exists(Path.Combine(served, "files", "Word", "Startup")));
        }

        [Fact]
        public void ProfileGoesUpAndDownThroughFtp()
        {
            using (NetworkServer server = NetworkServer.Ftp())
            {
                // The repository folder does not exist under the served root beforehand, so the
                // publish has to create it.
                ProfileFolder profile = NewProfile("ftp://127.0.0.1:" + server.Port + "/repository/", NetworkServer.UserName, NetworkServer.Password);
                PublishAndDownload(profile, Path.Combine(server.Folder, "repository"));
            }
        }

        [Fact]
        public void ProfileGoesUpAndDownThroughHttp()
        {
            using (NetworkServer server = NetworkServer.Http())
            {
                ProfileFolder profile = NewProfile("http://127.0.0.1:" + server.Port + "/repository/", NetworkServer.UserName, NetworkServer.Password);
                PublishAndDownload(profile, Path.Combine(server.Folder, "repository"));
            }
        }

        [Fact]
        public void FolderIsMadeBesideOneWhoseNameBeginsWithIt()
        {
            // The same check runs against both servers, one after the other, and each server is
            // disposed before the next one starts.
            foreach (string scheme in new[] { "ftp", "http" })
                using (NetworkServer server = scheme == "ftp" ? NetworkServer.Ftp() : NetworkServer.Http())
                {
                    string served = Path.Combine(server.Folder, "repository");
                    // A sibling named Startup.old already exists, so the Startup folder must still
                    // be created even though a folder whose name begins with Startup is present.
                    Directory.CreateDirectory(Path.Combine(served, "files", "Word", "Startup.old"));
                    // The tree is opened recursively so the server's account can write beside the
                    // existing folder.
                    Process.Start("chmod", "-R 777 " + served).WaitForExit();
                    ProfileFolder profile = NewProfile(scheme + "://127.0.0.1:" + server.Port + "/repository/", NetworkServer.UserName, NetworkServer.Password);
                    UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\a.dotm", "a");

                    Assert.Null(ClientLibraryTests.Publish(profile).Error);
                    Assert.Equal("a", File.ReadAllText(Path.Combine(served, "files", "Word", "Startup", "a.dotm")));
                }
        }

        [Fact]
        public void ProfileGoesUpAndDownThroughTheBlobService()
        {
            // The client's endpoint is the one in the settings, pointed here at a free port (Mono lets the loaded
            // settings change), so that test runs side by side don't meet.
            string folder = UpdaterSandbox.NewFolder("blobs"), address = "net.tcp://127.0.0.1:" + NetworkServer.FreePort() + "/BlobService";
            ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints[0].Address = new Uri(address);
            // The service stores blobs under the folder and accepts this account and key, which
            // the profile passes as its user name and password.
            using (AzureBlobService.BlobService.Start(address, folder, "account", "storage-key"))
            {
                ProfileFolder profile = NewProfile("https://127.0.0.1/repository/", "account", "storage-key", ConnectionType.Azure);
                // a file name holding the container's name keeps it
                PublishAndDownload(profile, Path.Combine(folder, "repository"), false, "repository-");

                // a refused call reports the service's own message
                using (var transferer = new BRINENOR.Azure.Transferer.FileTransferer(new Uri("https://127.0.0.1/repository/")))
                {
                    // A wrong key makes GetFile return false rather than throw, and LastError
                    // keeps the service's message.
                    transferer.Initialize("account", "wrong-key");
                    Assert.False(transferer.GetFile(Path.Combine(folder, "got.dotm"), "repository/files/Word/kept.dotm"));
                    Assert.Contains("Server failed to authenticate", transferer.LastError());
                }
            }
        }

        [Fact]
        public void ProfileComesDownThroughSharePointsCopyService()
        {
            string site = UpdaterSandbox.NewFolder("site");
            int port = NetworkServer.FreePort();
            using (SharePointCopyService.CopyService.Start(port, site))
            {
                // The profile is first published with no credentials into a local folder that the
                // copy service serves.
                ProfileFolder profile = NewProfile(Path.Combine(site, "repository") + "/", null, null);
                UpdaterSandbox.Write(profile.FilesFolder, @"Word\Startup\shared.dotm", "from the site");
                Assert.Null(ClientLibraryTests.Publish(profile).Error);

                ConnectionSettings connection = profile.Connection.DefaultConnectionSettings;
                // The connection is then switched to the copy service's HTTP address for the
                // download.
                connection.Source = new Uri("http://127.0.0.1:" + port + "/repository/");
                connection.ConnectionType = ConnectionType.SharePointWS;
                UpdateCompletedEventArgs downloaded = ClientLibraryTests.Download(profile);
                Assert.Null(downloaded.Error);
                Assert.Equal("from the site", File.ReadAllText(Path.Combine(WordStartup, "shared.dotm")));
            }
        }

        /// <summary>
        /// Builds a downloader for one required file into a new target folder; the caller disposes
        /// it.
        /// </summary>
        private static ITransferer Downloader(ConnectionSettings connection, string file)
        {
            ITransferer transferer = new FiletransfererFactory().CreateTransferer(connection, PathType.Url, PathType.Local, false, null);
            transferer.CustomDestinationDirectory = UpdaterSandbox.NewFolder("target");
            transferer.TransferFileList = new List<UpdaterFile> { new UpdaterFile { SourceRawPath = file, SourceBasePath = connection.SourceBasePath, Option = UpdateOption.Required } };
            return transferer;
        }

        [Fact]
        public void RefusedCredentialsAndPathsEndInTheTransferersErrors()
        {
            using (NetworkServer server = NetworkServer.Ftp())
            {
                // A wrong password: the server refuses the login, which ends the run.
                ProfileFolder refused = NewProfile("ftp://127.0.0.1:" + server.Port + "/repository/", NetworkServer.UserName, "wrong");
                UpdaterSandbox.Write(refused.FilesFolder, @"Word\Startup\refused.dotm", "refused");
                // A refused FTP login surfaces as an SDFileTransferException whose message holds
                // the 530 reply code, on both publish and download.
                Assert.Contains("530", Assert.IsType<SDFileTransferException>(ClientLibraryTests.Publish(refused).Error).Message);
                Assert.Contains("530", Assert.IsType<SDFileTransferException>(ClientLibraryTests.Download(refused).Error).Message);

                // A file the server may not read ends the whole pass; a missing one only fails its own result.
                Process.Start("chmod", "000 " + UpdaterSandbox.Write(server.Folder, @"repository\files\secret.dotm", "secret")).WaitForExit();
                // A direct connection with the right credentials, for the per-file checks below.
                var connection = new ConnectionSettings { Source = new Uri("ftp://127.0.0.1:" + server.Port + "/repository/"), UserName = NetworkServer.UserName, Password = NetworkServer.Password };
                using (ITransferer denied = Downloader(connection, "secret.dotm"))
                    Assert.Throws<SDFUnAuthorizedException>(() => denied.DownloadTransfer());
                using (ITransferer missing = Downloader(connection, "none.dotm"))
                {
                    missing.DownloadTransfer();
                    // The missing file leaves exactly one error entry instead of throwing.
                    Assert.IsType<SDFileTransferException>(missing.Errors.Single().Error);
                }
            }
            using (NetworkServer server = NetworkServer.Http())
            {
                // Over HTTP the wrong password is refused per request, so the file's result fails.
                UpdaterSandbox.Write(server.Folder, @"repository\files\a.dotm", "a");
                var connection = new ConnectionSettings { Source = new Uri("http://127.0.0.1:" + server.Port + "/repository/"), UserName = NetworkServer.UserName, Password = "wrong" };
                using (ITransferer refused = Downloader(connection, "a.dotm"))
                {
                    refused.DownloadTransfer();
                    // The wrong password gets a 401 reply, and that code appears in the single
                    // error's message.
                    Assert.Contains("401", Assert.IsType<SDFileTransferException>(refused.Errors.Single().Error).Message);
                }
            }
        }
    }
}
