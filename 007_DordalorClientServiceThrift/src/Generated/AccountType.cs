/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum AccountType
  {
    Unknown = 0,
    Free = 1,
    PaidIndividual = 2,
    PaidPersonal = 3,
    PaidBusiness = 4,
    TrialBusiness = 5,
    LimitedBusiness = 6,
    LimitedFree = 7,
    PendingBusiness = 8,
    Employee = 9,
    Vip = 10,
    Press = 11,
    Reseller = 12,
    ConsoleAdmin = 13,
    SupportTools = 14,
    SupportImpersonate = 15,
  }
}
