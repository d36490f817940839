namespace Dordalor.Client
{
    /// <summary>
    /// Built-in server settings that ServerUrls uses: the names in the signed server override file
    /// and the defaults taken when no such file verifies. The defaults point at this machine. The
    /// trusted key is a public DSA key made for this build (its private half is not kept), so an
    /// override file is only loaded when signature checking is switched off.
    /// </summary>
    internal static class ApplicationSettings
    {
        public const string ServerUrlsElement = "ServerUrls";
        public const string WwwBaseUrlAttribute = "WwwBaseUrl";
        public const string UpdateUrlAttribute = "UpdateUrl";
        public const string GlobalOrchestrationLayerUrlAttribute = "GlobalOrchestrationLayerUrl";
        public const string FallbackServiceBaseUrlAttribute = "FallbackServiceBaseUrl";
        public const string FallbackMyWebsiteBaseUrlAttribute = "FallbackMyWebsiteBaseUrl";
        public const string FallbackWebsiteParentDomainAttribute = "FallbackWebsiteParentDomain";
        public const string FallbackRegionalOrchestrationLayerNameAttribute = "FallbackRegionalOrchestrationLayerName";
        public const string FallbackRegionalOrchestrationLayerIdAttribute = "FallbackRegionalOrchestrationLayerId";

        public const string DefaultServiceSubdomain = "service";
        public const string DefaultMyWebsiteSubdomain = "my";
        public const string DefaultWebsiteParentDomain = "localhost";
        public const string WwwWebsiteBaseUrlNoPort = "http://localhost";
        // {0} is the parent domain, {1} the subdomain.
        public const string FallbackServiceBaseUrlFormatString = "http://{1}.{0}";
        public const string FallbackMyWebsiteBaseUrlFormatString = "http://{1}.{0}";
        public const string DefaultGlobalUpdateUrl = "http://localhost/update";
        public const string DefaultGlobalOrchestrationLayerUrl = "http://localhost/orchestration";
        public const string FallBackRegionalOrchestrationLayerName = "local";

        public const string ServerOverrideTrustedPublicKey = "<DSAKeyValue><P>5JS+ZiA4kkS2qUUY1s0bVR/W2plgRd/OJ9Qo+G9k1bjzk0HuZYybuwLFjcJ9znFPg96bsFnbR+4Fknn+wgLSA0VDlm2A2BS1STTjmKN1Mifm7TUei3xLW1WA/Z7PGJFgu5eyJBtqJDekdHThN5ozCnfm6f1aAnZ24Aw13D97B4U=</P><Q>z0l/kHh4mTygfFjmWpDDihX2TfE=</Q><G>AwpCM0O9ylLypMdLX4J6ZAPVFrktUtBzWQ/Ke1zgsE/25UxeuVlnNqTm4cHLIarOZCwC8z1nGPFy+ZdIWr9Conau8b8YxJgzS2Yp21OWwmwn0d8HawaTPcjUyvs269mveXkIIvGKCOZD0YsHDRop37lesxYtkyBw3cnBjcs5kcA=</G><Y>x28bRKdCje5c4lnFoaL4Ge1JsxJAoAVJQ4XojhIJdWNrm3rSDYHV1KhflNUa+J+MmryaPKWVRJxfAoO1t4ierQRFSJLpVR0zSGEx3FSybSZJwBZOisGjrLlVJhqJBg20VufTvXHe6zG0p47+6AVTZAH0MLMtKa1op+Xd2U+61hQ=</Y><J>AAAAARpMTKSdrADoXVRR+sfgZftRddV13P132alye2GfdTPSuKSHp1m3rdoCYjZp+B8ZhvqGJUsKDgWMKX15KBT4Vb7HWr4x4YSjtYhFizKlKMN5MVOQGLsRKEddO+jyEDmFcyXZut4dSsA2HG4LxA==</J><Seed>P7+mIcSczOESkoQSgB9qXXOjcvc=</Seed><PgenCounter>xQ==</PgenCounter></DSAKeyValue>";
    }
}
