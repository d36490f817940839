using System.Collections;
using Retlang.Channels;
using Dordalor.Client.Input;
using Dordalor.Client.Threading;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Holds the in-use notification services and the channels on which files opened, edited,
    /// saved and closed here or on other machines are announced.
    /// </summary>
    public class InUseNotificationsLocator
    {
        public IInUseTracker InUseTracker { get; set; }

        public IInUseInputHooks InUseInputHooks { get; set; }

        public IInUseMediator InUseMediator { get; set; }

        public FileVersionController FileVersionController { get; set; }

        /// <summary>
        /// Yields the four services in this fixed order. A property that has not been set yields
        /// null; it is not skipped.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return InUseTracker;
                yield return InUseInputHooks;
                yield return InUseMediator;
                yield return FileVersionController;
            }
        }

        /// <summary>
        /// Every channel has an instance and a distinct name from construction, so publishers and
        /// subscribers share it without setup. Replacing one through its setter leaves earlier
        /// subscribers on the old instance.
        /// </summary>
        public IChannel<FileInUse> LocalMachineOpenedFile { get; set; } = new NamedChannel<FileInUse>("InUse.LocalMachineOpenedFile");
        public IChannel<FileInUse> LocalMachineEditedFile { get; set; } = new NamedChannel<FileInUse>("InUse.LocalMachineEditedFile");
        public IChannel<FileInUse> LocalMachineSavedFile { get; set; } = new NamedChannel<FileInUse>("InUse.LocalMachineSavedFile");
        public IChannel<FileInUse> LocalMachineClosedFile { get; set; } = new NamedChannel<FileInUse>("InUse.LocalMachineClosedFile");
        public IChannel<FileInUse> LocalMachineSwitchedFileVersion { get; set; } = new NamedChannel<FileInUse>("InUse.LocalMachineSwitchedFileVersion");
        public IChannel<FileInUse> RemoteMachineOpenedFile { get; set; } = new NamedChannel<FileInUse>("InUse.RemoteMachineOpenedFile");
        public IChannel<FileInUse> RemoteMachineEditedFile { get; set; } = new NamedChannel<FileInUse>("InUse.RemoteMachineEditedFile");
        public IChannel<FileInUse> RemoteMachineSavedFile { get; set; } = new NamedChannel<FileInUse>("InUse.RemoteMachineSavedFile");
        public IChannel<FileInUse> RemoteMachineClosedFile { get; set; } = new NamedChannel<FileInUse>("InUse.RemoteMachineClosedFile");
        public IChannel<FileInUse> RemoteMachineSubscribedFile { get; set; } = new NamedChannel<FileInUse>("InUse.RemoteMachineSubscribedFile");
        public IChannel<FileInUse> OutdatedFileOpened { get; set; } = new NamedChannel<FileInUse>("InUse.OutdatedFileOpened");
        /// <summary>
        /// Unlike the file channels, this one carries raw mouse input. The two below carry object,
        /// so their type says nothing about what is published.
        /// </summary>
        public IChannel<MouseInputEventParams> MouseClicked { get; set; } = new NamedChannel<MouseInputEventParams>("InUse.MouseClicked");
        public IChannel<object> FileEditSuspected { get; set; } = new NamedChannel<object>("InUse.FileEditSuspected");
        public IChannel<object> HideInUsePopup { get; set; } = new NamedChannel<object>("InUse.HideInUsePopup");
    }
}
