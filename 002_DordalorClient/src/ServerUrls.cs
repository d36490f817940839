/*
 * Resolves the base URLs the client uses to reach its servers. InitializeUrls first looks for an
 * XML override file at the locator's configured path. If the file exists and passes
 * VerifySignature, or verification is switched off, the attributes of the first matching
 * ServerUrls element supply every value. Otherwise the values come from registry settings, with
 * built-in defaults filling any blank entries. The properties only return fields, so
 * InitializeUrls must run before they are read, and SSOParameters also needs the stored locator's
 * sync data. UrlCombine is a static helper that joins a base and a path.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

using log4net;

using Dordalor.Client.Startup;

namespace Dordalor.Client
{
	public class ServerUrls : IServerUrls
	{
		private ServiceLocator serviceLocator;
		private string globalOrchestrationLayerUrl;
		private string wwwWebsiteBaseUrl;
		private string fallbackServiceBaseUrl;
		private string fallbackMyWebsiteBaseUrl;
		private string fallbackWebsiteParentDomain;
		private int fallbackRegionalOrchestrationLayerId;
		private string fallbackRegionalOrchestrationLayerName;
		private string updateUrl;
		/// <summary>
		/// Defaults to true. Setting it to false before InitializeUrls makes VerifySignature accept
		/// any override file unchecked.
		/// </summary>
		private bool willVerifySignature = true;
		public bool WillVerifySignature
		{
			get { return willVerifySignature; }
			set { willVerifySignature = value; }
		}
		public void InitializeUrls(ServiceLocator serviceLocator)
		{
			// Kept so that SSOParameters can later reach the home regional orchestration layer.
			this.serviceLocator = serviceLocator;
			// Load server overrides from file (if file exists and has valid signature)
			if (File.Exists(this.serviceLocator.Paths.ServerOverridePath) && this.VerifySignature(this.serviceLocator.Paths.ServerOverridePath))
			{
				using (FileStream serverOverrideStream = File.OpenRead(this.serviceLocator.Paths.ServerOverridePath))
				{
					using (XmlReader xmlReader = XmlReader.Create(serverOverrideStream))
					{
						// Move to root element
						xmlReader.MoveToContent();
						// A do/while is used so the root element reached by MoveToContent is
						// tested before Read advances. The first element with the expected name at
						// any depth wins. If no such element exists, the loop ends and the
						// registry path below runs instead.
						do
						{
							if (xmlReader.Name == ApplicationSettings.ServerUrlsElement)
							{
								// The XmlReader indexer yields null for a missing attribute, so
								// any of these fields can be null here.
								wwwWebsiteBaseUrl = xmlReader[ApplicationSettings.WwwBaseUrlAttribute];
								updateUrl = xmlReader[ApplicationSettings.UpdateUrlAttribute];
								globalOrchestrationLayerUrl = xmlReader[ApplicationSettings.GlobalOrchestrationLayerUrlAttribute];
								fallbackServiceBaseUrl = xmlReader[ApplicationSettings.FallbackServiceBaseUrlAttribute];
								fallbackMyWebsiteBaseUrl = xmlReader[ApplicationSettings.FallbackMyWebsiteBaseUrlAttribute];
								fallbackWebsiteParentDomain = xmlReader[ApplicationSettings.FallbackWebsiteParentDomainAttribute];
								fallbackRegionalOrchestrationLayerName = xmlReader[ApplicationSettings.FallbackRegionalOrchestrationLayerNameAttribute];

								// A missing or non-numeric id, such as "abc", falls back to 1, the
								// same value the registry path uses.
								if (!Int32.TryParse(xmlReader[ApplicationSettings.FallbackRegionalOrchestrationLayerIdAttribute],
									out fallbackRegionalOrchestrationLayerId))
								{
									fallbackRegionalOrchestrationLayerId = 1;
								}

								// The www URL is always required. The four fallback values are
								// checked only when the global orchestration URL is null, empty or
								// whitespace. A failed check throws out of InitializeUrls after
								// some fields have already been assigned.
								CheckParameterValueNotEmpty(wwwWebsiteBaseUrl, ApplicationSettings.WwwBaseUrlAttribute);
								if (string.IsNullOrWhiteSpace(globalOrchestrationLayerUrl))
								{
									CheckParameterValueNotEmpty(fallbackServiceBaseUrl, ApplicationSettings.FallbackServiceBaseUrlAttribute);
									CheckParameterValueNotEmpty(fallbackMyWebsiteBaseUrl, ApplicationSettings.FallbackMyWebsiteBaseUrlAttribute);
									CheckParameterValueNotEmpty(fallbackWebsiteParentDomain, ApplicationSettings.FallbackWebsiteParentDomainAttribute);
									CheckParameterValueNotEmpty(fallbackRegionalOrchestrationLayerName, ApplicationSettings.FallbackRegionalOrchestrationLayerNameAttribute);
								}

								// The log is written only on the override path. The registry path
								// below logs nothing.
								log.InfoFormat("Using server URLs: {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", WwwWebsiteBaseUrl, UpdateUrl, GlobalOrchestrationLayerUrl,
									FallbackServiceBaseUrl, FallbackMyWebsiteBaseUrl, FallbackWebsiteParentDomain, FallbackRegionalOrchestrationLayerId, FallbackRegionalOrchestrationLayerName);
								return;
							}
						} while (xmlReader.Read());
					}
				}
			}

			// Either server override file doesn't exist or we couldn't verify its signature, default to what's in the registry
			string serviceSubdomain = serviceLocator.Settings.RegistrySettings.ServiceSubdomain;
			// A null or whitespace registry value falls back to the built-in default subdomain.
			// The same applies to the MyWebsite subdomain below.
			if (string.IsNullOrWhiteSpace(serviceSubdomain))
			{
				serviceSubdomain = ApplicationSettings.DefaultServiceSubdomain;
			}

			string myWebsiteSubdomain = this.serviceLocator.Settings.RegistrySettings.MyWebsiteSubdomain;
			if (string.IsNullOrWhiteSpace(myWebsiteSubdomain))
			{
				myWebsiteSubdomain = ApplicationSettings.DefaultMyWebsiteSubdomain;
			}

			this.wwwWebsiteBaseUrl = ApplicationSettings.WwwWebsiteBaseUrlNoPort;
			this.fallbackWebsiteParentDomain = ApplicationSettings.DefaultWebsiteParentDomain;
			// The format string receives the parent domain as {0} and the subdomain as {1}.
			this.fallbackServiceBaseUrl = string.Format(ApplicationSettings.FallbackServiceBaseUrlFormatString, this.fallbackWebsiteParentDomain, serviceSubdomain);
			this.fallbackMyWebsiteBaseUrl = string.Format(ApplicationSettings.FallbackMyWebsiteBaseUrlFormatString, this.fallbackWebsiteParentDomain, myWebsiteSubdomain);
			this.updateUrl = ApplicationSettings.DefaultGlobalUpdateUrl;
			// On this path the registry can only change the subdomains and the orchestration URL.
			// The www URL, parent domain and update URL always come from constants.
			this.globalOrchestrationLayerUrl = string.IsNullOrWhiteSpace(serviceLocator.Settings.RegistrySettings.GlobalOrchestrationLayerUrl)
				? ApplicationSettings.DefaultGlobalOrchestrationLayerUrl
				: serviceLocator.Settings.RegistrySettings.GlobalOrchestrationLayerUrl;
			fallbackRegionalOrchestrationLayerId = 1;
			fallbackRegionalOrchestrationLayerName = ApplicationSettings.FallBackRegionalOrchestrationLayerName;
		}

		/// <summary>
		/// Logs the attribute name, then throws ArgumentException. It is used only to validate
		/// values read from the override file.
		/// </summary>
		private static void CheckParameterValueNotEmpty(string value, string parameterName)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				string errorMessage = parameterName + " was empty!";
				log.Error(errorMessage);
				throw new ArgumentException(errorMessage, "serverOverrideFile");
			}
		}

		public string GlobalOrchestrationLayerUrl
		{
			get { return this.globalOrchestrationLayerUrl; }
		}

		public string WwwWebsiteBaseUrl
		{
			get { return this.wwwWebsiteBaseUrl; }
		}

		public string FallbackServiceBaseUrl
		{
			get { return fallbackServiceBaseUrl; }
		}

		public string FallbackMyWebsiteBaseUrl
		{
			get { return fallbackMyWebsiteBaseUrl; }
		}

		public string FallbackWebsiteParentDomain
		{
			get { return fallbackWebsiteParentDomain; }
		}

		public int FallbackRegionalOrchestrationLayerId
		{
			get { return fallbackRegionalOrchestrationLayerId; }
		}

		public string FallbackRegionalOrchestrationLayerName
		{
			get { return fallbackRegionalOrchestrationLayerName; }
		}

		public string UpdateUrl
		{
			get { return this.updateUrl; }
		}

		/// <summary>
		/// Both overrides defer to object, so equality stays reference identity.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override string ToString()
		{
			return string.Format("WWW website URL: {0}, update URL: {1}, orchestration URL: {2}", this.WwwWebsiteBaseUrl, this.UpdateUrl, this.GlobalOrchestrationLayerUrl);
		}

		/// <summary>
		/// Validates the digital signature on an XML file.
		/// </summary>
		/// <param name="serverOverridePath">Path to the file being verified</param>
		/// <returns>True if the file is signed with a valid key pair</returns>
		private bool VerifySignature(string serverOverridePath)
		{
			if (!willVerifySignature) return true;

			// The trusted DSA public key comes from application settings, so only a file signed
			// with the matching private key passes.
			DSACryptoServiceProvider DSA = new DSACryptoServiceProvider();
			// Import the DSA key information from the XmlString.
			DSA.FromXmlString(ApplicationSettings.ServerOverrideTrustedPublicKey);

			XmlDocument mySignedXmlDocument = XmlDocumentSecureLoader.LoadFromFile(serverOverridePath, true);

			SignedXml signedXml = new SignedXml(mySignedXmlDocument);

			// Exactly one Signature element is accepted. Zero or several both return false before
			// any cryptographic check.
			XmlNodeList nodeList = mySignedXmlDocument.GetElementsByTagName("Signature");

			// Check arguments.
			if (nodeList.Count != 1)
			{
				log.WarnFormat("Cannot verify signature on server override file at {0} because it has {1} Signature elements!", serverOverridePath, nodeList.Count);
				return false;
			}

			// Load the signature node.
			signedXml.LoadXml((XmlElement)nodeList[0]);

			// CheckSignature validates the signature against the imported key. On failure the
			// caller falls back to registry values.
			bool result = signedXml.CheckSignature(DSA);

			if (!result)
			{
				log.WarnFormat("Invalid signature on server override file: {0}. The file will not be loaded.", serverOverridePath);
			}

			return result;
		}

		/// <summary>
		/// Used for launching WWW website, for example: SSO or forgot username or password.
		/// </summary>
		public SSOParameters SSOParameters
		{
			get
			{
				// The culture fragment looks like "&culture=en-US" for the current UI culture. The
				// whole URL is rebuilt on every read and ends in "&mode=" for the mode value to be
				// appended.
				string culture = string.Format("&culture={0}", System.Globalization.CultureInfo.CurrentUICulture.Name);

				return new SSOParameters(
					this.serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer.MyWebsiteBaseUrl + "/Account/Client?client=sidebar&" + culture + "&mode=",
					RuntimeLicensing.MyWebsiteRsaPublicKeyParameter,
					"&u=",
					"<SSO_USER_PARAMETER_SECRET>",
					"&ct=",
					"<SSO_TOKEN_PARAMETER_SECRET>",
					null);
			}
		}

		public static string UrlCombine(string basePath, string path)
		{
			if (string.IsNullOrEmpty(basePath))
				throw new ArgumentNullException(Properties.Resources.ServerUrls__UrlCombine_BasePathArgumentNull);

			if (path == null)
				throw new ArgumentNullException(Properties.Resources.ArgumentNull_path);
			if (basePath.Last() != '/')
			{
				return string.Format("{0}/{1}", basePath, path);
			}

			return basePath + path;
		}

		private static readonly ILog log = LogManager.GetLogger(typeof(ServerUrls));
	}
}
