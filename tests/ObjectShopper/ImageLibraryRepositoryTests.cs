/*
 * Builds a temporary image library with two files and an empty folder, registers it under the
 * current user's registry and syncs the image repositories. It then checks that the resulting API
 * repository's folder tree holds only folders with files. Finally it downloads tom.jpg through
 * UpdateItem and compares its bytes and repository path with the library's file.
 */
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using Microsoft.Win32;
using Tests.Skyfish;
using Xunit;
using LibraryRepository = BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions.Skyfish;

namespace Tests.ObjectShopper
{
    [Collection("Configurations")]
    public class ImageLibraryRepositoryTests
    {
        [Fact]
        public void An_API_registry_entry_becomes_an_image_repository_whose_files_download_into_the_cache()
        {
            using (var library = new ImageLibrary(@"Animals/Cats/tom.jpg|cat", @"Cars/red.jpg"))
            {
                // The empty folder is made after the library is built, so Restart is needed for
                // the library to see it. The tree assertion below then shows it is left out.
                Directory.CreateDirectory(Path.Combine(library.Folder, "Empty"));
                library.Restart();
                Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
                var key = library.Register();
                try
                {
                    RepositoryManager.SyncRepositories(ShopperType.Image);
                }
                finally
                {
                    // The registry entry is removed even if the sync fails. The repository the
                    // sync already read stays in Settings.
                    Registry.CurrentUser.DeleteSubKeyTree(key);
                }

                var repository = Settings.Instance.ImageRepositoriesDictionary.Keys.Single(r => r.IsApi && r.ItemApi.RepositoryName == "Library");
                var tree = Settings.Instance.ImageRepositoriesDictionary[repository].Children;
                // Labels carry more text after the folder name, so only the first space-separated
                // word is compared.
                Assert.Equal(new[] { "Animals", "Cars" }, tree.Select(f => f.Label.Split(' ')[0]));
                var cats = Assert.Single(tree[0].Children);
                Assert.Equal(1, cats.FilesCount);

                var wrapper = (BRINENOR.EngineComponents.Skyfish.Wrapper)repository.ItemApi.Wrapper;
                var tom = wrapper.CacheGetFolderFiles(cats.FolderId).Single();
                // The item starts with only the cached file's id, folder and name. UpdateItem
                // fills in Source, the downloaded file, and RepositoryFilePath, which is relative
                // to the repository name.
                var item = new BaseData { Identifier = tom.UniqueMediaId, FolderId = cats.FolderId, Filename = tom.Filename };
                Assert.True(LibraryRepository.UpdateItem(repository, item));
                Assert.Equal(File.ReadAllBytes(Path.Combine(library.Folder, "Animals", "Cats", "tom.jpg")), File.ReadAllBytes(item.Source));
                Assert.Equal(Path.Combine("Library", "Animals", "Cats", "tom.jpg"), item.RepositoryFilePath);

                // The next sync of any pane would first probe the internet for this repository.
                Settings.Instance.PredefinedImageRepositories.Clear();
                Settings.Instance.ImageRepositoriesDictionary.Clear();
            }
        }
    }
}
