/*
 * Reports a machine without VDI: every flag reads false.
 */
namespace Dordalor.Client.OS
{
    public class DisabledVdiManager : IVdiManager
    {
        public bool IsRunningOnCitrixVDI { get { return false; } }

        public bool IsUserProfileManager { get { return false; } }

        public bool ClearCacheOnLogoff { get { return false; } }
    
        public bool AllowCacheSizeChange { get { return false; } }

        /// <summary>
        /// Null means no VDI-specific cache size is set.
        /// </summary>
        public long? CacheSizeOnVdiInBytes { get { return null; } }
    }
}
