/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum AuthenticationMethod
  {
    None = 0,
    SSO = 1,
    RequiresConfirmationCode = 2,
    HasConfirmationCode = 3,
    Password = 4,
  }
}
