/*
 * Recursively copies a directory tree, creating each target folder first; File.Copy is called
 * without overwrite, so a file that already exists in the target makes it throw.
 */
using System.IO;

namespace ChartsCommon.ChartSystem.Helpers
{
    public static class FileCopy
    {
        public static void Copy(string sourceDir, string targetDir)
        {
            Directory.CreateDirectory(targetDir);

            foreach (var file in Directory.GetFiles(sourceDir))
                File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)));

            foreach (var directory in Directory.GetDirectories(sourceDir))
                Copy(directory, Path.Combine(targetDir, Path.GetFileName(directory)));
        }
    }
}
