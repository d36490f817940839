/*
 * Tests StorageEndpoint only through its public members. It checks which download address each
 * transfer protocol version gives, when a storage-scoped access token may be handed out, and a
 * round trip through the XML array form in which the storage endpoint set keeps endpoints. Every
 * test builds its endpoints with Endpoint, so only the version, the token and the URLs change from
 * case to case.
 */
using System;
using System.IO;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Serializers;
using Dordalor.Client.Sync;
using Xunit;
using Serialized = Dordalor.Client.Sync.Serialized;

namespace Dordalor.Tests.Rest
{
    /// <summary>
    /// The addresses a storage endpoint gives transfers by its protocol version, its access-token
    /// rule, and its stored form as the storage endpoint set keeps it.
    /// </summary>
    public class StorageEndpointTests
    {
        private const string Host = "http://storage.localhost";
        private static readonly SyncPointId SyncPoint = new SyncPointId(7, 1);

        /// <summary>
        /// With no URLs given, the endpoint has the single Host address, so every address it builds
        /// starts with Host and the expected strings can be written out in full.
        /// </summary>
        private static StorageEndpoint Endpoint(TransferHttpProtocolVersion version, Token token = null, params string[] urls)
        {
            return new StorageEndpoint(Guid.NewGuid(), "store", 1, version, urls.Length == 0 ? new[] { Host } : urls,
                AuthenticationMethod.Password, true, false, "thumb", CertificateAuthenticationStatus.Required, token, true);
        }

        [Fact]
        public void DownloadsUseTheLegacyScriptBeforeV1_1AndTheVersionedApiFrom()
        {
            // For SyncPoint (7, 1) and file version 99, v1_0 joins 7 and 99 with a dash in a
            // script query, v1_1 and v1_5 share the v3 path, and v1_6 moves to v5.
            Assert.Equal(Host + "/retrieveFile.php?vToken=7-99", Endpoint(TransferHttpProtocolVersion.v1_0).GetDownloadUrl(SyncPoint, 99));
            Assert.Equal(Host + "/v3/files?syncpoint_id=7&file_version_id=99", Endpoint(TransferHttpProtocolVersion.v1_1).GetDownloadUrl(SyncPoint, 99));
            Assert.Equal(Host + "/v3/files?syncpoint_id=7&file_version_id=99", Endpoint(TransferHttpProtocolVersion.v1_5).GetDownloadUrl(SyncPoint, 99));
            Assert.Equal(Host + "/v5/files?syncpoint_id=7&file_version_id=99", Endpoint(TransferHttpProtocolVersion.v1_6).GetDownloadUrl(SyncPoint, 99));
            // An endpoint with an empty URL array has no address to pick, and GetRandomUrl is
            // expected to throw for it.
            Assert.Throws<InvalidOperationException>(() => new StorageEndpoint(Guid.NewGuid(), "none", 1, TransferHttpProtocolVersion.v1_6,
                new string[0], AuthenticationMethod.None, false, false, null, CertificateAuthenticationStatus.Unknown, null, false).GetRandomUrl());
        }

        [Fact]
        public void StorageAccessTokensNeedV1_6AndATokenWithAnId()
        {
            var token = new Token("access", DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5), null);

            // The same token is refused on v1_5 and accepted on v1_6, so here the version alone
            // decides support.
            Assert.False(Endpoint(TransferHttpProtocolVersion.v1_5, token).IsStorageAccessTokenSupported);
            Assert.True(Endpoint(TransferHttpProtocolVersion.v1_6, token).IsStorageAccessTokenSupported);
            Assert.Equal("access", Endpoint(TransferHttpProtocolVersion.v1_6, token).GetAccessTokenWithStorageEndpointScopeOrThrow());
            // A v1_6 endpoint that holds no token throws when asked for the scoped token.
            Assert.Throws<InvalidOperationException>(() => Endpoint(TransferHttpProtocolVersion.v1_6).GetAccessTokenWithStorageEndpointScopeOrThrow());
        }

        [Fact]
        public void AStoredEndpointIsReadBackEqualButWithoutItsSessionToken()
        {
            var token = new Token("access", DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5), null);
            var endpoint = Endpoint(TransferHttpProtocolVersion.v1_6, null, Host, "http://other.localhost");
            var withToken = Endpoint(TransferHttpProtocolVersion.v1_6, token);
            var serializer = new XmlSerializer<Serialized.StorageEndpoint[]>();
            var stream = new MemoryStream();
            // Both endpoints go into one array as the set stores them, and the stream is rewound
            // before it is read back.
            serializer.Serialize(stream, new[] { endpoint.ToSerialized(), withToken.ToSerialized() });
            stream.Position = 0;

            var read = serializer.Deserialize(stream).Select(se => new StorageEndpoint(se)).ToArray();

            // The tokenless endpoint comes back equal, with both URLs in their order, its version
            // and its certificate status.
            Assert.Equal(endpoint, read[0]);
            Assert.Equal(new[] { Host, "http://other.localhost" }, read[0].Urls);
            Assert.Equal(TransferHttpProtocolVersion.v1_6, read[0].TransferHttpProtocolVersion);
            Assert.Equal(CertificateAuthenticationStatus.Required, read[0].CertificateRequirementStatus);
            // The endpoint that held a token comes back unequal and with a null
            // SecureSessionToken, so the stored form drops the session token and equality takes it
            // into account.
            Assert.NotEqual(withToken, read[1]);
            Assert.Null(read[1].SecureSessionToken);
        }
    }
}
