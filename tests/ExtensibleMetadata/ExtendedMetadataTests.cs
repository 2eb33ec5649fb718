/*
 * Checks a keyword round trip through an 8×8 JPEG. A new file reads as an empty subject list.
 * Edits made through a read-write instance show up in a later read-only instance with no save
 * call. The image still decodes afterwards.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Path = System.IO.Path;
using BRINENOR.EngineComponents.ExtensibleMetadata.Core;
using BRINENOR.EngineComponents.ExtensibleMetadata.Enums;
using Xunit;

namespace Tests.ExtensibleMetadata
{
    public class ExtendedMetadataTests
    {
        [Fact]
        public void Keywords_written_to_a_JPEG_are_read_back_and_the_picture_stays_whole()
        {
            string path = Path.GetTempFileName() + ".jpg";
            using (var bitmap = new Bitmap(8, 8)) bitmap.Save(path, ImageFormat.Jpeg);
            Assert.Equal("", new ExtendedMetadata(path, FileMode.Read).CoreData.Subject.ToString());

            var subject = new ExtendedMetadata(path, FileMode.ReadWrite).CoreData.Subject;
            subject.Add("sky");
            subject.Add("harbour");
            // Adding sky and harbour and then inserting sea at 1 gives sky, sea, harbour. Removing
            // index 2 drops harbour, so the read-back text is "sky; sea" with sea at index 1.
            subject.Insert(1, "sea");
            subject.RemoveAt(2);

            var read = new ExtendedMetadata(path, FileMode.Read).CoreData.Subject;
            Assert.Equal("sky; sea", read.ToString());
            Assert.Equal(1, read.IndexOf("sea"));
            using (var image = Image.FromFile(path)) Assert.Equal(8, image.Width);
        }
    }
}
