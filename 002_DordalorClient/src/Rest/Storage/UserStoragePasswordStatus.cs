/*
 * Data-contract enum marking how far a user's storage password setup has got.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest.Storage
{
  [DataContract(Namespace = "")]
  public enum UserStoragePasswordStatus
  {
    Requires_Confirmation_Code,
    Has_Confirmation_Code,
    Has_Storage_Password
  }
}
