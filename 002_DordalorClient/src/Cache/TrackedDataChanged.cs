/*
 * Exception carrying only a message, thrown by AssertUnchanged when a tracked file has changed.
 */
namespace Dordalor.Client.Cache
{
using System;

public class TrackedDataChanged : Exception
{
    public TrackedDataChanged(string message)
        : base(message)
    {
    }
}
}
