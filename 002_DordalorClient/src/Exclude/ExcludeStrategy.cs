/*
 * Decides whether a sync path is excluded and announces the verdict. Initialize caches the locator
 * and its exclusion set, so it must run before Exclude. Exclude asks the file system whether the
 * path is a directory, then publishes a folder or file exclusion message carrying the path and the
 * verdict.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    public class ExcludeStrategy : IExcludeStrategy
    {
        private ServiceLocator serviceLocator;
        private IExclusionSet exclusionSet;

        public void Initialize( ServiceLocator serviceLocator )
        {
            this.serviceLocator = serviceLocator;
            exclusionSet = serviceLocator.Exclude.ExclusionSet;
        }
        
        public void Exclude(SyncPath syncPath)
        {
            // The directory test drives both the exclusion check and the choice of message
            // channel.
            var isDirectory = serviceLocator.IO.FileSystem.IsDirectory(syncPath.OriginalPath);
            var excludeIt = exclusionSet.Excludes( syncPath, isDirectory );

            if( isDirectory )
            {
                var message = new FolderExclusionMessage(syncPath, excludeIt);
                serviceLocator.Exclude.FolderExclusionMessage.Publish(message);    
            }
            else
            {
                var message = new FileExclusionMessage(syncPath, excludeIt);
                serviceLocator.Exclude.FileExclusionMessage.Publish(message);    
            }            
        }
    }
}
