using System;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// The updater's user folders (Mono reads them from the XDG variables) point into one temp
    /// folder for the whole run; its tests share one collection, so they never run at once.
    /// So does its common folder (cache, settings), through the machine registry value that
    /// redirects it, in a machine hive of the run's own (MONO_REGISTRY_PATH): runs side by side
    /// share neither. All is set as the test assembly loads, before anything reads them.
    /// </summary>
    public static class UpdaterSandbox
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "updater-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Start()
        {
            RuntimeHelpers.RunClassConstructor(typeof(UpdaterSandbox).TypeHandle);
        }

        static UpdaterSandbox()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ValroTor\SDUP", "RedirectSDUPFolder", Path.Combine(Root, "common"));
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

namespace System.Runtime.CompilerServices
{
    /// <summary>Marks a method the runtime calls as the assembly loads (the compiler knows it by name; .NET Framework lacks it).</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
