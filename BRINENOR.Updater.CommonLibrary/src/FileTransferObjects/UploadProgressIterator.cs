/*
 * Gives the ProgressIterator base class the upload milestone list as its data, read from
 * ProgressMileStoneConfig each time the property is used.
 */
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class UploadProgressIterator : ProgressIterator
    {
        protected override System.Collections.Generic.List<ProgressMileStoneConfig.ProgressMileStoneItem> DataSource
        {
            get
            {                
                return ProgressMileStoneConfig.UploadProgressMileStonesValueList; 
            }
        }
    }
}
