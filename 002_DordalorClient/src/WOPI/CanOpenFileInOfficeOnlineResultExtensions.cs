/*
 * Reports the open-in-Office-Online menu as visible by checking the result with IsAny against
 * True, FileNotSynced and FileHasUnsavedEdits.
 */
using Dordalor.Client.Core;

namespace Dordalor.Client.WOPI
{
    public static class CanOpenFileInOfficeOnlineResultExtensions
    {
        public static bool IsOpenInOfficeOnlineMenuVisible(this CanOpenFileInOfficeOnlineResult canOpen)
        {
            return canOpen.IsAny(CanOpenFileInOfficeOnlineResult.True,
                CanOpenFileInOfficeOnlineResult.FileNotSynced,
                CanOpenFileInOfficeOnlineResult.FileHasUnsavedEdits);
        }
    }
}
