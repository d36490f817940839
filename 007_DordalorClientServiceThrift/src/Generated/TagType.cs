/*
 * Defines a single tag kind, UserTag, numbered 1; zero is unnamed.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum TagType
  {
    UserTag = 1,
  }
}
