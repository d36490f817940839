/*
 * Web calls made against a storage endpoint, each taking the StorageEndpoint as its first
 * argument. The calls cover getting tokens by password, confirmation code or refresh token,
 * sending and validating confirmation codes, and creating shared links. They also cover fetching
 * cookies, checking certificates, and authorizing external participants on a sync point.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Json;

namespace Dordalor.Client.Sync
{
    public interface IStorageEndpointWebServicesClient
    {
        /// <summary>
        /// Takes the sync point as a long, whereas AuthorizeExternalParticipants takes a
        /// SyncPointId.
        /// </summary>
        void SendExternalUserConfirmationCodeEmail(StorageEndpoint storageEndpoint, long syncPointId);
        SsoAuthResponse GetTokenViaPassword(StorageEndpoint storageEndpoint, string password);
        bool ValidateConfirmationCode(StorageEndpoint storageEndpoint, string confirmationCode);
        SsoAuthResponse GetTokenViaConfirmationCode(StorageEndpoint storageEndpoint, string confirmationCode,
            string password);

        Link GenerateSharedLink(StorageEndpoint storageEndpoint, Link link, bool sendEmail = false);
        string GetStorageEndpointCookie(StorageEndpoint storageEndpoint);
        bool ValidateCertificate(StorageEndpoint storageEndpoint, X509Certificate2 certificate);
        CertificateAuthenticationStatus RequiresCertificate(StorageEndpoint storageEndpoint);
        StorageToken GetAccessToken(StorageEndpoint storageEndpoint, string refreshToken);
        void AuthorizeExternalParticipants(StorageEndpoint storageEndpoint, SyncPointId syncPointId,
            IEnumerable<Participant> participants);
    }
}
