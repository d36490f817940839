/*
 * Groups four settable move/rename collaborators with three channels, each channel defaulting to a
 * new NamedChannel keyed by a ChannelNames value. Objects then exposes the four collaborators as
 * one sequence.
 */
namespace Dordalor.Client.MoveRename
{
    using System.Collections;

    using Retlang.Channels;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Threading;

    public class MoveRenameLocator
    {
        public IMoveRenameStrategy MoveRenameStrategy { get; set; }

        public IRemoteMoveRenamer RemoteMoveRenamer { get; set; }

        public IUnableToMoveTrackedItemHandler UnableToMoveTrackedItemHandler { get; set; }

        public IMoveRenamer MoveRenamer { get; set; }

        /// <summary>
        /// Each instance builds its own default channel at construction; a setter call replaces it.
        /// </summary>
        public IChannel<TrackedFoldersAndFiles> MovesAvailable { get; set; } =
            new NamedChannel<TrackedFoldersAndFiles>(ChannelNames.MovesAvailable());

        public IChannel<TrackedItemMovedMessage<TrackedFile>> RemoteFileMoveProcessed { get; set; } =
            new NamedChannel<TrackedItemMovedMessage<TrackedFile>>(ChannelNames.RemoteFileMoveProcessed());

        public IChannel<TrackedItemMovedMessage<TrackedFolder>> RemoteFolderMoveProcessed { get; set; } =
            new NamedChannel<TrackedItemMovedMessage<TrackedFolder>>(ChannelNames.RemoteFolderMoveProcessed());

        /// <summary>
        /// Yields only the four collaborators, never the channels, reading each property when
        /// enumerated, so unset ones come through as null.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return this.MoveRenameStrategy;
                yield return this.RemoteMoveRenamer;
                yield return this.UnableToMoveTrackedItemHandler;
                yield return this.MoveRenamer;
            }
        }
    }
}
