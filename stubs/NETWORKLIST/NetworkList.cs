// Stand-in for Windows' network list COM library (NETWORKLIST): a plain replacement, not the
// library. It reports this machine's network interfaces through System.Net.NetworkInformation: one
// connection per interface that is up, not loopback, and whose id is a GUID (as on Windows), in
// the private category and with no cost information.
using System;
using System.Collections;
using System.Linq;
using System.Net.NetworkInformation;

namespace NETWORKLIST
{
    public enum NLM_CONNECTIVITY
    {
    }

    public enum NLM_NETWORK_PROPERTY_CHANGE
    {
    }

    public enum NLM_NETWORK_CATEGORY
    {
        NLM_NETWORK_CATEGORY_PUBLIC = 0,
        NLM_NETWORK_CATEGORY_PRIVATE = 1,
    }

    [Flags]
    public enum NLM_CONNECTION_COST
    {
        NLM_CONNECTION_COST_FIXED = 0x2,
    }

    public interface INetwork
    {
        string GetName();

        NLM_NETWORK_CATEGORY GetCategory();
    }

    public interface INetworkConnection
    {
        INetwork GetNetwork();

        Guid GetAdapterId();
    }

    public interface INetworkConnectionCost
    {
        void GetCost(out uint pCost);
    }

    public class NetworkListManager
    {
        public bool IsConnectedToInternet => NetworkInterface.GetIsNetworkAvailable();

        public IEnumerable GetNetworkConnections()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Where(ni => Guid.TryParse(ni.Id, out _))
                .Select(ni => new Connection(Guid.Parse(ni.Id), ni.Name))
                .ToList();
        }

        private sealed class Connection : INetworkConnection, INetwork
        {
            private readonly Guid adapterId;
            private readonly string name;

            public Connection(Guid adapterId, string name)
            {
                this.adapterId = adapterId;
                this.name = name;
            }

            public INetwork GetNetwork() => this;

            public Guid GetAdapterId() => adapterId;

            public string GetName() => name;

            public NLM_NETWORK_CATEGORY GetCategory() => NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PRIVATE;
        }
    }
}
