/*
 * Provides an EventArgs subclass that carries one typed item. It also adds extension methods on
 * IPlatform that map sync-point types to the platform's special folder paths and list those paths.
 */
using System;
using Dordalor.Client.Events;

namespace Dordalor.Client
{
    public class EventArgs<T> : EventArgs
    {
        public readonly T Item;

        public EventArgs(T item)
        {
            this.Item = item;
        }    
    }

    public static class PlatformExtensions
    {
        /// <summary>
        /// Each of the five listed SyncPointType values maps to its platform path, which may be
        /// null. Any other value throws ArgumentException.
        /// </summary>
        public static Cache.SyncPath GetPath(this IPlatform platform, Rest.SyncPointType syncPointType)
        {
            switch (syncPointType)
            {
                case Rest.SyncPointType.Desktop:
                    return platform.DesktopPath;
                case Rest.SyncPointType.Favorites:
                    return platform.FavoritesPath;
                case Rest.SyncPointType.MyDocuments:
                    return platform.DocumentsPath;
                case Rest.SyncPointType.MyMusic:
                    return platform.MusicPath;
                case Rest.SyncPointType.MyPictures:
                    return platform.PicturesPath;
                default:
                    throw new ArgumentException(string.Format(g.awv.iuw(), syncPointType));
            }
        }

        /// <summary>
        /// Yields lazily in the fixed order Desktop, Favorites, Documents, Music, Pictures,
        /// skipping null paths. The properties are re-read on each enumeration.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Cache.SyncPath> SpecialPaths(this IPlatform platform)
        {
            if (null != platform.DesktopPath)
            {
                yield return platform.DesktopPath;
            }

            if (null != platform.FavoritesPath)
            {
                yield return platform.FavoritesPath;
            }

            if (null != platform.DocumentsPath)
            {
                yield return platform.DocumentsPath;
            }

            if (null != platform.MusicPath)
            {
                yield return platform.MusicPath;
            }

            if (null != platform.PicturesPath)
            {
                yield return platform.PicturesPath;
            }
        }
    }
}
