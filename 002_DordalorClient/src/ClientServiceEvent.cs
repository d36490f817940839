namespace Dordalor.Client
{
    /// <summary>
    /// The client service's event URLs (UrlEventTranslator): the prefix put before each event's
    /// path when the registry holds none (RegistrySettings.EventUrlPrefix), the program's own
    /// link scheme.
    /// </summary>
    public static class ClientServiceEvent
    {
        public const string EventUrlPrefix = "syncp";
    }
}
