/*
 * Removes files from a file list when the connection in use is the configured ConnectionToFilter.
 * It drops every UpdaterFile whose SourceRawPath contains SelectedPath.
 */
using System.Linq;
using System.Collections.Generic;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.CommonLibrary {
    public class FileListFilter  {
        public ConnectionSettings ConnectionToFilter {
            get;
            set;
        }
        public string SelectedPath {
            get;
            set;
        }

        /// <summary>
        /// Nothing changes unless both connections and SelectedPath are set and the connections are
        /// Equal. The match is a case-sensitive substring test anywhere in the path, so "bin" also
        /// drops "lib\binary.dll". Only top-level entries are tested.
        /// </summary>
        public void FilterFileList(ConnectionSettings currentConnection, ref FileListWrapper filelist) {
            if (currentConnection != null && ConnectionToFilter != null &&
                currentConnection.Equals(ConnectionToFilter) && SelectedPath != null) {

                List<UpdaterFile> updaterFilteredFiles =
                    filelist.FileList.FindAll(updFile => { return !updFile.SourceRawPath.Contains(SelectedPath); });

                filelist.FileList = updaterFilteredFiles;
            }
        }
    }
}
