/*
 * Enumerates the full download milestone sequence from ProgressMileStoneConfig, built fresh for
 * each enumeration.
 */
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class DownloadProgressIterator : ProgressIterator
    {
        protected override List<ProgressMileStoneConfig.ProgressMileStoneItem> DataSource
        {
            get { return ProgressMileStoneConfig.DownloadProgressMileStonesValueList; }
        }
    }
}
