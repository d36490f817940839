 using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync
{
	/// <summary>
	/// Represents a storage endpoint.
	/// </summary>
	public class StorageEndpoint
	{
        /// <summary>
        /// This is appended to the {Url} base for v2 API calls.
        /// It is not versioned, because it is meant to be shared by all V2 clients.
        /// </summary>
        const string PROTOCOL_V2_URL_BASE = "v2";

        /// <summary>
        /// This is appended to the {Url} base for all (V3 and beyond) API calls.
        /// </summary>
        const string PROTOCOL_V3_URL_BASE = "v3";

        /// <summary>
        /// A format string for constructiong a file download url.
        /// </summary>
        private const string DOWNLOAD_URL_V2_V3_PATTERN = "{0}/files?syncpoint_id={1}&file_version_id={2}";

        /// <summary>
        /// A format string for constructiong a file download url.
        /// </summary>
        const string DOWNLOAD_URL_V1_PATTERN = @"{0}/retrieveFile.php?vToken={1}-{2}";

        /// <summary>
        /// A format string for constructing a file upload url; the same for every protocol version.
        /// </summary>
        private const string UPLOAD_URL_PATTERN = "{0}/files/upload?syncpoint_id={1}";


        /// <summary>
        /// Creates an instance of storage endpoint.
        /// </summary>
        /// <param name="id">Storage endpoint ID.</param>
        /// <param name="name">Storage endpoint name.</param>
        /// <param name="urls">Storage endpoints URLs.</param>
        /// <param name="regionalOrchestrationLayerId">Regional orchestration layer ID.</param>
        /// <param name="transferHttpProtocolVersion">Transfer HTTP protocol version.</param>
        public StorageEndpoint(Guid id, string name, int regionalOrchestrationLayerId, TransferHttpProtocolVersion transferHttpProtocolVersion, IEnumerable<string> urls, AuthenticationMethod authenticationMethod, bool isDefault, bool isIrmEnabled, string certificateThumbprint, CertificateAuthenticationStatus certificateRequirementStatus, Token secureSessionToken, bool supportsWopi)
        {
			Id = id;
			Name = name;
			RegionalOrchestrationLayerId = regionalOrchestrationLayerId;
            TransferHttpProtocolVersion = transferHttpProtocolVersion; 
			// Copies the sequence once into an array, so a lazy or caller-owned collection cannot
			// change the URLs later. A null urls argument throws here.
			this.urls = urls.ToArray();
            AuthenticationMethod = authenticationMethod;
			IsDefault = isDefault;
            IsIrmEnabled = isIrmEnabled;
            CertificateThumbprint = certificateThumbprint;
            CertificateRequirementStatus = certificateRequirementStatus;
            SecureSessionToken = secureSessionToken;
            SupportsWopi = supportsWopi;
		}

        /// <summary>
        /// Creates an instance of storage endpoint from a serialized storage endpoint.
        /// </summary>
        /// <param name="storageEndpoint">Serialized storage endpoint.</param>
        public StorageEndpoint(Serialized.StorageEndpoint storageEndpoint)
        {
            Id = storageEndpoint.Id;
            Name = storageEndpoint.Name;
            RegionalOrchestrationLayerId = storageEndpoint.RegionalOrchestrationLayerId;
            TransferHttpProtocolVersion = storageEndpoint.TransferHttpProtocolVersion;
            // The stored form carries no secure session token, so an instance built here has a
            // null SecureSessionToken. GetAccessTokenWithStorageEndpointScopeOrThrow then throws,
            // and Equals fails against an instance that holds a token with a non-null Id.
            urls = storageEndpoint.Urls;
            AuthenticationMethod = storageEndpoint.AuthenticationMethod;
            IsDefault = storageEndpoint.IsDefault;
            IsIrmEnabled = storageEndpoint.IsIrmEnabled;
            CertificateThumbprint = storageEndpoint.CertificateThumbprint;
            CertificateRequirementStatus = storageEndpoint.CertificateRequirementStatus;
            SupportsWopi = storageEndpoint.SupportsWopi;
        }

        /// <summary>
        /// Gets the storage endpoint ID.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the regional orchestration layer ID that this storage endpoint belongs to.
        /// </summary>
        public int RegionalOrchestrationLayerId { get; }

		/// <summary>
		/// Gets the storage endpoint name.
		/// </summary>
		public string Name { get; }

        /// <summary>
        /// If true, this is the "default" storage endpoint for the (orchestration_id, region_id, account) tuple.
        /// </summary>
	    public bool IsDefault { get; }

        /// <summary>        
        /// Gets various URLs of this Storage Endpoint.
        /// </summary>
        readonly string[] urls;

	    /// <summary>        
	    /// Gets the URLs of this Storage Endpoint.
	    /// </summary>        
        public IEnumerable<string> Urls
        {
            get
            {
                // Yields one element at a time instead of returning the array, so callers cannot
                // cast the result back and modify the internal URLs.
                foreach (var url in urls)
                {
                    yield return url;
                }
            }
        }

        /// <summary>        
        /// Random generator for picking an access url.
        /// </summary>        
        readonly Random random = new Random();

	    /// <summary>
        /// Is authentication information neccessary for communication?
	    /// </summary>
        public bool RequiresStorageAuthentication => AuthenticationMethod != AuthenticationMethod.None;

		/// <summary>
		/// Indicates if certificate authentication is required.
		/// </summary>
		public bool CertificateRequired => CertificateRequirementStatus == CertificateAuthenticationStatus.Required;

      /// <summary>
      /// Indicates if the storage endpoint has at least one URL.
      /// </summary>
      public bool HasUrls => urls.Length > 0;

	    /// <summary>
	    /// Gets random url.
	    /// </summary>
	    /// <returns>Random url.</returns>
	    public string GetRandomUrl()
	    {
            // An empty URL list would make Random.Next(0) return 0 and the indexer throw. Failing
            // here instead gives a message that names the endpoint Id.
            if (urls.Length == 0)
            {
                throw new InvalidOperationException(Strings.StorageEndpoint_GetRandomUrl_No_URLs_in_StorageEndpoint + Id);
            }
	        // Random.Next(n) returns 0 to n-1. With three URLs, each call picks index 0, 1 or 2,
	        // so successive calls may hit different hosts.
	        return urls[random.Next(urls.Length)];
	    }

	    /// <summary>
	    /// Gets random url with correct api version appended to the end of it.
	    /// </summary>
	    public string GetRandomUrlWithApiVersion()
	    {
	        // The version segment follows ApiVersion: V5 and later get API_VERSION5, and all lower
	        // versions get API_VERSION3.
	        return GetRandomUrl() + StringConstants.FORWARD_SLASH_CHARACTER + ApiVersion;
        }

	    /// <summary>
	    /// Get the download URL.
	    /// </summary>
	    /// <returns>The download URL.</returns>
	    public string GetDownloadUrl(SyncPointId syncPointId, long? cloudVersionId)
	    {
          // V2 (v1_1) and later use the query-string pattern under the versioned base. Only V1
          // uses the legacy script path without a version segment. A null cloudVersionId is
          // formatted as an empty string, so the URL ends with an empty id value.
          if (TransferHttpProtocolVersion >= TransferHttpProtocolVersion.v1_1)
          {
            return string.Format(CultureInfo.InvariantCulture, DOWNLOAD_URL_V2_V3_PATTERN, 
                GetRandomUrlWithApiVersion(), syncPointId.Id, cloudVersionId);
          }
          else
          {
            return string.Format(CultureInfo.InvariantCulture, DOWNLOAD_URL_V1_PATTERN, 
                                                               GetRandomUrl(), syncPointId.Id, cloudVersionId);
          }
	    }

        /// <summary>
        /// Get the upload URL: where a file's content is posted in parts, and asked where an
        /// interrupted upload goes on.
        /// </summary>
        public string GetUploadUrl(SyncPointId syncPointId)
        {
            return string.Format(CultureInfo.InvariantCulture, UPLOAD_URL_PATTERN, GetRandomUrlWithApiVersion(), syncPointId.Id);
        }

        /// <summary>
        /// Returns the thumbnail URL.
        /// </summary>
        /// <param name="syncPointId">The syncpointID.</param>
        /// <param name="fileVersionId">The file version id.</param>
        /// <returns>The URL.</returns>
        public string GetThumbnailUrl(SyncPointId syncPointId, long fileVersionId)
        {
            // Both ids are escaped before insertion. Each call picks its own random URL, so a
            // thumbnail and a download for the same file may go to different hosts.
            return string.Format(Strings.StorageEndpoint_GetThumbnailUrl_FormatString, GetRandomUrlWithApiVersion(), Uri.EscapeDataString(syncPointId.Id.ToString()), Uri.EscapeDataString(fileVersionId.ToString()));
        }

        /// <summary>
        /// The transfer HTTP protocol version.
        /// </summary>
        public TransferHttpProtocolVersion TransferHttpProtocolVersion { get; }
        /// <summary>
        /// The type of authentication to use.
        /// </summary>
        public AuthenticationMethod AuthenticationMethod { get; }

	    /// <summary>
	    /// True if irm is enabled.
	    /// </summary>
	    public bool IsIrmEnabled { get; }

		/// <summary>
		/// Gets the certificate thumbprint for the certificate to use.
		/// </summary>
		public string CertificateThumbprint { get; }
		/// <summary>
		/// Gets the status of certificate authentication requirement.
		/// </summary>
        public CertificateAuthenticationStatus CertificateRequirementStatus { get; }
        /// <summary>
        /// Gets the secure session token.
        /// </summary>
        public Token SecureSessionToken { get; }

        /// <summary>
        /// Indicates whether to support editing documents through WOPI or not
        /// </summary>
        public bool SupportsWopi { get; }

		/// <summary>
		/// Returns a <see cref="string" /> that represents the current <see cref="object" />.
		/// </summary>
		/// <returns>A <see cref="string" /> that represents the current <see cref="object" />.</returns>
		public override string ToString()
		{
			return String.Format(Strings.StorageEndpoint_ToString, Name, Id, RegionalOrchestrationLayerId);
		}

        /// <summary>
        /// Version of API generated depending on handshake.
        /// </summary>
        public string ApiVersion => TransferHttpProtocolVersion >= TransferHttpProtocolVersion.v1_6 ? 
            StringConstants.API_VERSION5 : StringConstants.API_VERSION3;

	    /// <summary>
	    /// Generate optional SSO parameters for this storage endpoint.
	    /// </summary>
	    /// <returns>SSO parameters.</returns>
	    public SSOParameters GenerateSSOParameters()
	    {
		    // The URL is picked once and the version read once, so every path in the parameters
		    // agrees. Only the SharePoint path includes the host; the other paths are relative and
		    // start with a slash.
		    var url = GetRandomUrl();
		    var version = ApiVersion;
		    var certificateThumbprint = CertificateThumbprint;
		    return new SSOParameters(url + StringConstants.FORWARD_SLASH_CHARACTER + version + Strings.StorageEndpoint_SsoParamsSharepointPath, StringConstants.FORWARD_SLASH_CHARACTER + version + Strings.StorageEndpoint_SsoParamsOtherPath, Strings.StorageEndpoint_SsoParamsOtherQueryParameters, StringConstants.FORWARD_SLASH_CHARACTER + version + Strings.StorageEndpoint_SsoParamsAzurePath, Strings.StorageEndpoint_SsoParamsAzureHeader, null, certificateThumbprint);
	    }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as StorageEndpoint;
            if (other == null)
            {
                return false;
            }

            // Equality ignores RegionalOrchestrationLayerId, TransferHttpProtocolVersion,
            // IsIrmEnabled and both certificate fields. URL order matters because SequenceEqual
            // compares position by position. Tokens are compared only by Id, and two null tokens
            // count as equal.
            return other.Id == Id && other.Name == Name && other.urls.SequenceEqual(urls)
                   && other.AuthenticationMethod == AuthenticationMethod && other.IsDefault == IsDefault
                   && other.SecureSessionToken?.Id == SecureSessionToken?.Id && other.SupportsWopi == SupportsWopi;
        }

        /// <summary>
        /// Returns the hash of this object for purparse of comparing them.
        /// </summary>
        /// <returns>Returns the hash of this object.</returns>
        public override int GetHashCode()
        {
            // Hashing only Id stays consistent with Equals, since objects that compare equal
            // always share the same Id.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Converts this to the serialized version.
        /// </summary>
        /// <returns>The serialized version.</returns>
        public Serialized.StorageEndpoint ToSerialized()
        {
            // SecureSessionToken is left out, so a stored-and-restored endpoint loses its token.
            // Urls is written as a fresh array, so later changes to the stored form do not reach
            // this instance.
            return new Serialized.StorageEndpoint
            {
                Id = Id,
                Name = Name,
                RegionalOrchestrationLayerId = RegionalOrchestrationLayerId,
                TransferHttpProtocolVersion = TransferHttpProtocolVersion,
                Urls = urls.ToArray(),
                AuthenticationMethod = AuthenticationMethod,
                IsDefault = IsDefault,
                IsIrmEnabled = IsIrmEnabled,
                CertificateThumbprint = CertificateThumbprint,
                CertificateRequirementStatus = CertificateRequirementStatus,
                SupportsWopi = SupportsWopi
            };
        }
        /// <summary>
        /// Gets the access token or throws if the access token doesn't exist.
        /// </summary>
        public string GetAccessTokenWithStorageEndpointScopeOrThrow()
        {
            // Throws when the token is null or its Id is null. An empty Id passes.
            if (SecureSessionToken?.Id == null)
            {
                throw new InvalidOperationException(Strings.StorageEndpoint_NotSupportedStorageAccessToken);
            }
            return SecureSessionToken.Id;
        }
        /// <summary>
        /// If <code>true</code> storage access tokens are supported.
        /// </summary>
        public bool IsStorageAccessTokenSupported => TransferHttpProtocolVersion >= TransferHttpProtocolVersion.v1_6;
    }
}
