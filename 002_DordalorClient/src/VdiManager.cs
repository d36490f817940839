/*
 * Decides whether the client runs on a Citrix VDI and, if so, whether the local drive cache must
 * be cleared when the Windows session ends. Initialize reads the flags from registry settings and
 * must run before Start or any property. Start hooks the application's SessionEnding event only
 * when the VDI flag, the clear-on-logoff flag and the Citrix profile manager registry value are
 * all set. The same settings supply a VDI-specific cache size, and while that size applies, cache
 * size changes are disallowed.
 */
using log4net;
using Microsoft.Win32;
using Dordalor.Client.IO;
using Dordalor.Client.OS;
using Dordalor.Client.Startup;
using System;
using System.Windows;

namespace Dordalor.Client
{
    public class VdiManager : IVdiManager, IStartable, IInitializable
    {
        private const string CITRIX_UPM_PATH = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Citrix\UserProfileManagerHDX";
        private const string CITRIX_UPM_KEY = "ServiceActive";
        private static readonly ILog log = LogManager.GetLogger(typeof(VdiManager));
        protected ISettings settings;
        private ServiceLocator serviceLocator;

        /// <summary>
        /// Caches the settings and flags once, so later changes to the settings are not picked up.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.settings = serviceLocator.Settings.RegistrySettings;
            this.IsRunningOnCitrixVDI = this.settings.IsRunningOnVDI;
            this.ClearCacheOnLogoff = this.settings.ClearCacheOnLogoff;
        }

        /// <summary>
        /// All three conditions must hold. The registry is queried last, and only when both
        /// settings flags are true.
        /// </summary>
        private bool IsCacheOnLogoffToBeCleared()
        {
            if (!this.IsRunningOnCitrixVDI)
                return false;
            if (!this.ClearCacheOnLogoff)
                return false;

            return this.IsUserProfileManager;
        }

        public void Start()
        {
            // An empty string yields "will be  enabled", and false yields "will be NOT enabled".
            log.InfoFormat("VdiManager.Start() the VDI feature will be {0} enabled.", this.IsRunningOnCitrixVDI ? "" : "NOT");
            if (this.IsCacheOnLogoffToBeCleared())
            {
                log.InfoFormat("VdiManager.Startup() : Intercepting shutdown event so the cache will be cleared", new object[0]);
                // Subscribed at most once per Start call. Calling Start twice would attach the
                // handler twice.
                serviceLocator.Application.SessionEnding += this.Application_SessionEnding;
            }
        }

        /// <summary>
        /// Null unless the client is on VDI and a kilobyte size is configured. Otherwise the size
        /// is converted to bytes through SizeUtil.
        /// </summary>
        public long? CacheSizeOnVdiInBytes
        {
            get
            {
                int? cacheSize = this.settings.VdiDriveCacheSizeInKilobytes;
                if (this.IsRunningOnCitrixVDI && cacheSize != null)
                {
                    return SizeUtil.KilobytesToBytes(cacheSize.Value);
                }
                return null;
            }
        }

        private void Application_SessionEnding(object sender, EventArgs e)
        {
            // Runs synchronously inside the session-ending event, so the cache is cleared before
            // the session closes.
            this.serviceLocator.Drive.DriveHandler.ClearCacheSync(true);
            log.InfoFormat("VdiManager.Application_Shutdown() : Clearing cache", new object[0]);
        }

        public bool IsRunningOnCitrixVDI { get; protected set; }
        public bool ClearCacheOnLogoff { get; protected set; }

        public virtual bool IsUserProfileManager
        {
            get
            {
                // Registry.GetValue returns null when the key is absent and 0 when the value is
                // absent. Either way the result is false. Only a stored 1 counts.
                return 1 == (int)(Microsoft.Win32.Registry.GetValue(CITRIX_UPM_PATH, CITRIX_UPM_KEY, 0) ?? 0);
            }
        }

        /// <summary>
        /// Cache size is user-adjustable only when no VDI size is in force.
        /// </summary>
        public bool AllowCacheSizeChange => !this.CacheSizeOnVdiInBytes.HasValue;
    }
}
