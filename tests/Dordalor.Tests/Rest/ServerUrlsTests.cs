using System;
using Dordalor.Client;
using Xunit;

namespace Dordalor.Tests.Rest
{
    /// <summary>
    /// The service addresses ServerUrls builds when no signed override file is installed, and the
    /// joining of a base address with a resource path.
    /// </summary>
    [Collection("Registry")]
    public class ServerUrlsTests
    {
        [Fact]
        public void WithoutAnOverrideFileTheAddressesAreTheSubdomainsUnderTheDefaultParentDomain()
        {
            var serviceLocator = new ServiceLocator { Paths = new Paths() };
            var settings = new RegistrySettings();
            serviceLocator.Settings.RegistrySettings = settings;
            var serverUrls = new ServerUrls();

            serverUrls.InitializeUrls(serviceLocator);

            // A subdomain the settings leave blank is the default one.
            var subdomain = string.IsNullOrWhiteSpace(settings.ServiceSubdomain) ? "service" : settings.ServiceSubdomain;
            Assert.Equal("http://" + subdomain + ".localhost", serverUrls.FallbackServiceBaseUrl);
            Assert.Equal("localhost", serverUrls.FallbackWebsiteParentDomain);
            Assert.Equal(1, serverUrls.FallbackRegionalOrchestrationLayerId);
        }

        [Fact]
        public void ABaseAndAPathAreJoinedByOneSlashAndNeitherMayBeMissing()
        {
            Assert.Equal("http://a.localhost/v3/files", ServerUrls.UrlCombine("http://a.localhost", "v3/files"));
            Assert.Equal("http://a.localhost/v3/files", ServerUrls.UrlCombine("http://a.localhost/", "v3/files"));
            Assert.Throws<ArgumentNullException>(() => ServerUrls.UrlCombine("", "v3"));
            Assert.Throws<ArgumentNullException>(() => ServerUrls.UrlCombine("http://a.localhost", null));
        }
    }
}
