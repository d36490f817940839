/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum CanOpenFileInOfficeOnlineResult
  {
    True = 0,
    FileTypeNotSupported = 1,
    FileNotFound = 2,
    FileNotInCloud = 3,
    FileNotSynced = 4,
    FileHasUnsavedEdits = 5,
    NotPartOfASyncPoint = 6,
    StorageEndpointNotFound = 7,
    WopiDisabledForCompany = 8,
    WopiDisabledForStorageEndPoint = 9,
    WopiDsiabledForDesktop = 10,
  }
}
