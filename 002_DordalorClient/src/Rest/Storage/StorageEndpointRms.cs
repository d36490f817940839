/*
 * Byte-backed data-contract enum for a storage endpoint's RMS setting; Disabled is the zero value,
 * so a default byte reads as Disabled.
 */
using System;
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest.Storage {

  [Serializable] 
  [DataContract(Namespace = "")]
  public enum StorageEndpointRms : byte{
    [EnumMember]
    Disabled, 
    [EnumMember]
    CloudRMS,
    [EnumMember]
    OnPremRMS,

  }
}
