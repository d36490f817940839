/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum CanNotFavoriteReason
  {
    Unanticipated = 0,
    FileExcluded = 1,
    FileExcludedMandatory = 2,
    FolderExcluded = 3,
    FolderExcludedMandatory = 4,
    NotEnoughSpaceOnLocalStorage = 5,
  }
}
