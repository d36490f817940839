namespace Dordalor.Client
{
    /// <summary>
    /// The client service's event URLs (UrlEventTranslator): the prefix put before each event's
    /// path when the registry holds none (RegistrySettings.EventUrlPrefix). The paths are the web
    /// site's pages ("/manage/Pages/...", "/-Manage/..."), so the prefix is the "my" web site's
    /// default base address, the one ServerUrls builds from ApplicationSettings (this machine).
    /// </summary>
    public static class ClientServiceEvent
    {
        public const string EventUrlPrefix = "http://" + ApplicationSettings.DefaultMyWebsiteSubdomain + "." + ApplicationSettings.DefaultWebsiteParentDomain;
    }
}
