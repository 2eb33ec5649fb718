/*
 * Zips a folder into a template archive, extracts an archive into a folder, and deletes such a
 * folder with everything in it.
 */
using Ionic.Zip;
using System.IO;

namespace ChartsCommon.ChartSystem.Helpers
{
    public static class TemplatePacker
    {

        public static void Pack(string fromPath, string toPath)
        {
            // Combining with ".." names the folder that holds toPath, which is created so Save can
            // write the archive there.
            string folderPath = Path.Combine(toPath, "..");
            Directory.CreateDirectory(folderPath);
            using (ZipFile zip = new ZipFile(toPath))
            {
                zip.AddDirectory(fromPath);
                zip.Save();
            }
        }

        public static void Unpack(string crtxFile, string path)
        {
            if (!File.Exists(crtxFile))
            {
                CommonLib.Log.Append(CommonLib.LogLevel.Error, "No crtx file found at: " + crtxFile);
                throw new FileNotFoundException(crtxFile);
            }

            using (ZipFile zip = new ZipFile(crtxFile))
            {
                // Files already present in path are replaced without prompting.
                zip.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        public static void CleanUp(string dir)
        {
            Directory.Delete(dir, true);
        }

    }
}
