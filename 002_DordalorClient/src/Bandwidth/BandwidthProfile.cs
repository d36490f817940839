/*
 * An immutable value describing one network's bandwidth limits: its name, its type, and its
 * maximum download and upload rates in bytes per second, where positive infinity means unlimited.
 * One constructor takes these values directly, as enterprise rules do; the other maps an OS
 * network. Equality covers all four values, which lets the controller skip publishing an unchanged
 * profile.
 */
using System;

using Dordalor.Client.OS;

namespace Dordalor.Client.Bandwidth
{
    public class BandwidthProfile : IEquatable<BandwidthProfile>
    {
        /// <summary>
        /// Converts megabits to bytes per second: 1,048,576 bits / 8 = 131,072 bytes, so 10 Mbps is
        /// 1,310,720.
        /// </summary>
        public const double MEGABITS_2_BYTES = 131072;

        public BandwidthProfile(string networkName, NetworkType networkType, double maxDownloadBytesPerSecond, double maxUploadBytesPerSecond)
        {
            if (networkName == null)
            {
                throw new ArgumentNullException(MessageStrings.NetworkName);
            }

            this.ValidateMaxRates(maxDownloadBytesPerSecond, maxUploadBytesPerSecond);

            this.NetworkName = networkName;
            this.NetworkType = networkType;
            this.MaxDownloadBytesPerSecond = maxDownloadBytesPerSecond;
            this.MaxUploadBytesPerSecond = maxUploadBytesPerSecond;
        }

        public BandwidthProfile(NetworkInfo networkInfo, double maxDownloadBytesPerSecond, double maxUploadBytesPerSecond)
        {
            if (networkInfo == null)
            {
                throw new ArgumentNullException(nameof(networkInfo));
            }

            this.ValidateMaxRates(maxDownloadBytesPerSecond, maxUploadBytesPerSecond);

            this.NetworkName = networkInfo.Name;
            // Only Private and Metered map to types of their own; every other OS type becomes
            // Public. Enterprise is never produced here.
            switch (networkInfo.OsNetworkType)
            {
                case OsNetworkType.Private:
                    this.NetworkType = NetworkType.Private;
                    break;

                case OsNetworkType.Metered:
                    this.NetworkType = NetworkType.Metered;
                    break;

                default:
                    this.NetworkType = NetworkType.Public;
                    break;
            }

            this.MaxDownloadBytesPerSecond = maxDownloadBytesPerSecond;
            this.MaxUploadBytesPerSecond = maxUploadBytesPerSecond;
        }

        private void ValidateMaxRates(double maxDownloadBytesPerSecond, double maxUploadBytesPerSecond)
        {
            // Zero and negative rates are rejected, while positive infinity passes. Callers
            // therefore express "no limit" with infinity, not zero.
            if (maxDownloadBytesPerSecond <= double.Epsilon)
            {
                throw new ArgumentException(MessageStrings.MaximumDownloadBytesPerSecondMustBe, nameof(maxDownloadBytesPerSecond));
            }

            if (maxUploadBytesPerSecond <= double.Epsilon)
            {
                throw new ArgumentException(MessageStrings.MaximumUploadBytesPerSecond, nameof(maxUploadBytesPerSecond));
            }
        }

        public string NetworkName { get; }

        public NetworkType NetworkType { get; }

        public double MaxDownloadBytesPerSecond { get; }

        public double MaxUploadBytesPerSecond { get; }

        public bool Equals(BandwidthProfile other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Doubles are compared exactly; two unlimited limits are equal because infinity equals
            // infinity.
            return this.NetworkName == other.NetworkName &&
                   this.NetworkType == other.NetworkType &&
                   this.MaxDownloadBytesPerSecond == other.MaxDownloadBytesPerSecond &&
                   this.MaxUploadBytesPerSecond == other.MaxUploadBytesPerSecond;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as BandwidthProfile);
        }

        public override int GetHashCode()
        {
            // Hashes the same four fields that Equals compares, so equal profiles hash alike.
            return (this.NetworkName, this.NetworkType, this.MaxDownloadBytesPerSecond, this.MaxUploadBytesPerSecond).GetHashCode();
        }

        public override string ToString()
        {
            return $"[{nameof(this.NetworkName)}]:{this.NetworkName}, [{nameof(this.NetworkType)}]:{this.NetworkType}, [{nameof(this.MaxDownloadBytesPerSecond)}]:{LimitToUserFriendlyString(this.MaxDownloadBytesPerSecond)}, [{nameof(this.MaxUploadBytesPerSecond)}]:{LimitToUserFriendlyString(this.MaxUploadBytesPerSecond)}";
        }

        public static string LimitToUserFriendlyString(double bandwidthRateInBytesPerSecond)
        {
            // Converts the rate back to Mbps for display; for example, 1,310,720 prints as 10
            // followed by the unit text.
            return double.IsPositiveInfinity(bandwidthRateInBytesPerSecond) ? MessageStrings.BandwdithUnlimited : $"{bandwidthRateInBytesPerSecond / MEGABITS_2_BYTES} {MessageStrings.MegaBitsPerSecond}";
        }
    }
}
