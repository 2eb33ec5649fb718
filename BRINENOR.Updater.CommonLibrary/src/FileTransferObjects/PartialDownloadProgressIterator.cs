/*
 * Enumerates the partial download milestones, a single cache transfer phase between start and end
 * markers, from ProgressMileStoneConfig.
 */
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class PartialDownloadProgressIterator : ProgressIterator
    {
        protected override List<ProgressMileStoneConfig.ProgressMileStoneItem> DataSource
        {
            get { return ProgressMileStoneConfig.PartialDownloadProgressMileStonesValueList; }
        }
    }
}
