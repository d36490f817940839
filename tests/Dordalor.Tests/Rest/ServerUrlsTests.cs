using System;
using Dordalor.Client;
using Microsoft.Win32;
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
        public void WithoutAnOverrideFileABlankSubdomainFallsBackToTheDefaultsUnderTheParentDomain()
        {
            var previous = Registry.GetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.SERVICE_SUBDOMAIN_NAME, null);
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.SERVICE_SUBDOMAIN_NAME, "  ");
            try
            {
                var serviceLocator = new ServiceLocator { Paths = new Paths() };
                serviceLocator.Settings.RegistrySettings = new RegistrySettings();
                var serverUrls = new ServerUrls();

                serverUrls.InitializeUrls(serviceLocator);

                Assert.Equal("http://service.localhost", serverUrls.FallbackServiceBaseUrl);
                Assert.Equal("http://my.localhost", serverUrls.FallbackMyWebsiteBaseUrl);
                Assert.Equal(1, serverUrls.FallbackRegionalOrchestrationLayerId);
            }
            finally
            {
                if (previous == null)
                {
                    using (var key = Registry.CurrentUser.OpenSubKey(RegistrySettings.RELATIVE_REGISTRY_PATH, true))
                    {
                        key?.DeleteValue(RegistrySettings.SERVICE_SUBDOMAIN_NAME, false);
                    }
                }
                else
                {
                    Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.SERVICE_SUBDOMAIN_NAME, previous);
                }
            }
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
