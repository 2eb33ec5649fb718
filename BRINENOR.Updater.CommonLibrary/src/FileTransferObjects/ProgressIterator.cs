/*
 * Provides enumeration over a list of progress milestones that each subclass chooses by overriding
 * DataSource. GetEnumerator reads DataSource once per enumeration and yields its items in list
 * order; the non-generic enumerator forwards to it.
 */
using System.Collections;
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public abstract class ProgressIterator : IEnumerable<ProgressMileStoneConfig.ProgressMileStoneItem>
    {
        #region Abstract Properties
        protected abstract List<ProgressMileStoneConfig.ProgressMileStoneItem> DataSource { get; }

        #endregion


        #region IEnumerable<ProgressMileStoneItem> Members

        public IEnumerator<ProgressMileStoneConfig.ProgressMileStoneItem> GetEnumerator()
        {
            foreach (ProgressMileStoneConfig.ProgressMileStoneItem item in this.DataSource)
            {
                yield return item;
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
       
        #endregion
    }
}
