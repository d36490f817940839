/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum DasScanResultType
  {
    NotApplicable = 0,
    Sensitive = 1,
    Insensitive = 2,
    Unclassified = 3,
  }
}
