/*
 * Gives the reasons an upload failed; Unknown is 0, so an unset value reads as Unknown.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum UploadFailureReason
  {
    Unknown = 0,
    OverQuota = 1,
    PaymentRequired = 2,
    InsufficientRightsForVersion = 3,
  }
}
