/*
 * Chooses which icon setter handles a folder: sync points in a local state go to the special or
 * the plain local setter, all others go to the drive setter. Initialize must run first, because
 * until then Get returns a null field.
 */
using System;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using static Dordalor.Client.Sync.SyncPointStateEx;

namespace Dordalor.Client.Shell
{
    public class FolderIconSetterProvider : IFolderIconSetterProvider, IInitializable
    {
        public IFolderIconSetter Get(SyncPoint syncPoint, SyncPath syncPath)
        {
            if (syncPoint.State.IsLocal())
            {
                // The folder's full original path is compared case-insensitively with each special
                // folder name, so only an exact path match picks the special setter.
                if (specialLocalFolderIconSetter.SpecialFolderNames.Any(f => f.Equals(syncPath.CalculateOriginalPath(), StringComparison.OrdinalIgnoreCase)))
                {
                    return specialLocalFolderIconSetter;
                }
                return localFolderIconSetter;
            }
            return driveFolderIconSetter;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            localFolderIconSetter = new LocalFolderIconSetter(serviceLocator);
            specialLocalFolderIconSetter = new SpecialLocalFolderIconSetter(serviceLocator);
            driveFolderIconSetter = new DriveFolderIconSetter(serviceLocator);
        }

        private LocalFolderIconSetter localFolderIconSetter;
        private SpecialLocalFolderIconSetter specialLocalFolderIconSetter;
        private DriveFolderIconSetter driveFolderIconSetter;
    }
}
