/*
 * Picks a bandwidth profile from the current networks and the company policy, publishes it when it
 * changes, and derives the effective download and upload limits from it. Initialize subscribes two
 * handlers on a private fiber. Network changes go straight to UpdateProfile. Policy updates first
 * rebuild the enterprise network filters, then re-run UpdateProfile with the OS's current network
 * list. UpdateProfile stores CurrentProfile, publishes it on the locator's BandwidthProfileChanged
 * channel, and pauses or resumes sync according to the per-network-type setting. The rate getters
 * combine CurrentProfile with user limits that are read from the registry settings on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

using log4net;

using Retlang.Fibers;

using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.OS;

namespace Dordalor.Client.Bandwidth
{
    public class BandwidthController : IBandwidthController, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BandwidthController));

        private ServiceLocator serviceLocator;
        /// <summary>
        /// Last value the download getter returned, kept only to log changes. Because it starts at
        /// infinity, the first finite limit is logged as a change from unlimited.
        /// </summary>
        private double lastUsedDownloadBytesPerSecond = double.PositiveInfinity;
        private double lastUsedUploadBytesPerSecond = double.PositiveInfinity;
        /// <summary>
        /// Mode of the previously seen policy, used only to log mode switches. It starts at the
        /// enum's default value.
        /// </summary>
        private BandwidthPolicyMode lastUsedBandwidthPolicyMode;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            // Both subscriptions deliver to this single fiber, so the two handlers, and with them
            // every UpdateProfile call, are queued on it.
            var privateFiber = serviceLocator.Threading.CreateNewFiber.Invoke(this);

            // Listen to network info changed
            serviceLocator.Events.CompanyPolicyUpdated.Subscribe(privateFiber, _ => OnPolicyChanged());
            serviceLocator.OS.NetworkInfoChanged.Subscribe(privateFiber, OnNetworkInfoChanged);
        }

        /// <summary>
        /// Null while no network is known. It is always replaced by a new object and never modified
        /// in place.
        /// </summary>
        public BandwidthProfile CurrentProfile { get; private set; }

        private void OnNetworkInfoChanged(IEnumerable<NetworkInfo> networks)
        {
            this.UpdateProfile(networks);
        }

        private void OnPolicyChanged()
        {
            // Update the Network filters
            this.serviceLocator.Bandwidth.EnterpriseNetworkFilter.UpdateFilters();
            // The filters are rebuilt before this call because a NetworkBased policy reads them
            // inside UpdateProfile.
            UpdateProfile(this.serviceLocator.OS.NetworkController.Networks);
        }

        private void UpdateProfile(IEnumerable<NetworkInfo> networks)
        {
            // Materialized once because the list is scanned up to three times below.
            var networksArray = networks.ToArray();

            // With no networks the profile is cleared and null is published; the pause state is
            // not touched on this path.
            if (networksArray.Length == 0)
            {
                log.Info("no networks available, no current bandwidth profile");

                CurrentProfile = null;
                this.serviceLocator.Bandwidth.BandwidthProfileChanged.Publish(null);

                return;

            }

            var networkInfo = networksArray.FirstOrDefault(n => n.OsNetworkType == OsNetworkType.Metered);
            // Preference order is metered, then private, then whichever network comes first. For
            // example, with [Public "Cafe", Private "Home"] the profile is built for "Home".
            networkInfo = networkInfo ?? networksArray.FirstOrDefault(n => n.OsNetworkType == OsNetworkType.Private) ?? networksArray.First();

            // Infinity means unlimited; these stay infinite unless a static limit applies below.
            var maxDownloadBytesPerSecond = double.PositiveInfinity;
            var maxUploadBytesPerSecond = double.PositiveInfinity;
            BandwidthProfile profile = null;

            Policy policy;
            if (this.serviceLocator.Sync.Session.TryGetCompanyPolicy(out policy) && policy.BandwidthPolicy != null)
            {
                var companyBandwidthPolicy = policy.BandwidthPolicy;
                if (this.lastUsedBandwidthPolicyMode != companyBandwidthPolicy.Mode)
                {
                    log.InfoFormat("New bandwidth policy found. Switching from {0} to {1}", this.lastUsedBandwidthPolicyMode, companyBandwidthPolicy.Mode);

                    this.lastUsedBandwidthPolicyMode = companyBandwidthPolicy.Mode;
                }

                var result = false;

                // Check if match a specific network rule
                if (companyBandwidthPolicy.Mode == BandwidthPolicyMode.NetworkBased)
                {
                    // In NetworkBased mode, the first matching enterprise rule supplies the whole
                    // profile, with NetworkType Enterprise and the rule's limits. The lookup sees
                    // the full network list, not only the preferred network.
                    result = this.serviceLocator.Bandwidth.EnterpriseNetworkFilter.TryGetEnterpriseProfile(networks, out profile);
                }

                // When no rule matched, or the mode is not NetworkBased, the result falls back to
                // a profile for the preferred network.
                if (!result)
                {
                    if (companyBandwidthPolicy.Mode == BandwidthPolicyMode.Static)
                    {
                        var staticLimit = companyBandwidthPolicy.StaticBandwidthLimit;
                        if (staticLimit != null)
                        {
                            // A static limit applies only when it is enabled and positive. For
                            // example, 10 Mbps becomes 10 × 131072 = 1,310,720 bytes per second;
                            // otherwise that direction stays unlimited.
                            if (staticLimit.UploadLimitEnabled == EnabledState.Enabled && staticLimit.UploadLimitSpeedMbps > 0)
                            {
                                maxUploadBytesPerSecond = staticLimit.UploadLimitSpeedMbps * BandwidthProfile.MEGABITS_2_BYTES;
                            }

                            if (staticLimit.DownloadLimitEnabled == EnabledState.Enabled && staticLimit.DownloadLimitSpeedMbps > 0)
                            {
                                maxDownloadBytesPerSecond = staticLimit.DownloadLimitSpeedMbps * BandwidthProfile.MEGABITS_2_BYTES;
                            }
                        }
                        else
                        {
                            log.WarnFormat("Bandwidth policy mode is {0} but no static bandwidth limit is set.", companyBandwidthPolicy.Mode);
                        }
                    }

                    // Get the network profile
                    profile = new BandwidthProfile(networkInfo, maxDownloadBytesPerSecond, maxUploadBytesPerSecond);
                }
            }
            else
            {
                // Reached both when no policy is available and when the policy has no bandwidth
                // section. Only the latter logs a warning, and in either case the profile is
                // unlimited.
                if (policy != null && policy.BandwidthPolicy == null)
                {
                    log.Warn(MessageStrings.BandwdithPolicyMissedFromPolicies);
                }

                profile = new BandwidthProfile(networkInfo, maxDownloadBytesPerSecond, maxUploadBytesPerSecond);
            }

            // Update profile if changed
            if (!profile.Equals(this.CurrentProfile))
            {
                // Profile equality compares name, type and both limits, so a new but identical
                // profile is neither republished nor re-checked for pausing.
                log.InfoFormat("Current bandwidth profile: {0}", profile);
                this.CurrentProfile = profile;
                this.serviceLocator.Bandwidth.BandwidthProfileChanged.Publish(this.CurrentProfile);
                this.PauseResumeIfRequired(profile?.NetworkType);
            }
        }

        /// <summary>
        /// The rates are read from the settings on each use; the pause choice of the current
        /// network is checked again here.
        /// </summary>
        public void ApplySettings()
        {
            // A null profile passes null, which makes PauseResumeIfRequired want sync running.
            this.PauseResumeIfRequired(this.CurrentProfile?.NetworkType);
        }

        /// <summary>
        /// Pauses with reason ByBandwidthSettings when the registry setting for this network type
        /// asks for it, and resumes otherwise. It acts only when that wish differs from the
        /// pauser's current Paused flag, so repeated calls with the same input do nothing. A null
        /// type never asks for a pause.
        /// </summary>
        private void PauseResumeIfRequired(NetworkType? newNetworkType)
        {
            var shouldPause = newNetworkType != null && serviceLocator.Settings.RegistrySettings.GetPauseOnNetworkType((NetworkType)newNetworkType);
            var isPaused = serviceLocator.Threading.Pauser.Paused;

            if (shouldPause != isPaused)
            {
                if (shouldPause)
                {
                    log.InfoFormat(MessageStrings.SyncBlockedInConflictWithSettingForNetworkType, newNetworkType);

                    serviceLocator.Threading.Pauser.Pause(PauseReason.ByBandwidthSettings);
                }
                else
                {
                    log.InfoFormat(MessageStrings.SyncNotBlockedInConflictWithSettingForNetworkType, newNetworkType);
                    serviceLocator.Threading.Pauser.Resume(PauseReason.ByBandwidthSettings);
                }
            }
        }


        /// <summary>
        /// The effective download limit is the profile's maximum, lowered to the user's registry
        /// limit for that network type when that limit is enabled; the smaller value wins. For
        /// example, a profile of 1,310,720 with a user limit of 524,288 gives 524,288, while an
        /// unlimited profile with the user limit off stays infinite.
        /// </summary>
        public double DownloadBytesPerSecond
        {
            get
            {
                // Read once so the null check and the later reads use the same profile, even if
                // UpdateProfile replaces it meanwhile.
                BandwidthProfile profile = CurrentProfile;
                if (profile == null)
                {
                    // Without a profile there is no limit, and the last-used value is not updated
                    // on this path.
                    return double.PositiveInfinity;
                }

                var result = profile.MaxDownloadBytesPerSecond;

                if (serviceLocator.Settings.RegistrySettings.GetDownloadLimitEnabled(profile.NetworkType))
                {
                    double userConfigurableLimit = serviceLocator.Settings.RegistrySettings.GetDownloadBytesPerSecond(profile.NetworkType);
                    if (result > userConfigurableLimit)
                    {
                        result = userConfigurableLimit;
                    }
                }

                // Logs each change of the returned value, shown in Mbps or as unlimited.
                if (lastUsedDownloadBytesPerSecond != result)
                {
                    log.Info(MessageStrings.DownloadBandwidthLimitChangedFrom
                        + BandwidthProfile.LimitToUserFriendlyString(lastUsedDownloadBytesPerSecond)
                        + MessageStrings.To
                        + BandwidthProfile.LimitToUserFriendlyString(result));
                    lastUsedDownloadBytesPerSecond = result;
                }

                return result;
            }
        }

        /// <summary>
        /// Follows the same rules as DownloadBytesPerSecond, applied to the upload maximum and the
        /// user's upload settings.
        /// </summary>
        public double UploadBytesPerSecond
        {
            get
            {
                BandwidthProfile profile = CurrentProfile;
                if (profile == null)
                {
                    return double.PositiveInfinity;
                }

                var result = profile.MaxUploadBytesPerSecond;

                if (serviceLocator.Settings.RegistrySettings.GetUploadLimitEnabled(profile.NetworkType))
                {
                    double userConfigurableLimit = serviceLocator.Settings.RegistrySettings.GetUploadBytesPerSecond(profile.NetworkType);
                    if (result > userConfigurableLimit)
                    {
                        result = userConfigurableLimit;
                    }
                }

                if (lastUsedUploadBytesPerSecond != result)
                {
                    log.Info(MessageStrings.UploadBandwidthLimitChangedFrom
                        + BandwidthProfile.LimitToUserFriendlyString(lastUsedUploadBytesPerSecond)
                        + MessageStrings.To
                        + BandwidthProfile.LimitToUserFriendlyString(result));
                    lastUsedUploadBytesPerSecond = result;
                }

                return result;
            }
        }
    }
}
