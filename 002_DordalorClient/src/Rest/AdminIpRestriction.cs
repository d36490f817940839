/*
 * Data contract holding two optional strings, AllowedIPs then Message, each left out of output
 * when null.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public partial class AdminIpRestriction
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string AllowedIPs;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string Message;
    }
}
