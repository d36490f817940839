using Dordalor.Client;

namespace Dordalor.Client {
    /// <summary>
    /// Provides URLs of the servers.
    /// </summary>
    public interface IServerUrls {
        /// <summary>
        /// Initializes URLs loading them from local settings or via network depending on the implementation.
        /// </summary>
        void InitializeUrls(ServiceLocator serviceLocator);

        /// <summary>
        /// Gets the default API base URL.
        /// </summary>
        string FallbackServiceBaseUrl { get; }

        /// <summary>
        /// Gets the default user's website base URL.
        /// </summary>
        string FallbackMyWebsiteBaseUrl { get; }

        /// <summary>
        /// Gets the www website base URL.
        /// </summary>
        string WwwWebsiteBaseUrl { get; }

        /// <summary>
        /// Gets value of the default website parent domain name.
        /// </summary>
        string FallbackWebsiteParentDomain { get; }

        /// <summary>
        /// Gets ID of the default regional orchestration layer.
        /// </summary>
        int FallbackRegionalOrchestrationLayerId { get; }

        /// <summary>
        /// Gets name of the default regional orchestration layer.
        /// </summary>
        string FallbackRegionalOrchestrationLayerName { get; }

        /// <summary>
        /// Gets Update URL.
        /// </summary>
        string UpdateUrl { get; }

        /// <summary>
        /// Returns SSO parameters.
        /// </summary>
        SSOParameters SSOParameters { get; }

        /// <summary>
        /// Gets Global Orchestration Layer URL.
        /// </summary>
        string GlobalOrchestrationLayerUrl { get; }
    }
}
