using System;
using System.Net;
using System.Text.RegularExpressions;

using log4net;

using Dordalor.Client.Rest;
using Dordalor.Client.OS;

namespace Dordalor.Client.Bandwidth
{
    public class RegexNetworkFilter : INetworkFilter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RegexNetworkFilter));

        private const char CIDR_SEPARATOR = '/';

        private readonly Regex nameRegex;
        private readonly Regex dnsSuffixRegex;
        
        public BandwidthNetworkRule Rule {get;}

        public RegexNetworkFilter(BandwidthNetworkRule rule)
        {
            this.Rule = rule;
            this.nameRegex = new Regex(ConvertMaskToRegexStyle(rule.NetworkNameMask), RegexOptions.IgnoreCase);
            this.dnsSuffixRegex = new Regex(ConvertMaskToRegexStyle(rule.DnsSuffixMask), RegexOptions.IgnoreCase);
        }

        public bool IsMatch(NetworkInfo networkInfo)
        {
            // Short-circuits, so the address check runs only when both masks match.
            return this.dnsSuffixRegex.IsMatch(networkInfo.DnsSuffix)
                && this.nameRegex.IsMatch(networkInfo.Name)
                && IsIPAddressInRange(this.Rule.NetworkMask, networkInfo.Address);
        }

        private bool IsIPAddressInRange(string ipRangeMask, IPAddress ipAddress)
        {
            // A missing mask never matches and is logged as a warning.
            if (string.IsNullOrEmpty(ipRangeMask))
            {
                log.Warn(MessageStrings.NetworkMaskisNotPresentInRegex);
                return false;
            }

            if (ipRangeMask == "0.0.0.0/0")
            {
                return true;
            }

            var parts = ipRangeMask.Split(CIDR_SEPARATOR);

            // Without a slash, the mask is a single address that must equal the network's address
            // exactly.
            if (parts.Length < 2)
            {
                if (IPAddress.TryParse(ipRangeMask, out var singleIP))
                {
                    return singleIP.Equals(ipAddress);
                }
                else
                {
                    log.Warn(string.Format(MessageStrings.EmptyNetworkMask, CIDR_SEPARATOR, ipRangeMask));
                    return false;
                }
            }

            if (!int.TryParse(parts[1], out var maskLen))
            {
                log.Warn(MessageStrings.InvalidMaskFormat + parts[1]);
                return false;
            }

            // The mask is built so its byte layout lines up with how BitConverter reads the
            // address bytes on a little-endian host. For /24, -1 << 8 is 0xFFFFFF00, reordered so
            // that the first three address bytes are kept. A length of 0 uses an all-zero mask,
            // which matches everything.
            var mask = maskLen == 0 ? 0 : IPAddress.HostToNetworkOrder(-1 << (32 - maskLen));

            if (!IPAddress.TryParse(parts[0], out var netAddress))
            {
                log.Warn(MessageStrings.InvalidCIDR + parts[0]);
                return false;
            }

            // An address of another family cannot lie in this range.
            if (netAddress.AddressFamily != ipAddress.AddressFamily)
            {
                return false;
            }

            int cidr = BitConverter.ToInt32(netAddress.GetAddressBytes(), 0);
            int clientIpAsInt = BitConverter.ToInt32(ipAddress.GetAddressBytes(), 0);
          
            return ((cidr & mask) == (clientIpAsInt & mask));
        }

        private string ConvertMaskToRegexStyle(string filter)
        {
            // Escapes the mask, turns each "*" into ".*" and anchors both ends. For example,
            // "Office*" matches "office-5G" but not "Guest-Office".
            return "^" + Regex.Escape(filter).Replace("\\*", ".*") + "$";
        }
    }
}
