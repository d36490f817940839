/*
 * Exception for a share protected by policy; each constructor passes any message and inner
 * exception unchanged to Exception.
 */
using System;

namespace Dordalor.Client.Service
{
  public class PolicyProtectedShareException : Exception
  {
    public PolicyProtectedShareException()
    {
    }

    public PolicyProtectedShareException(string message) : base(message)
    {
    }

    public PolicyProtectedShareException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
