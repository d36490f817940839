using System;

namespace Dordalor.Client
{
    /// <summary>
    /// The network list manager could not be asked for the connected networks.
    /// </summary>
    public class CantGetNetworkInfoException : Exception
    {
        public CantGetNetworkInfoException(Exception inner)
            : base("Could not read the connected networks", inner)
        {
        }
    }
}
