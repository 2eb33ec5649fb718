/*
 * Defines the progress milestones for full downloads, uploads and partial downloads as positions
 * on a scale from 0 to ProgressMaxValue. Each milestone has a start position and a duration; end
 * markers have zero duration and mark a single point, and only the long phases carry a DisplayText
 * taken from the resource provider. Every list property builds new items on each access, so
 * callers can change the returned objects without affecting later reads, and the resource strings
 * are looked up again each time.
 */
using BRINENOR.Updater.CommonLibrary.Resources;
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class ProgressMileStoneConfig
    {
        /// <summary>
        /// Upper end of the progress scale; the last milestone in every list starts exactly here.
        /// </summary>
        public const int ProgressMaxValue = 10000;

		/// <summary>
		/// The full download runs through preflight, prerequisites, caching, updating from cache,
		/// deleting obsolete files and a registry update, in that list order.
		/// </summary>
		public static List<ProgressMileStoneItem> DownloadProgressMileStonesValueList
		{
			get {
				return new List<ProgressMileStoneItem>()  
				{  
					new ProgressMileStoneItem()  
					{  
						// The download-to-cache phase takes the largest span, from 1500 for 5000
						// units to 6500, where DownloadToCacheEnd sits; the registry phase runs
						// from 9500 for 499 units to 9999, one short of the final marker at 10000.
						MileStone = ProgressMileStone.UnStarted,
						MileStoneDuration = 200,  
						MileStoneStart = 0
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.PreFlightStart,  
						MileStoneDuration = 150,  
						MileStoneStart = 200  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.PreFlightEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = 500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.PrerequisiteStart,  
						MileStoneDuration = 1000,  
						MileStoneStart = 500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.PrerequisiteEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = 1500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.DownloadToCacheStart,  
						MileStoneDuration = 5000,  
						MileStoneStart = 1500,
                        DisplayText = SDResourceProvider.Instance.UpdateResourceText.TransferingFileNbOfTotalWithTwoParams
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.DownloadToCacheEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = 6500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UpdateFromCacheStart,  
						MileStoneDuration = 1000,  
						MileStoneStart = 6500,
                        DisplayText = SDResourceProvider.Instance.UpdateResourceText.SynchronizedFileNbOfTotalWithTwoParams
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UpdateFromCacheEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = 8500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.DeleteObsolateFilesStart,  
						MileStoneDuration = 1000,  
						MileStoneStart = 8500,
                        DisplayText = SDResourceProvider.Instance.UpdateResourceText.DeletingObsoleteFileNbOfTotalWithTwoParams
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.DeleteObsolateFilesEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = 9500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UpdateRegistryStart,  
						MileStoneDuration = 499,  
						MileStoneStart = 9500  
					},  
					new ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UpdateRegistryEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = ProgressMaxValue
					}  
				};  
			}  
		}

		/// <summary>
		/// Upload milestones chain end to start: 200 plus 200 reaches UploadInitialized at 400, 400
		/// plus 500 gives 900, 900 plus 1500 gives 2400, and the upload itself runs 2400 plus 7599
		/// to 9999 before UploadEnd at ProgressMaxValue.
		/// </summary>
		public static List<ProgressMileStoneItem> UploadProgressMileStonesValueList
		{
			get
			{
				return new List<ProgressMileStoneConfig.ProgressMileStoneItem>()  
				{  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UploadUnStarted,  
						MileStoneDuration = 200,  
						MileStoneStart = 200  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UploadInitialized,  
						MileStoneDuration = 500,  
						MileStoneStart = 400  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UploadDeleteObsoleteFilesStarted,  
						MileStoneDuration = 1500,  
						MileStoneStart = 900,  
						DisplayText = SDResourceProvider.Instance.PublishResourceText.DeletingFileNbOfTotalWithTwoParams  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UploadDeleteObsoleteFilesEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = 2400  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UploadStarted,  
						MileStoneDuration = 7599,  
						MileStoneStart = 2400,  
						DisplayText = SDResourceProvider.Instance.PublishResourceText.UploadingFileNbOfTotalWithTwoParams  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{
						MileStone = ProgressMileStone.UploadEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = ProgressMaxValue  
					}  
				};  
			}
		}
		

		/// <summary>
		/// The partial download skips preflight, prerequisites and cleanup, so nearly the whole
		/// scale goes to the cache transfer, from 200 for 9799 units up to 9999.
		/// </summary>
		public static List<ProgressMileStoneConfig.ProgressMileStoneItem> PartialDownloadProgressMileStonesValueList
		{
			get
			{
				return new List<ProgressMileStoneConfig.ProgressMileStoneItem>
				{  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.UnStarted,  
						MileStoneDuration = 200,  
						MileStoneStart = 200  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.DownloadToCacheStart,  
						MileStoneDuration = 9799,  
						MileStoneStart = 200,  
						DisplayText = SDResourceProvider.Instance.UpdateResourceText.TransferingFileNbOfTotalWithTwoParams  
					},  
					new ProgressMileStoneConfig.ProgressMileStoneItem()  
					{  
						MileStone = ProgressMileStone.DownloadToCacheEnd,  
						MileStoneDuration = 0,  
						MileStoneStart = ProgressMaxValue  
					}  
				};  
			}
		}

		/// <summary>
		/// One milestone entry; MileStoneStart and MileStoneDuration are measured in the same units
		/// as ProgressMaxValue.
		/// </summary>
		public class ProgressMileStoneItem
		{
			public ProgressMileStone MileStone { get; set; }

			public int MileStoneDuration { get; set; }

			public int MileStoneStart { get; set; }

			/// <summary>
			/// Left null by the milestones that do not assign it, which include every end marker.
			/// </summary>
			public string DisplayText { get; set; }
		}
	}
}
