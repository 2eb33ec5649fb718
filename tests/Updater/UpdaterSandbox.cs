using System;
using System.IO;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// The updater's user folders (Mono reads them from the XDG variables) point into one temp
    /// folder for the whole run; its tests share one collection, so they never run at once.
    /// </summary>
    public static class UpdaterSandbox
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "updater-tests-" + Guid.NewGuid().ToString("N"));

        static UpdaterSandbox()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        }

        public static string NewFolder(string name)
        {
            string folder = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string folder, string relativePath, string content)
        {
            string path = Path.Combine(folder, relativePath.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }
    }

    [CollectionDefinition("Updater", DisableParallelization = true)]
    public class UpdaterCollection
    {
    }
}
