/*
 * Exercises pieces of the updater's common library, one per test. The pieces are compiling a
 * folder into a file list and comparing two lists, listing zip contents, compression and string
 * encryption round trips, parsing .reg text, mapping profile paths to destination folders,
 * validating prerequisites, cleaning installed items, copying files between local folders and
 * deleting repository sub-items from a saved content view file. Each test builds its inputs in
 * fresh UpdaterSandbox folders, but several also touch real per-user state: the HKEY_CURRENT_USER
 * hive, the roaming application data folders and the user settings folder. The class is in the
 * "Updater" xUnit collection, so its tests never run in parallel with other classes in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.DestinationTranslator;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.Profile.Prerequisite;
using BRINENOR.Updater.CommonLibrary.Profile.ProfileContentManager;
using BRINENOR.Updater.FileTransferObjects;
using Ionic.Zip;
using Microsoft.Win32;
using Xunit;

namespace Tests.Updater
{
    [Collection("Updater")]
    public class CommonLibraryTests
    {
        [Fact]
        public void FileListOfAFolderComparedWithAnotherGivesTheChangedAndNewFiles()
        {
            // Two sandbox folders stand for an older and a newer state of one profile: a.dotm is
            // identical in both, b.dotm differs in content and c.txt exists only in the newer one.
            string before = UpdaterSandbox.NewFolder("before"), after = UpdaterSandbox.NewFolder("after");
            UpdaterSandbox.Write(before, @"Word\Startup\a.dotm", "a");
            UpdaterSandbox.Write(before, @"Word\Startup\b.dotm", "b");
            UpdaterSandbox.Write(after, @"Word\Startup\a.dotm", "a");
            UpdaterSandbox.Write(after, @"Word\Startup\b.dotm", "b changed");
            UpdaterSandbox.Write(after, @"MyDocuments\c.txt", "c");

            var compiler = new ProfileCompiler();
            // Both folders are compiled the same way, with a trailing slash and the same flag, so
            // the relative paths of the two lists line up for the comparison.
            FileListWrapper oldList = compiler.Compile(before + "/", true), newList = compiler.Compile(after + "/", true);
            // Extract(newList, oldList) yields the entries of the new list that are absent from or
            // differ from the old one; sorting the source paths makes the assertion independent of
            // enumeration order.
            var changed = FileListWrapper.Extract(newList, oldList).FileList.Select(f => f.SourceRawPath).OrderBy(p => p);

            // Sorted, MyDocuments comes before Word, and the unchanged a.dotm must be left out.
            Assert.Equal(new[] { @"MyDocuments\c.txt", @"Word\Startup\b.dotm" }, changed);
            // A compiled entry's destination raw path is the bare file name, without its
            // Word\Startup prefix.
            Assert.Equal(@"a.dotm", newList.FileList.Single(f => f.Filename == "a.dotm").DestinationRawPath);
        }

        [Fact]
        public void ListingAZipLeavesTheTempFolderOfTheSameNameAlone()
        {
            // A random eight-hex-digit suffix gives a name no other run shares; the same name is
            // used for a folder under the system temp path and for the top folder inside the zip.
            string name = "Templates-" + Guid.NewGuid().ToString("N").Substring(0, 8), profile = UpdaterSandbox.NewFolder("zipped");
            // This file sits in a temp folder that has the zip folder's name, and listing the
            // archive must not disturb it; its path is kept so the check can find it.
            string unrelated = UpdaterSandbox.Write(Path.Combine(Path.GetTempPath(), name), "unrelated.txt", "unrelated");
            using (var zip = new ZipFile())
            {
                zip.AddDirectoryByName(name);
                zip.AddEntry(name + "/a.dotx", "a");
                // The archive is saved over an empty file written at the profile's
                // Office\UserTemplates path, so the profile holds exactly one entry, the zip.
                zip.Save(UpdaterSandbox.Write(profile, @"Office\UserTemplates\pack.zip", ""));
            }

            FileListWrapper list = new ProfileCompiler().Compile(profile + "/", true);

            // The compiled list has one entry, the zip, whose own FileList holds only the
            // archive's file, named by its forward-slash path inside the zip; the directory entry
            // does not count.
            Assert.Equal(name + "/a.dotx", list.FileList.Single().FileList.Single().Filename);
            Assert.True(File.Exists(unrelated));
            // The temp folder lies outside the sandbox, so the test removes it itself.
            Directory.Delete(Path.GetDirectoryName(unrelated), true);
        }

        [Fact]
        public void CompressedAndEncryptedContentComesBackUnchanged()
        {
            string folder = UpdaterSandbox.NewFolder("zip");
            // Non-ASCII letters test that the text encoding survives the round trip, and a long
            // run of one character gives the compressor plenty to shrink.
            string plain = UpdaterSandbox.Write(folder, "plain.txt", "Content of a template æøå " + new string('x', 5000));
            string packed = Path.Combine(folder, "plain.txt.zip"), unpacked = Path.Combine(folder, "unpacked.txt");

            Compressor.Default.Compress(plain, packed);
            Compressor.Default.Decompress(packed, unpacked);

            // Packed bytes that differ from the plain ones show the file was actually transformed
            // and not just copied.
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(packed));
            Assert.Equal(File.ReadAllText(plain), File.ReadAllText(unpacked));
            // The same Default instance exposes the string encryption engine; an encrypted string
            // must differ from its input and decrypt back to it.
            string secret = Compressor.Default.EncryptionEngine.EncryptString("password");
            Assert.NotEqual("password", secret);
            Assert.Equal("password", Compressor.Default.EncryptionEngine.DecryptString(secret));
        }

        [Fact]
        public void RegFileParserReadsEachKindOfValue()
        {
            // The .reg text holds one key with four values: the default value written as @, a
            // string, a hex dword and a binary value whose bytes continue on the next line after a
            // trailing backslash.
            string reg = UpdaterSandbox.Write(UpdaterSandbox.NewFolder("reg"), "values.reg",
                "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_CURRENT_USER\\Software\\ValroTor\\Test]\r\n" +
                "@=\"default\"\r\n\"Name\"=\"value\"\r\n\"Count\"=dword:0000002a\r\n\"Data\"=hex:01,02,\\\r\n  03\r\n");

            IList<RegistryValue> values;
            using (var reader = new StreamReader(reg))
                values = new RegFileParser().Parse(reader);

            // Each of the four values carries the key taken from the bracketed header line.
            Assert.Equal(4, values.Count);
            Assert.All(values, v => Assert.Equal(@"HKEY_CURRENT_USER\Software\ValroTor\Test", v.Key));
            // The default value comes first and has a null name rather than "@".
            Assert.Null(values[0].Name);
            Assert.Equal("value", values.Single(v => v.Name == "Name").GetValue());
            // dword:0000002a is hexadecimal, so it reads as 42 (2 × 16 + 10).
            Assert.Equal(42, values.Single(v => v.Name == "Count").GetValue());
            // The hex list is split by the backslash continuation, and its parts are joined into
            // three bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, values.Single(v => v.Name == "Data").GetValue());
        }

        [Fact]
        public void DestinationFolderTranslatorMapsEachKindOfPath()
        {
            // The translator is a shared instance that builds destinations from this machine's
            // special folders, so the expected paths are computed the same way here.
            var translator = DestinationFolderTranslator.Instance;
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Each mapped base path yields exactly one destination: Word\Startup goes to the
            // roaming Microsoft\Word\STARTUP folder, spelled in that casing, and
            // Office\UserTemplates goes to Microsoft\Templates.
            Assert.Equal(Path.Combine(appData, "Microsoft", "Word", "STARTUP"), translator.TranslateBasePathToDestinationPath(@"Word\Startup\a.dotm").Single().Path);
            Assert.Equal(Path.Combine(appData, "Microsoft", "Templates"), translator.TranslateBasePathToDestinationPath(@"Office\UserTemplates\t.dotx").Single().Path);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), translator.TranslateBasePathToDestinationPath(@"MyDocuments\d.docx").Single().Path);
            Assert.Equal(translator.GetProgramDataFolder(), translator.TranslateBasePathToDestinationPath(@"ProgramData\x.xml").Single().Path);
            // A Drives\<letter> path maps to that drive's root, so later segments such as Shared
            // are not part of the destination path.
            Assert.Equal(@"D:\", translator.TranslateBasePathToDestinationPath(@"Drives\D\Shared\x.xml").Single().Path);
            // An unknown top folder and the registry entries folder both give no destination at
            // all.
            Assert.Empty(translator.TranslateBasePathToDestinationPath(@"Unknown\x.xml"));
            Assert.Empty(translator.TranslateBasePathToDestinationPath(@"Registry entries\x.reg"));

            // Files under Excel\Startup are required updates, while unknown paths get no update
            // option.
            Assert.Equal(UpdateOption.Required, translator.GetUpdateOption(@"Excel\Startup\a.xlam"));
            Assert.Equal(UpdateOption.None, translator.GetUpdateOption(@"Unknown\x.xml"));
            // The translator also implements IUserHiveCheck: per-user folders such as Word\Startup
            // count as user hive paths, and ProgramData does not.
            Assert.True(((IUserHiveCheck)translator).PathIsUserHivePath(@"Word\Startup\a.dotm"));
            Assert.False(((IUserHiveCheck)translator).PathIsUserHivePath(@"ProgramData\x.xml"));
        }

        [Fact]
        public void PrerequisitesOnFilesAndRegistryValues()
        {
            // The missing path is the present file's name with an extra extension, and nothing
            // ever creates it.
            string present = UpdaterSandbox.Write(UpdaterSandbox.NewFolder("prereq"), "present.txt", "x");
            string missing = present + ".missing";
            const string key = @"HKEY_CURRENT_USER\Software\ValroTorTests\Prerequisite";
            // SetValue creates the key if needed and stores the string 2 that the prerequisites
            // compare against.
            Registry.SetValue(key, "Version", "2");

            // Each call builds a prerequisite with one file and one registry string value, then
            // validates it with a fresh cache, so no result carries over between calls.
            Func<PrerequisiteValidationType, string, string, bool> validate = (type, file, version) =>
            {
                var content = new PrerequisiteContent { ValidationType = type };
                content.ItemList.FileList.Add(new UpdaterFile { FullDestinationPath = file });
                content.ItemList.RegistryEntries.Add(new RegistryStringValue { Key = key, Name = "Version", StringValue = version });
                return new PrerequisiteValidator(content, new PrerequisiteCache()).Validate();
            };

            // With All, the file must exist and the registry value must equal the expected string;
            // a missing file fails, and so does the value 3 against the stored 2.
            Assert.True(validate(PrerequisiteValidationType.All, present, "2"));
            Assert.False(validate(PrerequisiteValidationType.All, missing, "2"));
            Assert.False(validate(PrerequisiteValidationType.All, present, "3"));
            // With Any, one matching item is enough: the registry match passes despite the missing
            // file, and nothing passes when both items miss.
            Assert.True(validate(PrerequisiteValidationType.Any, missing, "2"));
            Assert.False(validate(PrerequisiteValidationType.Any, missing, "3"));
        }

        [Fact]
        public void CleanAllRemovesInstalledFilesAndRegistryValues()
        {
            // A sandbox file and a registry value stand for items that an earlier update put in
            // place.
            string installed = UpdaterSandbox.Write(UpdaterSandbox.NewFolder("installed"), @"Templates\a.dotx", "a");
            const string key = @"HKEY_CURRENT_USER\Software\ValroTorTests\Cleanup";
            Registry.SetValue(key, "Installed", "yes");
            var list = new FileListWrapper(
                new List<UpdaterFile> { new UpdaterFile { SourceRawPath = @"Office\UserTemplates\a.dotx", FullDestinationPath = installed } },
                new List<RegistryValue> { new RegistryStringValue { Key = key, Name = "Installed", StringValue = "yes" } });
            // The list saved at the current user's installed-files path is what Cleaner reads to
            // know what to remove.
            FileListWrapper.SaveToFile(list, ApplicationSettings.CurrentUserInstalledFilesPath);

            var results = new List<string>();
            var cleaner = new Cleaner();
            // Messages raised while cleaning are collected so the success text can be found
            // afterwards.
            cleaner.ResultReceived += (s, e) => results.Add(e.Message);
            // CleanAll returns the items it could not remove; null means every item went.
            FileListWrapper notRemoved = cleaner.CleanAll();

            Assert.Null(notRemoved);
            Assert.False(File.Exists(installed));
            // The installed-files list itself is deleted too, along with the file and the registry
            // value.
            Assert.False(File.Exists(ApplicationSettings.CurrentUserInstalledFilesPath));
            Assert.Null(Registry.GetValue(key, "Installed", null));
            // The success message is matched against the resource provider's text rather than a
            // literal string.
            Assert.Contains(BRINENOR.Updater.CommonLibrary.Resources.SDResourceProvider.Instance.CleanUpResourceText.CleanupSucceeded, results);
        }

        [Fact]
        public void CopyTransfererDownloadsAndUploadsBetweenFolders()
        {
            string repository = UpdaterSandbox.NewFolder("repository"), target = UpdaterSandbox.NewFolder("target");
            // The repository keeps profile files under its files subfolder, while each UpdaterFile
            // names a file by its path relative to that folder.
            UpdaterSandbox.Write(repository, @"files\Word\Startup\a.dotm", "a");
            // A local folder, given as a Uri with a trailing slash, acts as the repository source.
            var connection = new ConnectionSettings { Source = new Uri(repository + "/") };
            // Builds a fresh entry for each transferer's list, with its base path taken from the
            // connection.
            Func<UpdaterFile> file = () => new UpdaterFile { SourceRawPath = @"Word\Startup\a.dotm", SourceBasePath = connection.SourceBasePath, Option = UpdateOption.Required };

            // Url to Local is the download direction for this connection.
            using (ITransferer download = new FiletransfererFactory().CreateTransferer(connection, PathType.Url, PathType.Local, false, null))
            {
                // With a custom destination directory, the file lands under target with its
                // relative path kept, as checked below.
                download.CustomDestinationDirectory = target;
                download.TransferFileList = new List<UpdaterFile> { file() };
                download.DownloadTransfer();
                // The transferer's error messages become the failure text if this assertion fails.
                Assert.False(download.HasErrors, download.ErrorMessages);
                Assert.Equal(TransferStatus.Success, download.Results.Single().Status);
            }
            string downloaded = Path.Combine(target, "Word", "Startup", "a.dotm");
            Assert.Equal("a", File.ReadAllText(downloaded));

            // The repository copy is deleted before the upload, so finding the changed text there
            // proves the upload wrote it.
            File.WriteAllText(downloaded, "a changed");
            File.Delete(Path.Combine(repository, "files", "Word", "Startup", "a.dotm"));
            // Local to Remote builds an uploader that reads from the custom directory and writes
            // into the repository's files folder.
            using (ITransferer upload = new FiletransfererFactory().CreateTransferer(connection, PathType.Local, PathType.Remote, false, null))
            {
                upload.CustomDestinationDirectory = target;
                upload.TransferFileList = new List<UpdaterFile> { file() };
                upload.UploadTransfer();
                Assert.False(upload.HasErrors, upload.ErrorMessages);
            }
            Assert.Equal("a changed", File.ReadAllText(Path.Combine(repository, "files", "Word", "Startup", "a.dotm")));

            // Downloading a file the repository lacks sets HasErrors instead of throwing.
            using (ITransferer missing = new FiletransfererFactory().CreateTransferer(connection, PathType.Url, PathType.Local, false, null))
            {
                missing.CustomDestinationDirectory = target;
                missing.TransferFileList = new List<UpdaterFile> { new UpdaterFile { SourceRawPath = @"Word\Startup\none.dotm", SourceBasePath = connection.SourceBasePath, Option = UpdateOption.Required } };
                missing.DownloadTransfer();
                Assert.True(missing.HasErrors);
            }
        }

        [Fact]
        public void ASubItemDeletedFromAContentViewFileLeavesTheFileReadable()
        {
            // The entry has two alternate repository sub-items, and only the one named Dropped is
            // deleted later.
            var entry = new ProfileContentViewConfiguration
            {
                RepositoryConnection = new ClientConnection(),
                RepositoryLocationAlternatePath = new List<ProfileContentViewConfiguration.RepositorySubItem>
                {
                    new ProfileContentViewConfiguration.RepositorySubItem { Name = "Kept", Path = "http://127.0.0.1/kept/", AuthorizedUsers = new List<string>() },
                    new ProfileContentViewConfiguration.RepositorySubItem { Name = "Dropped", Path = "http://127.0.0.1/dropped/", AuthorizedUsers = new List<string>() }
                }
            };
            using (var stream = new MemoryStream())
            {
                // The checksum is taken over the entry serialized before CheckSum is set, and is
                // then stored on the entry.
                HelperFunctions.SaveToStreamDataContractSerializer(entry, stream);
                entry.CheckSum = HelperFunctions.CheckSum(stream);
            }
            // The file goes into the user settings folder under the content view file's base name
            // with a -test suffix, where the provider reads it.
            string path = Path.Combine(ApplicationSettings.UserSettingsFolder, ProfileContentViewConfigurationLocations.ProfileContentViewFileNameNoExtension + "-test.xml");
            BRINENOR.Updater.CommonLibrary.Util.XmlUtil.SaveXmlFile(path, new List<ProfileContentViewConfiguration> { entry });
            try
            {
                var provider = new ProfileContentViewConfigurationProvider();
                // Sub-items are matched by name alone here: the item passed for deletion has only
                // its Name set.
                Assert.True(provider.DeleteRepositorySubItems(new List<ProfileContentViewConfiguration.RepositorySubItem> { new ProfileContentViewConfiguration.RepositorySubItem { Name = "Dropped" } }));

                // Reading the file again through the provider must succeed and return only the
                // kept item.
                Assert.Equal(new[] { "Kept" }, provider.GetProfileContentViewConfiguration().Single().RepositoryLocationAlternatePath.Select(i => i.Name));
            }
            finally
            {
                // The settings file is removed even when an assertion fails.
                File.Delete(path);
            }
        }
    }
}
