/*
 * Fetches regional orchestration layers for an email hash, optionally sending an ETag, and exposes
 * the update interval.
 */
using System;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Json;

namespace Dordalor.Client.Sync
{
    public interface IGlobalOrchestrationWebServicesClient
    {
        RolResponse[] GetRegionalOrchestrationLayers(string emailHash, bool sendETag = true);

        TimeSpan UpdateInterval { get; }
    }
}
