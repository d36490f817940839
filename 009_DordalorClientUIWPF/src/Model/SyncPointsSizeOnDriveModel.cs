using System;
using System.Windows;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.Views;
using Dordalor.Client.Windows;
using Dordalor.Client.IO;

namespace Dordalor.Client.UI.WPF.Model
{
    /// <summary>
    /// Tracks size-on-drive for all sync points within a given drive.  
    /// </summary>
    public class SyncPointsSizeOnDriveModel : UIElement
    {
        private string driveRoot = string.Empty;
        private long driveSpaceAvailableBeforeSelection = 0;
        private long spaceRequired;

        private UnknownSizedSyncPoints stateOfUnknownSuzedSyncPoints = UnknownSizedSyncPoints.None;

        int spaceRequiredPercentage = 0;
        public SyncPointsSizeOnDriveModel(string driveRoot)
        {
            this.driveRoot = driveRoot;
            var selectedDrive = new SpaceInDriveProvider().GetSelectedDrive(driveRoot);
            // Read once here and never refreshed, so later choices don't move this baseline.
            driveSpaceAvailableBeforeSelection = selectedDrive.AvailableSpace;
        }

        /// <summary>
        /// The root of the drive being tracked.
        /// </summary>
        public string DriveRoot
        {
            get
            {
                return driveRoot;
            }
        }

        /// <summary>
        /// Space available on the drive when this model was instantiated.  Useful for during the 
        /// selection/planning process where we don't want to see the updated number as the user selects
        /// folders to sync.
        /// </summary>
        public long DriveSpaceAvailableBeforeSelection
        {
            get
            {
                return driveSpaceAvailableBeforeSelection;
            }
        }
        /// <summary>
        /// Space required for all of the sync points in the drive.  For unknown sized  sync points this will not
        /// be an educated guess, but rather live as the actual size when the sync points are eventually synced.
        /// </summary>
        public long SpaceRequired
        {
            get { return spaceRequired; }
            set { spaceRequired = value; }
        }

        /// <summary>
        /// For convenience, the space remaining if things stay without change.
        /// </summary>
        public long SpaceRemaining
        {
            get
            {
                // Goes negative when the space required is more than was available.
                return DriveSpaceAvailableBeforeSelection - SpaceRequired;
            }
        }

        /// <summary>
        /// Is there not enough space on the drive for this sync point?
        /// </summary>
        public bool IsSpaceExceeded
        {
            get
            {
                if (SpaceRequired > DriveSpaceAvailableBeforeSelection)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Bytes required to add sync point
        /// </summary>
        public long SpaceExceeded
        {
            get
            {
                if (IsSpaceExceeded)
                {
                    return SpaceRequired - DriveSpaceAvailableBeforeSelection;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Whether the drive holds sync points of unknown size.
        /// </summary>
        public UnknownSizedSyncPoints StateOfUnknowSizedSyncPoints
        {
            get
            {
                return stateOfUnknownSuzedSyncPoints;
            }
            set
            {
                stateOfUnknownSuzedSyncPoints = value;
            }
        }

        /// <summary>
        /// Determines how many folders use up the space that is available before any folders were selected.
        /// </summary>
        public int SpaceRequiredPercentage
        {
            get
            {
                // Guards against dividing by zero. A full or empty drive counts as 100% when
                // anything is required and as 0% when nothing is.
                if (DriveSpaceAvailableBeforeSelection <= 0)
                {
                    spaceRequiredPercentage = SpaceRequired > 0 ? 100 : 0;
                    return spaceRequiredPercentage;
                }

                // For example, 250 MB required against 1000 MB available gives 25.
                spaceRequiredPercentage = (int)Math.Round((double)(SpaceRequired) / (DriveSpaceAvailableBeforeSelection) * 100, MidpointRounding.AwayFromZero);

                // The result is capped at 100, so a bar bound to it stays in range when the space
                // is exceeded.
                if (spaceRequiredPercentage > 100)
                {
                    return 100;
                }
                else if (spaceRequiredPercentage == 0 && SpaceRequired > 0)
                {
                    return 1;
                }
                else
                {
                    return spaceRequiredPercentage;
                }
            }
        }


        /// <summary>
        /// Builds one of four messages. It depends on whether the space is exceeded and on whether
        /// some sync points have an unknown size.
        /// </summary>
        public string DisplayText
        {
            get
            {
                // The same variable is reused for each size, and each size's units are placed
                // straight after its call, before the next call replaces them.
                string units = string.Empty;
                bool containsUnknowSizedSyncPoints = StateOfUnknowSizedSyncPoints == UnknownSizedSyncPoints.OneOrMore;
                if (IsSpaceExceeded && containsUnknowSizedSyncPoints)
                {
                    return string.Format("{0} {1} {2} {3} / {4} {5} {6}", Messages.DiskSpace_Known_and_Unknown_SyncPoint_Size,
                                         SizeUtil.RoundOffUntilMB(SpaceRequired, out units), units,
                                         Messages.DiskSpace_Required, SizeUtil.RoundOffUntilMB(SpaceExceeded, out units),
                                         units, Messages.DiskSpace_Exceeded);
                }
                else if (IsSpaceExceeded)
                {
                    return string.Format("{0} {1} {2} / {3} {4} {5}", SizeUtil.RoundOffUntilMB(SpaceRequired, out units), units,
                                         Messages.DiskSpace_Required, SizeUtil.RoundOffUntilMB(SpaceExceeded, out units), units,
                                         Messages.DiskSpace_Exceeded);
                }
                else if (containsUnknowSizedSyncPoints)
                {
                        // With unknown sizes the remaining space isn't shown, since the total is
                        // only a lower bound.
                        return string.Format("{0} {1} {2} {3}", Messages.DiskSpace_Known_and_Unknown_SyncPoint_Size,
                                   SizeUtil.RoundOffUntilMB(SpaceRequired, out units), units,
                                 Messages.DiskSpace_Required);
                }
                else
                {
                    return string.Format("{0} {1} {2} / {3} {4} {5}", SizeUtil.RoundOffUntilMB(SpaceRequired, out units),units,
                                         Messages.DiskSpace_Required, SizeUtil.RoundOffUntilMB(SpaceRemaining, out units), units,
                                         Messages.DiskSpace_Remaining);
                }
            }
        }
    }
}
