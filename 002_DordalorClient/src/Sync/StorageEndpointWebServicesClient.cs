/*
 * Wraps the storage endpoint's REST API for token retrieval, confirmation codes, authorizing
 * external participants, authorizing shared links, certificate probing and cookie retrieval. Many
 * public calls follow the same path: wait until the session is online, take an access token, build
 * a request through the adapter factory, attach the endpoint's client certificate, write a JSON
 * body, then map the HTTP status and body to a return value or to one of the nested exceptions.
 * Calls that also need a storage endpoint token go through the private CreateRequest.
 * CreateRequest publishes a StorageEndpointTokenRequiredMessage and throws when no such token is
 * cached. Failed responses can be passed to CheckIfStorageTokenValid, which turns token failures
 * into published messages plus InvalidStorageEndpointToken or SecureSessionTokenRequired.
 * Initialize must run before any other instance method, because it sets both fields those methods
 * rely on.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Dordalor.Client.Core;
using log4net;
using Newtonsoft.Json;
using Retlang.Channels;
using Dordalor.Client.Properties;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Error;
using Dordalor.Client.Rest.Json;
using Dordalor.Client.Rest.Json.StorageEndpoint;
using Dordalor.Client.Startup;
using HttpMethodType = Dordalor.Client.Sync.HttpMethods;

#endregion

namespace Dordalor.Client.Sync
{
    using Resources = Dordalor.Client.Properties.Resources;
    public class StorageEndpointWebServicesClient : IStorageEndpointWebServicesClient, IInitializable
    {
        #region Public constants

        /// <summary>
        /// Compared with the whole response body by exact, case-sensitive string equality. A 401
        /// whose body is exactly this text means a bad password (or false in
        /// ValidateConfirmationCode), and any other 401 body goes to the generic failure.
        /// </summary>
        public const string INVALID_STORAGE_PASSWORD = "Invalid Storage Password";
        public const string AUTH_URLENDPOINT = @"/auth";
        /// <summary>
        /// These paths are appended to the base URL from GetRandomUrlWithApiVersion(); for example,
        /// a base B becomes B + "/auth/token".
        /// </summary>
        public const string AUTH_TOKEN_URLENDPOINT = @"/auth/token";
        public const string EXTERNAL_CONFIRM_CODE_URLENDPOINT = @"/user/temp_password";
        public const string EXTERNAL_USERS_AUTHORIZE = @"/users/authorize";
        public const string USER_PASSWORD_URLENDPOINT = @"/user/password";
        /// <summary>
        /// GenerateSharedLink appends this verbatim, :linktoken segment included, while the link
        /// token itself travels in the JSON body.
        /// </summary>
        public const string LINK_AUTHORIZE_URLENDPOINT = @"/link/:linktoken/authorize";
        /// <summary>
        /// Appended to GetRandomUrl() instead of the versioned base the other paths use.
        /// </summary>
        public const string PING_URLENDPOINT = @"/ping";
        public const string GET_COOKIE_URLENDPOINT = @"/auth/cookie";

        #endregion

        #region Inner class definitions

        /// <summary>
        /// Raised by GenerateSharedLink when the orchestration step fails or returns no landing
        /// page URL. The message is the resource text followed by the endpoint name.
        /// </summary>
        public class BadLinkAtOrchestration : Exception
        {
            public BadLinkAtOrchestration(StorageEndpoint storageEndpoint, Exception inner)
                : base(Resources.BAD_ADD_LINK_INVALID_RESPONSE + storageEndpoint.Name)
            {
            }
        }

        /// <summary>
        /// Raised only for a 401 whose body equals INVALID_STORAGE_PASSWORD.
        /// </summary>
        public class BadPassword : Exception
        {
            public BadPassword(StorageEndpoint storageEndpoint)
                : base(Resources.BAD_STORAGE_ENDPOINT_PASSWORD + storageEndpoint.Name)
            {
            }
        }

        public class NoConnection : Exception
        {
            public NoConnection(StorageEndpoint storageEndpoint, Exception inner = null)
                : base(Resources.COULD_NOT_CONNECT_TO + storageEndpoint.Name, inner)
            {
            }
        }

        /// <summary>
        /// Raised for a non-OK token response that is not classified more specifically, and for a
        /// 200 that yields no usable token.
        /// </summary>
        public class CanNotGetToken : Exception
        {
            public CanNotGetToken(StorageEndpoint storageEndpoint, Exception inner = null)
                : base(Resources.UNABLE_GET_TOKEN_FROM + storageEndpoint.Name, inner)
            {
            }
        }

        public class CanNotGetCookie : Exception
        {
            public CanNotGetCookie(StorageEndpoint storageEndpoint, Exception inner = null)
                : base(Resources.UNABLE_TO_GET_COOKIE + storageEndpoint.Name, inner)
            {
            }
        }

        public class CantSendConfirmationCode : Exception
        {
            public CantSendConfirmationCode(StorageEndpoint storageEndpoint, Exception inner = null)
                : base(Resources.CANT_SEND_CODE + storageEndpoint.Name, inner)
            {
            }
        }

        public class CantValidateConfirmationCode : Exception
        {
            public CantValidateConfirmationCode(StorageEndpoint storageEndpoint, Exception inner = null)
                : base(Resources.CANT_VALIDATE_CODE + storageEndpoint.Name, inner)
            {
            }
        }

        public class CantAuthorizeLink : Exception
        {
            public CantAuthorizeLink(StorageEndpoint storageEndpoint, Exception inner = null)
                : base(Resources.CANT_AUTHORIZE_LINK + storageEndpoint.Name, inner)
            {
            }
        }

        /// <summary>
        /// Every throw site in this class first publishes on StorageEndpointTokenRequired or
        /// StorageAccessTokenUpdateRequired, and GenerateSharedLink rethrows it without wrapping.
        /// </summary>
        public class InvalidStorageEndpointToken : Exception
        {
            public InvalidStorageEndpointToken(StorageEndpoint storageEndpoint)
                : base(Resources.INVALID_STORAGEENDPOINT_TOKEN + storageEndpoint.Name)
            {
            }

            /// <summary>The same failure raised again by the Thrift client (007), with the service's message.</summary>
            public InvalidStorageEndpointToken(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Marks an UnauthorizedToken verification result. Unlike InvalidStorageEndpointToken, it
        /// is raised without publishing any message.
        /// </summary>
        public class SecureSessionTokenRequired : Exception
        {
            public SecureSessionTokenRequired(StorageEndpoint storageEndpoint)
                : base(Resources.SECURE_SESSION_TOKEN_REQUIRED + storageEndpoint.Name)
            {
            }
        }
        
        /// <summary>
        /// The endpoint object itself is formatted into the resource string, so its ToString
        /// decides the text, unlike the name suffix the other exceptions append.
        /// </summary>
        public class CantAuthorizeParticipantsOnStorageEndPointException : Exception
        {
            public CantAuthorizeParticipantsOnStorageEndPointException(StorageEndpoint storageEndpoint)
                : base(String.Format(Resources.CANT_AUTHORIZE_PARTICIPANTS_ON_STORAGE_ENDPOINT, storageEndpoint))
            {
            }
        }

        #endregion

        #region Private constants

        /// <summary>
        /// Passed to the factory only for the ping request, so a certificate probe gives up after
        /// 25 seconds.
        /// </summary>
        private static readonly TimeSpan PING_STORAGEENDPOINT_REQUEST_TIMEOUT = TimeSpan.FromSeconds(25);

        #endregion

        #region Member variables

        /// <summary>
        /// Static, so the static VerifyStorageTokenOrThrowException can log through it too.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(StorageEndpointWebServicesClient));
        /// <summary>
        /// Set only in Initialize, and every other instance method dereferences it, so calling one
        /// earlier throws NullReferenceException.
        /// </summary>
        private ServiceLocator serviceLocator;

        private IStorageEndpointWebServicesRequestAdapterFactory requestAdapterFactory;

        #endregion

        #region Public

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // The factory reference is captured once here, so later changes to the locator's
            // factory are not seen.
            this.requestAdapterFactory = serviceLocator.Sync.StorageEndpointWebServicesRequestAdapterFactory;
        }

        /// <summary>
        /// used to send a confirmation email to a sync point external user
        /// </summary>
        /// <param name="storageEndpoint"></param>
        /// <param name="syncPointId"></param>
        public void SendExternalUserConfirmationCodeEmail(StorageEndpoint storageEndpoint, long syncPointId)
        {
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            using (
                var request = requestAdapterFactory.CreateRequest(storageEndpoint, HttpMethodType.PUT, storageEndpoint.GetRandomUrlWithApiVersion() + EXTERNAL_CONFIRM_CODE_URLENDPOINT, token))
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                // The PUT carries no body, and its length is set to zero before the response is
                // requested.
                request.SetLength(0);
                using (var response = request.GetResponseNoException())
                {
                    // Any status other than 200 fails, including other 2xx codes such as 204. The
                    // inner exception is a fresh Exception with no message.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        response.Log(log, String.Format(Resources.ADD_PARTICIPANTS_ON_STORAGE_ENDPOINT, storageEndpoint.Id, syncPointId));
                        throw new CantSendConfirmationCode(storageEndpoint, new Exception());
                    }
                }
            }
        }

        public SsoAuthResponse GetTokenViaPassword(StorageEndpoint storageEndpoint, string password)
        {
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            // The URL comes from a resource format string filled in order with the versioned base
            // URL, /auth/token and this machine's id.
            using (
                var request =
                    requestAdapterFactory.CreateRequest(storageEndpoint, HttpMethodType.PUT,
                                                        string.Format(Resources.STORAGE_ENDPOINT_GET_PASSWORD_TOKEN_URL_FORMAT, storageEndpoint.GetRandomUrlWithApiVersion(),
                                                        AUTH_TOKEN_URLENDPOINT,serviceLocator.Settings.RegistrySettings.MachineId),
                                                        token))
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                // The password is handed to the adapter rather than placed in the JSON body.
                request.SetPassword(password);

                // An empty dictionary serializes to {}, so the PUT body is an empty JSON object.
                var ssoTokens = new Dictionary<string, object>();
                using (var writer = new StreamWriter(request.GetRequestStream()))
                {
                    new JsonSerializer().Serialize(writer, ssoTokens, typeof(IDictionary<string, object>));
                }

                // The writer is closed above before GetTokenFromResponse requests the response,
                // which keeps all body writes ahead of the send.
                return GetTokenFromResponse(storageEndpoint, request);
            }
        }

        /// <summary>
        /// Get access token for a sync point by providing refresh token
        /// </summary>
        /// <param name="storageEndpoint"></param>
        /// <param name="refreshToken"></param>
        /// <returns></returns>
        public StorageToken GetAccessToken(StorageEndpoint storageEndpoint, string refreshToken)
        {
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            // Unlike the other token calls, this one authenticates with the session token from
            // GetTokenOrBlock rather than an endpoint-scoped access token.
            string token = serviceLocator.Sync.Session.GetTokenOrBlock(log);
            using (var request =
                requestAdapterFactory.CreateRequest(storageEndpoint, HttpMethodType.GET, storageEndpoint.GetRandomUrlWithApiVersion() + AUTH_TOKEN_URLENDPOINT, token))
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                request.SetRefreshToken(refreshToken);
                using(var response = request.GetResponseNoException())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var reader = new JsonTextReader(new StreamReader(response.GetResponseStream())))
                        {
                            var storageToken = new JsonSerializer().Deserialize<StorageToken>(reader);
                            // A 200 still fails when the object or its Token is null; for example,
                            // a body of JSON null deserializes to null and throws CanNotGetToken.
                            if ((storageToken == null) || (storageToken.Token == null))
                            {
                                log.Warn(string.Format(Resources.STORAGE_ENDPOINT_GET_TOKEN_NULL_RESULT_FORMAT, storageEndpoint.Name, request.RequestUri));
                                throw new CanNotGetToken(storageEndpoint);
                            }
                            return storageToken;
                        }
                    }
                    string responseBody;
                    // The refresh token is checked in the role of the storage endpoint token. Any
                    // token failure throws here, only a Valid result continues, and the body comes
                    // back through out for the comparison below.
                    CheckIfStorageTokenValid(response, storageEndpoint, refreshToken, out responseBody);
                    response.Log(log, Resources.BAD_CREDENTIALS_RECEIVED_FROM + storageEndpoint.Name);
                    // Only a 401 whose body is exactly INVALID_STORAGE_PASSWORD becomes
                    // BadPassword; for example, a 401 with a JSON error body, or a 500, ends in
                    // CanNotGetToken.
                    if ((response.StatusCode == HttpStatusCode.Unauthorized)
                        && (responseBody == INVALID_STORAGE_PASSWORD))
                    {
                        throw new BadPassword(storageEndpoint);
                    }
                    throw new CanNotGetToken(storageEndpoint);
                }
            }
        }

        /// <summary>
        /// used to authorize the external participants of a sync point on the storage endpoint
        /// </summary>
        /// <param name="storageEndpoint"></param>
        /// <param name="syncPointId"></param>
        /// <param name="participants"></param>
        public void AuthorizeExternalParticipants(StorageEndpoint storageEndpoint, SyncPointId syncPointId, IEnumerable<Participant> participants)
        {
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            string storageEndpointToken;
            // CreateRequest adds the storage endpoint token, and it throws before the try is
            // entered if none is cached. Unlike its sibling calls, this method does not wait for
            // the session to be online.
            var request = this.CreateRequest(HttpMethodType.PUT, storageEndpoint.GetRandomUrlWithApiVersion() + EXTERNAL_USERS_AUTHORIZE, token, storageEndpoint, out storageEndpointToken);
            try
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                // Each participant becomes a pair: its user's email address (or its group's name
                // when it is not a user) and Guid.Empty. Select is lazy, so the pairs are built
                // while the body is serialized.
                var participantsDictionaries = participants.Select(participant => new Tuple<string, Guid>(participant.IsUser ? participant.User.EmailAddress : participant.Group.Name, Guid.Empty));
                // The participant pairs are bundled with the numeric sync point id.
                var json = new Tuple<IEnumerable<Tuple<string, Guid>>, long>(participantsDictionaries, syncPointId.Id);
                using (var writer = new StreamWriter(request.GetRequestStream()))
                {
                    new JsonSerializer().Serialize(writer, json, typeof(IDictionary<string, object>));
                }

                using (var response = request.GetResponseNoException())
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        response.Log(log, String.Format(Resources.AUTHORIZE_PARTICIPANTS_ON_STORAGE_ENDPOINT, storageEndpoint.Id, syncPointId));
                        throw new CantAuthorizeParticipantsOnStorageEndPointException(storageEndpoint);
                    }
                }
            }
            finally
            {
                // Disposes the request whether the send or the status check threw or not.
                if (request != null)
                {
                    request.Dispose();
                }
            }
        }
        
        public bool ValidateConfirmationCode(StorageEndpoint storageEndpoint, string confirmationCode)
        {
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            using (
                var request = requestAdapterFactory.CreateRequest(storageEndpoint, HttpMethodType.PUT, storageEndpoint.GetRandomUrlWithApiVersion() + USER_PASSWORD_URLENDPOINT, token))
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                // The code is sent under both confirmation_code and password, with this machine's
                // id as desktop_id.
                var json = new Dictionary<string, object>
                {
                    {"confirmation_code", confirmationCode},
                    {"password", confirmationCode},
                    {"desktop_id", serviceLocator.Settings.RegistrySettings.MachineId},
                };

                using (var writer = new StreamWriter(request.GetRequestStream()))
                {
                    new JsonSerializer().Serialize(writer, json, typeof(IDictionary<string, object>));
                }

                using (var response = request.GetResponseNoException())
                {
                    // There are three outcomes: 200 returns true, a 401 with the exact
                    // INVALID_STORAGE_PASSWORD body returns false, and anything else throws
                    // CantValidateConfirmationCode.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                    
                    var responseBody = response.GetBody();

                    response.Log(log, Resources.BAD_CREDENTIALS_RECEIVED_FROM + storageEndpoint.Name);
                    if ((response.StatusCode == HttpStatusCode.Unauthorized)
                        && (responseBody == INVALID_STORAGE_PASSWORD))
                    {
                        return false;                        
                    }
                    throw new CantValidateConfirmationCode(storageEndpoint, new Exception());
                }
            }
        }

        public SsoAuthResponse GetTokenViaConfirmationCode(StorageEndpoint storageEndpoint, string confirmationCode, string password)
        {
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            using (
                var request =
                    requestAdapterFactory.CreateRequest(storageEndpoint, HttpMethodType.PUT,
                                                        storageEndpoint.GetRandomUrlWithApiVersion() + USER_PASSWORD_URLENDPOINT,
                                                        token))
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                // Same endpoint and body keys as ValidateConfirmationCode, but password carries
                // the caller's password and the reply is parsed for tokens.
                var json = new Dictionary<string, object>
                {
                    {"confirmation_code", confirmationCode},
                    {"password", password},
                    {"desktop_id", serviceLocator.Settings.RegistrySettings.MachineId},
                };

                using (var writer = new StreamWriter(request.GetRequestStream()))
                {
                    new JsonSerializer().Serialize(writer, json, typeof(IDictionary<string, object>));
                }

                return GetTokenFromResponse(storageEndpoint, request);
            }
        }

        /// <summary>
        /// Sends the request, so the caller must already have written and closed the body. A non-OK
        /// response skips the storage token check that GetAccessToken performs: a 401 with the
        /// exact INVALID_STORAGE_PASSWORD body maps to BadPassword, and anything else maps to
        /// CanNotGetToken.
        /// </summary>
        private SsoAuthResponse GetTokenFromResponse(StorageEndpoint storageEndpoint, IStorageEndpointWebServicesRequestAdapter request)
        {
            using (var response = request.GetResponseNoException())
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (var reader = new JsonTextReader(new StreamReader(response.GetResponseStream())))
                    {
                        try
                        {
                            var ssoToken = new JsonSerializer().Deserialize<SsoAuthResponse>(reader);
                            if (ssoToken != null)
                            {
                                return ssoToken;
                            }
                        }
                        catch (Exception exception)
                        {
                            // Deserialization errors are only logged here, so both a null result
                            // and an unparsable body reach the same CanNotGetToken below.
                            log.Warn(Resources.INVALID_SSO_AUTH_TOKEN_RESPONSE, exception);
                        }
                        log.Warn(string.Format(Resources.SECURE_SESSION_GET_TOKEN_NULL_RESULT_FORMAT, storageEndpoint.Name, request.RequestUri));
                        throw new CanNotGetToken(storageEndpoint);
                    }
                }
                string responseBody = response.GetBody();
                response.Log(log, Resources.BAD_CREDENTIALS_RECEIVED_FROM + storageEndpoint.Name);
                if ((response.StatusCode == HttpStatusCode.Unauthorized)
                    && (responseBody == INVALID_STORAGE_PASSWORD))
                {
                    throw new BadPassword(storageEndpoint);
                }
                throw new CanNotGetToken(storageEndpoint);
            }
        }

        /// <summary>
        /// create a request for sharing a link for a user
        /// </summary>
        /// <param name="link"></param>
        /// <returns>The shared link</returns>
        public Link GenerateSharedLink(StorageEndpoint storageEndpoint, Link link, bool sendEmail = false)
        {
            // When the secure session token's NextRefreshTime has been reached, the endpoint list
            // for its orchestration layer is re-fetched. The test is >=, so NextRefreshTime 10:00
            // with now 10:00 already triggers it.
            var now = serviceLocator.GetUtcNow();
            if (now >= storageEndpoint.SecureSessionToken.NextRefreshTime)
            {
                log.WarnFormat(Resources.REFRESHING_ORCH, storageEndpoint.SecureSessionToken.NextRefreshTime, now);
                serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoints(storageEndpoint.RegionalOrchestrationLayerId, true);
                // The out argument overwrites the parameter, so the rest of the method uses the
                // refreshed entry with the same Id.
                serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(storageEndpoint.Id, out storageEndpoint);
            }
            // The password is held aside, and it is cleared from the link with protection disabled
            // before the link is posted to orchestration. It is sent only in the second request,
            // to the storage endpoint, and the caller's Link object keeps the cleared values.
            var password = link.Password;
            link.Password = null;
            link.PasswordProtectPolicy = ShareLinkPasswordProtectedPolicy.Disabled;

            Link jsonLinkListItem;
            try
            {
                // A missing storage endpoint token is detected before anything is posted, so no
                // orchestration call happens without one.
                if (serviceLocator.Sync.StorageTokenProvider.GetStorageEndpointToken(storageEndpoint) == null)
                {
                    log.Info(Resources.DONT_HAVE_STORAGE_ENDPOINT_TOKEN + storageEndpoint.Name + Resources.REFRESHING);
                    serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(storageEndpoint, true));
                    throw new InvalidStorageEndpointToken(storageEndpoint);
                }

                // We should get a single response, but the Rest call returns a list for some historic reasons.
                jsonLinkListItem = serviceLocator.Sync.Session.PostLinks(storageEndpoint.RegionalOrchestrationLayerId, new []{link}, sendEmail, false)[0];

                // A null or empty landing page URL counts as failure, and the exception raised
                // here is caught below and replaced by another BadLinkAtOrchestration.
                if (String.IsNullOrEmpty(jsonLinkListItem.LandingPageUrl))
                {
                    throw new BadLinkAtOrchestration(storageEndpoint, null);
                }
            }
            catch (PolicyProtectedShareException e)
            {
                // Policy rejections are logged with the file name and policy type, then rethrown
                // as they are.
                log.Warn(string.Format(Resources.BAD_PROTECTED_LINK_FORMAT, link.File.Filename, e.Type));
                throw;
            }
            catch (InvalidStorageEndpointToken exc) {
                // Caught separately so the general handler below does not turn it into
                // BadLinkAtOrchestration.
                throw exc;
            }
            catch (Exception exc)
            {
                log.Warn(Resources.BAD_LINK_FROM_ORCHESTRATION, exc);
                // Every other failure, including errors from PostLinks, is logged and replaced by
                // BadLinkAtOrchestration.
                throw new BadLinkAtOrchestration(storageEndpoint, exc);
            }

            // The online wait comes only after orchestration succeeded and before the storage
            // endpoint call.
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.JOINING);
            string storageEndpointToken = null;
            // Sent with the endpoint-scoped access token plus the storage endpoint token. The
            // latter is kept so a failed response can be checked against it.
            using (var request = this.CreateRequest(HttpMethodType.PUT, storageEndpoint.GetRandomUrlWithApiVersion() + LINK_AUTHORIZE_URLENDPOINT, storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow(), storageEndpoint, out storageEndpointToken))
            {
                serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(storageEndpoint, request.CertificateRequest);

                // The body pairs the link token issued by orchestration with the held-back
                // password converted to plain text.
                var json = new Dictionary<string, object> { { "token", jsonLinkListItem.Token }, { "password", SecureStringExtensions.ConvertSecureStringToString(password) } };
                using (var writer = new StreamWriter(request.GetRequestStream()))
                {
                    new JsonSerializer().Serialize(writer, json, typeof(IDictionary<string, object>));
                }

                try
                {
                    using (var response = request.GetResponseNoException())
                    {
                        // Token verification runs before the status check, so token failures
                        // surface as InvalidStorageEndpointToken or SecureSessionTokenRequired
                        // rather than CantAuthorizeLink. After a Valid result, any non-200 status
                        // still fails.
                        CheckIfStorageTokenValid(response, storageEndpoint, storageEndpointToken);
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            response.Log(log, String.Format(Resources.AUTHORIZE_LINK_ON_STORAGE_ENDPOINT, storageEndpoint.Name, link.File, link.SyncPointId));
                            throw new CantAuthorizeLink(storageEndpoint);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Every failure of this step is logged with the path, sync point and endpoint
                    // name, then rethrown unchanged.
                    log.Warn(String.Format(Resources.AUTHORIZE_LINK_ON_STORAGE_ENDPOINT_FAILURE, link.VirtualPath, link.SyncPointId, storageEndpoint.Name), e);
                    throw;
                }
                // Returns the link item from orchestration, not the caller's link.
                return jsonLinkListItem;
            }
        }
        
        /// <summary>
        /// Pings with the given certificate attached. It returns true if any response arrives and
        /// false on an SSL connection error, and other WebExceptions propagate.
        /// </summary>
        public bool ValidateCertificate(StorageEndpoint storageEndpoint, X509Certificate2 certificate)
        {
            if (storageEndpoint == null)
                throw new ArgumentNullException(nameof(storageEndpoint));
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            return PingStorageEndpoint(token, storageEndpoint, certificate);
        }

        public CertificateAuthenticationStatus RequiresCertificate(StorageEndpoint storageEndpoint)
        {
            if (storageEndpoint == null)
                throw new ArgumentNullException(nameof(storageEndpoint));
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Resources.WAITING_FOR_ONLINE);
            // The wait and token fetch sit outside the try, so their exceptions reach the caller
            // instead of yielding Unknown.
            string token = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            try
            {
                // With no certificate attached, a reply means None and an SSL connection error
                // means Required. Any exception from the ping is logged and gives Unknown.
                bool connectionOK = PingStorageEndpoint(token, storageEndpoint, null);
                if (connectionOK)
                    return CertificateAuthenticationStatus.None;
                return CertificateAuthenticationStatus.Required;
            }
            catch (Exception ex)
            {
                log.Warn(Resources.PING_SE_FAIL, ex);
            }
            return CertificateAuthenticationStatus.Unknown;
        }

        /// <summary>
        /// Protected and virtual, so a subclass can replace the probe. It returns true, returns
        /// false, or rethrows, and it resets the certificate check handle on every exit.
        /// </summary>
        protected virtual bool PingStorageEndpoint(string token, StorageEndpoint storageEndpoint, X509Certificate2 certificate)
        {
            string url = storageEndpoint.GetRandomUrl() + PING_URLENDPOINT;
            using (var request = requestAdapterFactory.CreateRequest(storageEndpoint, HttpMethodType.GET, url, token, PING_STORAGEENDPOINT_REQUEST_TIMEOUT))
            {
                if (certificate != null)
                    serviceLocator.Certificate.CertificateManager.SetCertificateForRequest(certificate, request.CertificateRequest);
                bool sslError = false;
                IStorageEndpointWebServicesResponse response = null;
                try
                {
                    // Any response object counts as reachable, because its status code is not
                    // inspected.
                    response = request.GetResponseSafeException();
                    return true;
                }
                catch (WebException we)
                {
                    // Only WebExceptions classified as SSL connection errors become false, and
                    // every other one is rethrown.
                    if (we.IsSSLConnectionError(request))
                    {
                        sslError = true;
                        return false;
                    }
                    throw;
                }
                finally
                {
                    if (response != null)
                        response.Dispose();
                    // The first argument is false only after an SSL error, and the thumbprint is
                    // null when no certificate was given.
                    serviceLocator.Certificate.CertificateManager.ResetCertificateCheckHandle(!sslError,
                        certificate?.Thumbprint);
                }
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Creates a request for storage endpoint access
        /// </summary>
        /// <param name="method"></param>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <param name="storageEndpoint"></param>
        /// <param name="storageEndpointToken"></param>
        /// <returns></returns>
        private IStorageEndpointWebServicesRequestAdapter CreateRequest(string method, string url, string token, StorageEndpoint storageEndpoint, out string storageEndpointToken)
        {
            // The request is built first and the token looked up second. When no token is cached,
            // a StorageEndpointTokenRequiredMessage is published and InvalidStorageEndpointToken
            // is thrown, so a caller never receives a request lacking the header. The token goes
            // back through out for later CheckIfStorageTokenValid calls.
            var request = requestAdapterFactory.CreateRequest(storageEndpoint, method, url, token);

            storageEndpointToken = serviceLocator.Sync.StorageTokenProvider.GetStorageEndpointToken(storageEndpoint);
            if (storageEndpointToken != null)
            {
                request.SetStorageEndpointToken(storageEndpointToken);
            }
            else
            {
                log.Warn(Resources.DONT_HAVE_STORAGE_ENDPOINT_TOKEN + storageEndpoint.Name + Resources.NEED_TO_GET_STORAGE_ENDPOINT_TOKEN + url);
                serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(storageEndpoint, true));
                throw new InvalidStorageEndpointToken(storageEndpoint);
            }

            return request;
        }

        /// <summary>
        /// Overload for callers that do not need the body afterwards.
        /// </summary>
        public void CheckIfStorageTokenValid(IStorageEndpointWebServicesResponse response, StorageEndpoint storageEndpoint, string storageEndpointToken)
        {
            string body;
            CheckIfStorageTokenValid(response, storageEndpoint, storageEndpointToken, out body);
        }
        
        public void CheckIfStorageTokenValid(IStorageEndpointWebServicesResponse response, StorageEndpoint storageEndpoint, string storageEndpointToken, out string body)
        {
            // The body is read here and returned through out, because callers such as
            // GetAccessToken compare it after verification passes.
            body = response.GetBody();
            VerifyStorageTokenOrThrowException(serviceLocator, response.ResponseUri, body, response.StatusCode, storageEndpoint, storageEndpointToken);
        }

        /// <summary>
        /// Static, so it needs no instance, and the locator is passed in for publishing. It returns
        /// normally only for a Valid result and throws for every other value.
        /// </summary>
        public static void VerifyStorageTokenOrThrowException(ServiceLocator serviceLocator, Uri responseUri, string body, HttpStatusCode statusCode, StorageEndpoint storageEndpoint, string storageEndpointToken)
        {
            var verificationResult = Transfer.VerifyStorageToken(statusCode, body, storageEndpoint, storageEndpointToken, serviceLocator);
            switch (verificationResult)
            {
                // An expired storage endpoint token asks subscribers for a new endpoint token.
                case Transfer.StorageTokenVerificationResult.ExpiredToken:
                    log.Warn(String.Format(Resources.STORAGEENDPOINT_TOKEN_INVALID_FROM, storageEndpoint, responseUri));
                    serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(storageEndpoint, true));
                    throw new InvalidStorageEndpointToken(storageEndpoint);
                // A session-level failure publishes nothing and throws SecureSessionTokenRequired.
                case Transfer.StorageTokenVerificationResult.UnauthorizedToken:
                    log.Warn(String.Format(Resources.SECURE_SESSION_TOKEN_INVALID_FROM, storageEndpoint));
                    throw new SecureSessionTokenRequired(storageEndpoint);
                // Only this case asks for a new access token, publishing the endpoint itself on
                // StorageAccessTokenUpdateRequired.
                case Transfer.StorageTokenVerificationResult.ExpiredOrInvalidAccessToken:
                    log.Warn(string.Format(Resources.STORAGE_ENDPOINT_ACCESS_TOKEN_FAILURE_MESSAGE_SENT, body, storageEndpoint));
                    serviceLocator.Sync.StorageAccessTokenUpdateRequired.Publish(storageEndpoint);
                    throw new InvalidStorageEndpointToken(storageEndpoint);
                case Transfer.StorageTokenVerificationResult.ExpiredOrInvalidRefreshToken:
                    log.Warn(String.Format(Resources.STORAGE_ENDPOINT_REFRESH_TOKEN_FAILURE_RECEIVED, body, storageEndpoint));
                    serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(storageEndpoint, true));
                    throw new InvalidStorageEndpointToken(storageEndpoint);
                case Transfer.StorageTokenVerificationResult.Valid:
                    return;
                // Any other enum value raises InvalidOperationException naming that value.
                default:
                    throw new InvalidOperationException(String.Format(@"Unexpected result of CheckIfStorageTokenValid: {0}", verificationResult));
            }
        }

        /// <summary>
        /// Unlike most calls here, this one neither waits for online nor attaches a client
        /// certificate. A non-OK response is logged without the storage token check and throws
        /// CanNotGetCookie.
        /// </summary>
        public string GetStorageEndpointCookie(StorageEndpoint storageEndpoint)
        {
            string storageEndpointToken;
            using (var request = this.CreateRequest(HttpMethodType.GET, storageEndpoint.GetRandomUrlWithApiVersion() + GET_COOKIE_URLENDPOINT, storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow(), storageEndpoint, out storageEndpointToken))
            {
                using (var response = request.GetResponseNoException())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var reader = new JsonTextReader(new StreamReader(response.GetResponseStream())))
                        {
                            var json = new JsonSerializer().Deserialize(reader, typeof(Dictionary<string, object>)) as IDictionary<string, object>;
                            object result;
                            // The value under the key cookie is returned through ToString; for
                            // example, {"cookie":"abc"} returns abc, while a 200 without that key
                            // throws CanNotGetCookie.
                            if (json.TryGetValue(@"cookie", out result))
                            {
                                return result.ToString();
                            }
                            log.Warn(String.Format(Resources.STORAGE_ENDPOINT_GET_COOKIE_NULL_RESULT_FORMAT, storageEndpoint.Name, request.RequestUri));
                            throw new CanNotGetCookie(storageEndpoint);
                        }
                    }
                    response.Log(log, Resources.BAD_CREDENTIALS_RECEIVED_FROM + storageEndpoint.Name);
                    throw new CanNotGetCookie(storageEndpoint);
                }
            }
        }


        #endregion
    }
}
