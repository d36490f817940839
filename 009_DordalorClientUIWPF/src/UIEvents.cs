/*
 * Holds the UI layer's Retlang channels, each created per UIEvents instance: one plain Channel of
 * bool and three NamedChannels of object, all replaceable through public setters.
 */
using Retlang.Channels;

using Dordalor.Client.Threading;

namespace Dordalor.Client.UI.WPF
{
    public class UIEvents
    {
        public IChannel<bool> HideSyncErrorNotifications_Changed { get; set; } = new Channel<bool>();

        public IChannel<object> ErrorTypeFilterUpdated { get; set; }
            = new NamedChannel<object>("ErrorTypeFilterUpdated");

        public IChannel<object> SyncStatusSelectionTypeUpdated { get; set; }
            = new NamedChannel<object>("SyncStatusSelectionTypeUpdated");

        public IChannel<object> ManageSyncPointParticipantsUpdated { get; set; }
            = new NamedChannel<object>("ManageSyncPointParticipantsUpdated");
    }
}
