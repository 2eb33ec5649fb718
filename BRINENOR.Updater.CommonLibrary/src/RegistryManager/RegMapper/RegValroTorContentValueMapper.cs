/*
 * Replaces the first SpecialPathsValroTor entry found in a registry value with the content folder
 * minus its first three characters, then turns a file URI result into a local path. Any exception
 * is logged and the original value is returned.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using BRINENOR.Updater.CommonLibrary.Logging;
namespace BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper {
    internal class RegValroTorContentValueMapper : IRegValueMapper {
        public string Parse(string regValue) {
            int index = 0;
            try {
                index =
                    RegValueHelper.SpecialPathsValroTor.FindIndex(
                        delegate(string specialPath) {
                            return regValue.Contains(specialPath);
                        });
                if (index >= 0) {
                    string path = regValue;
                    var valroTorContentPath = DestinationFolderTranslator.Instance.ValroTorContentFolder.Remove(
                        0, 3);
                    path = path.Replace(RegValueHelper.SpecialPathsValroTor[index],
                        valroTorContentPath);
                    // new Uri throws for relative text with no scheme or drive, so such results
                    // fall to the catch and the replacement is discarded.
                    var origin = new Uri(path);
                    if (origin.IsFile) {
                        path = origin.LocalPath;
                    }
                    return path;
                }
            } catch (Exception ex) {
                SharedLogger.Instance.WriteError(ex);
            }
            return regValue;
        }
    }
}
