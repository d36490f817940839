/*
 * An empty subclass that adds no behaviour to FileVersionController.
 */
namespace Dordalor.Client.InUseNotifications
{
    public class DisabledFileVersionController : FileVersionController
    {
    }
}
