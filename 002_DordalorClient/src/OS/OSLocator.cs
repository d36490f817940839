/*
 * Holds OS service interfaces as settable properties, along with Retlang channels for OS-level
 * notifications: noticed folders and files, item state changes, connection messages, network
 * changes and shell folder observation ending. Services are assigned from outside, while each
 * locator starts with its own fresh NamedChannel instances.
 */
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Dordalor.Client.OS
{
  public class OSLocator
  {
    public IProcessUtil ProcessUtil { get; set; }
    public IShellIntegration ShellIntegration { get; set; }
    public ISpaceInDriveProvider SpaceInDriveProvider { get; set; }
    public IFileSystemItemStateController FileSystemItemStateController { get; set; }
    public IVdiManager VdiManager { get; set; }
    public IShutdownManager ShutdownManager { get; set; }
    public INetworkController NetworkController { get; set; }
    public IDateTimeFormatter DateTimeFormatter { get; set; }

    /// <summary>
    /// The iterator reads each property only when enumeration reaches it, so it yields the values
    /// current at that moment, including nulls for services not yet assigned. It covers seven
    /// services, from ProcessUtil to NetworkController.
    /// </summary>
    public IEnumerable Objects
    {
      get
      {
        yield return ProcessUtil;
        yield return ShellIntegration;
        yield return SpaceInDriveProvider;
        yield return FileSystemItemStateController;
        yield return VdiManager;
        yield return ShutdownManager;
        yield return NetworkController;
      }
    }

    /// <summary>
    /// Because these setters can swap a channel, subscribers attached to the previous instance do
    /// not see messages published on its replacement.
    /// </summary>
    public IChannel<FolderNoticed> FolderNoticed { get;set;} = new NamedChannel<FolderNoticed>();
    public IChannel<SyncPath> FileNoticed { get; set; } = new NamedChannel<SyncPath>();
    public IChannel<FileSystemItemStateChangedEventArgs> FileSystemItemStateChanged { get; set; } = new NamedChannel<FileSystemItemStateChangedEventArgs>();
    public IChannel<ConnectionMessage> SystemConnectionMessage { get; set; } = new NamedChannel<ConnectionMessage>();
    public IChannel<IEnumerable<NetworkInfo>> NetworkInfoChanged { get; set; } = new NamedChannel<IEnumerable<NetworkInfo>>();
    public IChannel<SyncPath> ShellEndedObservingFolder { get; set; } = new NamedChannel<SyncPath>();
  }
}
