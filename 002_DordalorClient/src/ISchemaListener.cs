/*
 * Exposes one event, SSONavigated, whose arguments carry a string.
 */
using System;

namespace Dordalor.Client
{
    public interface ISchemaListener
    {
        event EventHandler<EventArgs<string>> SSONavigated;
    }
}
