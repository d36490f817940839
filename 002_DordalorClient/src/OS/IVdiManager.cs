/*
 * Read-only VDI environment flags plus a nullable cache size in bytes.
 */
namespace Dordalor.Client.OS
{
	public interface IVdiManager
	{
		bool IsRunningOnCitrixVDI { get; }
		bool IsUserProfileManager { get; }
		bool ClearCacheOnLogoff { get; }
		bool AllowCacheSizeChange { get; }
		long? CacheSizeOnVdiInBytes { get; }
	}
}
