using System;
using System.Net;

namespace Dordalor.Client.OS
{
    /// <summary>
    /// A network this machine is connected to, as the bandwidth profiles tell networks apart.
    /// </summary>
    public sealed class NetworkInfo : IEquatable<NetworkInfo>
    {
        public NetworkInfo(string name, string dnsSuffix, IPAddress address, OsNetworkType osNetworkType)
        {
            Name = name;
            DnsSuffix = dnsSuffix;
            Address = address;
            OsNetworkType = osNetworkType;
        }

        public string Name { get; }

        public string DnsSuffix { get; }

        public IPAddress Address { get; }

        public OsNetworkType OsNetworkType { get; }

        public bool Equals(NetworkInfo other)
        {
            // Address goes through object.Equals, so two null addresses match and IPAddress values
            // compare by value. Names and suffixes compare ordinally and case-sensitively.
            return other != null && Name == other.Name && DnsSuffix == other.DnsSuffix
                && Equals(Address, other.Address) && OsNetworkType == other.OsNetworkType;
        }

        public override bool Equals(object obj) => Equals(obj as NetworkInfo);

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal instances always hash alike.
        /// </summary>
        public override int GetHashCode() => (Name, DnsSuffix, Address, OsNetworkType).GetHashCode();

        public override string ToString() => $"{Name} ({OsNetworkType})";
    }
}
