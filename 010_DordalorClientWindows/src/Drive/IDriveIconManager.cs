/*
 * Contract for setting and removing an icon on a drive.
 */
namespace Dordalor.Client.Windows.Drive
{
    public interface IDriveIconManager
    {
        void SetIcon();
        void UnsetIcon();
    }
}
