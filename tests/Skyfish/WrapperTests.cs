/*
 * Tests the image-library wrapper against a local ImageLibrary built from relative paths, which
 * each test disposes through its using block. A test connects, reads folders, files, search
 * results or downloads through the returned wrapper, and checks them against the files it created.
 * Restart is called after the library's folder is changed on disk, and in the first test between
 * connecting and reading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Skyfish
{
    public class WrapperTests
    {
        [Fact]
        public void Signs_in_and_signs_in_again_after_a_401()
        {
            using (var library = new ImageLibrary(@"Cars/red.jpg"))
            {
                var wrapper = library.Connect();
                Assert.False(wrapper.IsNoInternetConnection);
                // The wrapper is made before Restart and read after it, so the same instance must
                // still return the single Cars folder.
                library.Restart();
                Assert.Equal("Cars", Assert.Single(wrapper.Folders).Name);
            }
        }

        [Fact]
        public void A_wrong_secret_or_password_is_refused()
        {
            using (var library = new ImageLibrary(@"Cars/red.jpg"))
            {
                // A refused secret shows up as empty folder and file lists rather than a lost
                // connection, because IsNoInternetConnection stays false; a wrong password is
                // refused the same way.
                var wrapper = library.Connect("other-secret");
                Assert.False(wrapper.IsNoInternetConnection);
                Assert.Empty(wrapper.MediaFiles);
                Assert.Empty(wrapper.Folders);
                Assert.Empty(library.Connect(password: "wrong").MediaFiles);
            }
        }

        [Fact]
        public void The_folder_tree_drops_empty_folders_and_keeps_the_parents_of_full_ones()
        {
            using (var library = new ImageLibrary(@"Animals/Cats/tom.jpg", @"Animals/Cats/kit.jpg", @"Cars/red.jpg"))
            {
                // Dogs and Empty hold no files and are made after the library started, hence the
                // Restart before connecting.
                Directory.CreateDirectory(Path.Combine(library.Folder, "Animals", "Dogs"));
                Directory.CreateDirectory(Path.Combine(library.Folder, "Empty"));
                library.Restart();
                var wrapper = library.Connect();

                // Parents come before their children. Animals is kept only as the parent of Cats,
                // while Dogs and the top-level Empty are dropped; FileCount counts all three
                // images and Cats counts two.
                Assert.Equal(new[] { "Animals", "Cats", "Cars" }, wrapper.Folders.Select(f => f.Name));
                var cats = wrapper.Folders.Single(f => f.Name == "Cats");
                Assert.Equal(2, cats.FilesCount);
                Assert.Equal(3, wrapper.FileCount);
                var tom = wrapper.CacheGetFolderFiles(cats.Id).Single(f => f.Filename == "tom.jpg");
                // The repository path is relative and starts with Library, not with the test
                // folder.
                Assert.Equal(Path.Combine("Library", "Animals", "Cats", "tom.jpg"), wrapper.GetFileRepositoryPath(tom.UniqueMediaId));
            }
        }

        [Fact]
        public void Lists_all_images_over_several_pages()
        {
            // The names run from p1 to p45; 45 distinct ids together with the last name show that
            // no image is lost or counted twice across pages.
            using (var library = new ImageLibrary(Enumerable.Range(1, 45).Select(i => "Photos/p" + i + ".jpg").ToArray()))
            {
                var files = library.Connect().MediaFiles;
                Assert.Equal(45, files.Select(f => f.UniqueMediaId).Distinct().Count());
                Assert.Contains(files, f => f.Filename == "p45.jpg");
            }
        }

        [Fact]
        public void Searches_by_terms_in_file_names_and_keywords()
        {
            using (var library = new ImageLibrary(@"Cars/red.jpg", @"Cars/old.jpg|red car|vintage", @"Animals/cat.jpg|red"))
            {
                // Keywords come from the parts after each bar. Only old.jpg has red car as one
                // whole keyword, while red.jpg and cat.jpg have just the word red.
                var found = library.Connect().SearchFiles(new Dictionary<string, int> { { "red car", 1 }, { "car", 2 } }, "320px");
                var file = Assert.Single(found);
                Assert.Equal("old.jpg", file.Filename);
                Assert.Equal(new[] { "red car", "vintage" }, file.Keywords);
                Assert.StartsWith(library.Url, file.ThumbnailUrl);
            }
        }

        [Fact]
        public void A_search_term_with_an_ampersand_is_sent_whole()
        {
            // red.jpg also contains the letters r and d, so a term cut at the ampersand could
            // match it; only r&d.jpg may come back.
            using (var library = new ImageLibrary(@"Cars/r&d.jpg", @"Cars/red.jpg"))
            {
                var found = library.Connect().SearchFiles(new Dictionary<string, int> { { "r&d", 1 } }, "320px");
                Assert.Equal("r&d.jpg", Assert.Single(found).Filename);
            }
        }

        [Fact]
        public void Downloads_an_image_to_a_file()
        {
            using (var library = new ImageLibrary(@"Cars/red.jpg"))
            {
                var wrapper = library.Connect();
                var target = Path.Combine(library.Folder, "download.jpg");
                Assert.True(wrapper.Download(wrapper.MediaFiles.Single().UniqueMediaId, "1024px", target));
                // The downloaded bytes must equal the source image exactly.
                Assert.Equal(File.ReadAllBytes(Path.Combine(library.Folder, "Cars", "red.jpg")), File.ReadAllBytes(target));
            }
        }
    }
}
