/*
 * Computes how much of one drive a selection of sync points would take, for display in a size bar
 * and caption. The drive's free space is read once at construction, and the caller sets
 * SpaceRequired and the unknown-size state as the selection changes. Remaining space, overflow,
 * percentage and DisplayText are all recomputed on each read from these values. Both settable
 * properties are auto-properties and raise no change notification themselves.
 */
using System;
using Dordalor.Client.IO;
using Dordalor.Client.OS;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public class SyncPointsSizeOnDriveViewModel : BindableObject
    {
        /// <summary>
        /// Holds the last computed percentage; it is only written and read inside the
        /// SpaceRequiredPercentage getter.
        /// </summary>
        private int spaceRequiredPercentage;

        public SyncPointsSizeOnDriveViewModel(string driveRoot, ISpaceInDriveProvider spaceInDriveProvider)
        {
            DriveRoot = driveRoot;
            // Captured once, so later changes in the drive's free space are not reflected.
            DriveSpaceAvailableBeforeSelection = spaceInDriveProvider.GetSelectedDrive(driveRoot).AvailableSpaceInBytes;
        }

        public string DriveRoot { get; private set; }
        public long DriveSpaceAvailableBeforeSelection { get; private set; }
        public long SpaceRequired { get; set; }
        /// <summary>
        /// Goes negative when the selection exceeds the free space.
        /// </summary>
        public long SpaceRemaining { get { return DriveSpaceAvailableBeforeSelection - SpaceRequired; } }
        public bool IsSpaceExceeded { get { return SpaceRequired > DriveSpaceAvailableBeforeSelection; } }
        /// <summary>
        /// Zero unless exceeded, e.g. 12 GB required with 10 GB free gives 2 GB.
        /// </summary>
        public long SpaceExceeded { get { return IsSpaceExceeded ? SpaceRequired - DriveSpaceAvailableBeforeSelection : 0; } }
        public UnknownSizedSyncPoints StateOfUnknowSizedSyncPoints { get; set; }

        public int SpaceRequiredPercentage
        {
            get
            {
                // Avoids dividing by zero: with no free space any requirement shows as full and
                // none as empty.
                if (DriveSpaceAvailableBeforeSelection <= 0)
                {
                    spaceRequiredPercentage = SpaceRequired > 0 ? 100 : 0;
                    return spaceRequiredPercentage;
                }
                // E.g. 3 of 8 bytes is 37.5, which rounds away from zero to 38.
                spaceRequiredPercentage =
                    (int)Math.Round((double)SpaceRequired / (double)DriveSpaceAvailableBeforeSelection * 100.0,
                        MidpointRounding.AwayFromZero);
                // Values of 100 or more are capped at 100, and a non-zero need that rounds to 0 is
                // shown as 1, e.g. 1 of 1000 bytes gives 0.1, which becomes 1.
                return spaceRequiredPercentage < 100 ? (spaceRequiredPercentage == 0 && SpaceRequired > 0 ? 1 : spaceRequiredPercentage) : 100;
            }
        }

        public string DisplayText
        {
            get
            {
                SizeUtil.SizeUnit displayUnit;
                var isUnknowSizedSyncpointSelected = StateOfUnknowSizedSyncPoints == UnknownSizedSyncPoints.OneOrMore;

                // Four captions: exceeded with unknown sizes, exceeded only, unknown sizes only,
                // and the normal case, which shows required and remaining space.
                if (IsSpaceExceeded && isUnknowSizedSyncpointSelected)
                {
                    // Each size is rounded by RoundOffUntilMBEnum, which reports the unit it chose
                    // through displayUnit; each unit is read straight after its own size, so the
                    // two sizes can use different units.
                    return string.Format("{0} {1} {2} {3} / {4} {5} {6}", Messages.DiskSpace_Known_and_Unknown_SyncPoint_Size, SizeUtil.RoundOffUntilMBEnum(SpaceRequired, out displayUnit), SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Required, SizeUtil.RoundOffUntilMBEnum(SpaceExceeded, out displayUnit), SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Exceeded);
                }
                if (IsSpaceExceeded)
                {
                    return string.Format("{0} {1} {2} / {3} {4} {5}", SizeUtil.RoundOffUntilMBEnum(SpaceRequired, out displayUnit), SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Required, SizeUtil.RoundOffUntilMBEnum(SpaceExceeded, out displayUnit), SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Exceeded);
                }
                if (isUnknowSizedSyncpointSelected)
                {
                    return string.Format("{0} {1} {2} {3}", Messages.DiskSpace_Known_and_Unknown_SyncPoint_Size, SizeUtil.RoundOffUntilMBEnum(SpaceRequired, out displayUnit), SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Required);
                }
                return string.Format("{0} {1} {2} / {3} {4} {5}", SizeUtil.RoundOffUntilMBEnum(SpaceRequired, out displayUnit),
                    SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Required, SizeUtil.RoundOffUntilMBEnum(SpaceRemaining, out displayUnit),
                    SizeUtil.SizeUnitToString(displayUnit), Messages.DiskSpace_Remaining
                       );
            }
        }
    }
}
