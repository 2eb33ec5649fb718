/*
 * Rewrites a registry value by replacing the first listed special path it contains with the
 * machine's program data folder minus its first three characters. The folder is fetched from
 * DestinationFolderTranslator and cached in a static field once a non-empty value comes back. Any
 * error is logged and the value is returned unchanged.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using BRINENOR.Updater.CommonLibrary.Logging;
namespace BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper {
    internal class RegProgramDataValueMapper : IRegValueMapper {
        private static string programDataValueFromRegistry;
        public string Parse(string regValue) {
            int index = 0;
            try {
                string programDataValue = ProgramDataValueFromRegistry;
                // For example, D:\Data becomes Data; a folder shorter than three characters makes
                // Remove throw, and the catch below handles it.
                programDataValue = programDataValue.Remove(0, 3);
                // If the trimmed folder is itself one of the special paths, the value is left as
                // it is.
                if (!RegValueHelper.SpecialPaths.Contains(programDataValue)) {
                    index = RegValueHelper.SpecialPaths.FindIndex(
                        delegate(string specialPath) {
                            return regValue.Contains(specialPath);
                        });
                    if (index >= 0) {
                        // Replace changes every occurrence of that special path, not only the
                        // first.
                        return regValue.Replace(RegValueHelper.SpecialPaths[index], programDataValue);
                    }
                }
            } catch (Exception ex) {
                SharedLogger.Instance.WriteError(ex);
            }
            return regValue;
        }
        private static string ProgramDataValueFromRegistry {
            get {
                if (string.IsNullOrEmpty(programDataValueFromRegistry)) {
                    programDataValueFromRegistry = DestinationFolderTranslator.Instance.GetProgramDataFolder();
                }
                return programDataValueFromRegistry;
            }
        }
    }
}
