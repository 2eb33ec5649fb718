/*
 * Tracks paging for a worker loop: workers call AddItemIdx once per item and then ask IsPageFull
 * and IsItemOnPage. The UI moves between pages with SetNewPage and its wrappers, which also reset
 * the counter for the next run. Item indexes are 1-based and page numbers start at 1. When
 * multipage is disabled, every item counts as on the page and none fills it.
 */
using System;
using System.Linq;

using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers
{
    public class MultipageArgs
    {
        #region Members

        #region Private
        private int loadedItemsOnCurrentPage;
        private int idxItemFirstOnCurrentPage;
        /// <summary>
        /// A page size of int.MaxValue marks the single-page mode from InitAllInOnePage. The paging
        /// properties test for it before using IdxEndItemExcluded, which would wrap past
        /// int.MaxValue in an unchecked context.
        /// </summary>
        private const int ItemsPerPage_OnePageOnly = int.MaxValue;
        private int pageSize;
        private int idxCnt;
        #endregion

        #region Public
        public const int PageSize_Default = 10;
        public bool EnableMultipage { get; set; }
        public bool isClearNewPage;
        public int TotalItems
        {
            get
            {
                return totalItems;
            }
            set
            {
                totalItems = !EnableMultipage ? 0 : value; // when disabling multipage: totalItems = 0 for preventing pagination, i.e. AddItemIdx cannot overflow.
            }
        }
        public event System.Action OnLoadCompleted;

        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                // Zero or negative sizes fall back to PageSize_Default, which is 10.
                pageSize = (0 < value) ? value : PageSize_Default;
            }
        }
        #endregion

        #endregion

        #region Properties

        private int totalItems = 0;
        #endregion

        #region Constructors
        private MultipageArgs()
        {
            idxItemFirstOnCurrentPage = 1; // reset pagination for avoiding idx not in range.
            isClearNewPage = true;
            EnableMultipage = true;
            ResetCnt();
        }

        #endregion

        #region Static Methods
        /// <summary>
        /// The initializer sets EnableMultipage before PageSize. TotalItems reads EnableMultipage
        /// each time it is assigned, so with multipage off it stays 0.
        /// </summary>
        public static MultipageArgs InitFromConfig()
        {
            return new MultipageArgs()
            {
                EnableMultipage = Config.CurrentConfig<bool>(ShopperType.Slide, "MultipageEnabled"),
                PageSize = UserSettings.Instance.MultipagePageSize
            };
        }

        public static MultipageArgs InitAllInOnePage()
        {
            return new MultipageArgs() { PageSize = ItemsPerPage_OnePageOnly, EnableMultipage = true };
        }
        #endregion

        #region Methods

        #region Public

        public void AddItemIdx()
        {
            if (!EnableMultipage)
                return;

            idxCnt++;
        }

        /// <summary>
        /// Unlike AddItemIdx, this also grows TotalItems and raises OnLoadCompleted, so listeners
        /// can refresh page counts as items are found.
        /// </summary>
        public void AddFoundItemIdx()
        {
            if (!EnableMultipage)
                return;

            idxCnt++;
            TotalItems += 1;
            UpdateUI();
        }

        #endregion

        #region Public Properties

        public int IdxEndItemExcluded
        {
            get
            {
                return idxItemFirstOnCurrentPage + PageSize;
            }
        }

        public bool IsPageFull
        {
            get
            {
                return EnableMultipage && PageSize != ItemsPerPage_OnePageOnly
                        &&
                        !(idxCnt < IdxEndItemExcluded);
            }
        }

        public bool IsItemOnPage
        {
            get
            {
                return !EnableMultipage || 
                        (PageSize == ItemsPerPage_OnePageOnly)
                        || (idxCnt >= idxItemFirstOnCurrentPage && idxCnt < IdxEndItemExcluded);
            }
        }

        /// <summary>
        /// Rounds up: item 25 with page size 10 gives 25 / 10 = 2, plus 1 for the remainder 5, so
        /// page 3; item 20 gives page 2, and an index of 0 or less gives 0.
        /// </summary>
        private int CalculatePage(int idxItem, int pagesize)
        {
            if (!(0 < idxItem))
                return 0;

            pagesize = pagesize > 0 ? pagesize : ItemsPerPage_OnePageOnly;

            return (idxItem%pagesize) > 0 ? (idxItem/pagesize) + 1 : (idxItem/pagesize);
        }
        public int TotalPages
        {
            get
            {
                int total = CalculatePage(TotalItems, PageSize);
                // With no items TotalPages is still 1, so an empty result shows as one page.
                return 0 < total ? total : 1;
            }
        }
        public int CurrentPage
        {
            get
            {
                // The page is derived from the first index on it: index 11 with page size 10 gives
                // page 2.
                return CalculatePage(idxItemFirstOnCurrentPage, PageSize);
            }
        }
        public bool AllowNextPage
        {
            get
            {
                return TotalPages == 0 || CurrentPage < TotalPages;
            }
        }
        public bool AllowPrevPage
        {
            get
            {
                return TotalPages == 0 || CurrentPage > 1;
            }
        }

        #endregion

        public void UpdateUI()
        {
            if (null != OnLoadCompleted)
                this.OnLoadCompleted();
        }

        #region Set X Page of the Multipage
        public bool SetNextPage()
        {
            // SetNextPage and SetPrevPage rely on the range check in SetNewPage, so they return
            // false at the last or first page.
            return SetNewPage(CurrentPage + 1);
        }
        public bool SetPrevPage()
        {
            return SetNewPage(CurrentPage - 1);
        }
        #endregion

        /// <summary>
        /// Page numbers outside 1 to TotalPages are refused with false and leave the state
        /// unchanged; page 3 with page size 10 starts at index 21.
        /// </summary>
        public bool SetNewPage(int pageNo)
        {
            if (!(0 < pageNo && pageNo <= TotalPages))
                return false;

            // idx is 1-index-based.
            idxItemFirstOnCurrentPage = ((pageNo - 1) * PageSize) + 1;

            // idxCnt can start from 0.
            ResetCnt();

            return true;
        }

        public void ResetCnt()
        {
            idxCnt = 0;
        }

        #endregion
    }
}
