/*
 * Describes an available client update: the newest version and its URL, the last-supported flag
 * and URL, a forced-upgrade flag and the XML document received with it. All values are fixed at
 * construction and exposed read-only.
 */
using System;
using System.Xml;

namespace Dordalor.Client
{
	public class UpdateAvailable
	{
		private readonly Version newestVersion;
		private readonly string newestVersionUrl;
		private readonly bool lastSupported;
		private readonly string lastSupportedUrl;
		private readonly XmlDocument xmlDocument;
		private readonly bool forceClientUpgrade;

		public UpdateAvailable(Version newestVersion, string newestVersionUrl, bool lastSupported, 
			string lastSupportedUrl, bool forceClientUpgrade, XmlDocument xmlDocument)
		{
			this.newestVersion = newestVersion;
			this.newestVersionUrl = newestVersionUrl;
			this.lastSupported = lastSupported;
			this.lastSupportedUrl = lastSupportedUrl;
			this.forceClientUpgrade = forceClientUpgrade;
			this.xmlDocument = xmlDocument;
		}

		public Version NewestVersion
		{
			get
			{
				return this.newestVersion;
			}
		}

		public string NewestVersionUrl
		{
			get
			{
				return this.newestVersionUrl;
			}
		}

		public bool LastSupported
		{
			get
			{
				return this.lastSupported;
			}
		}

		public string LastSupportedUrl
		{
			get
			{
				return this.lastSupportedUrl;
			}
		}

		public XmlDocument XmlDocument
		{
			get
			{
				return this.xmlDocument;
			}
		}

		public bool ForceClientUpgrade
		{
			get
			{
				return forceClientUpgrade;
			}
		}

		/// <summary>
		/// Equality compares every value except the XmlDocument, so two notices with the same
		/// versions, URLs and flags are equal even if their XML differs; Version's == operator
		/// compares components, not references.
		/// </summary>
		public override bool Equals(object obj)
		{
			UpdateAvailable updateAvailable = obj as UpdateAvailable;
			if (updateAvailable != null && updateAvailable.LastSupported == this.LastSupported &&
				(updateAvailable.LastSupportedUrl == this.LastSupportedUrl && updateAvailable.NewestVersion == this.NewestVersion) &&
				(updateAvailable.NewestVersionUrl == this.NewestVersionUrl && updateAvailable.ForceClientUpgrade == this.ForceClientUpgrade))
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// Hashing NewestVersion alone agrees with Equals, which requires equal versions; a
			// null NewestVersion throws NullReferenceException here.
			return this.NewestVersion.GetHashCode();
		}

		public override string ToString()
		{
			// Null URLs are replaced by empty strings, and the XML document is left out of this
			// text.
			return string.Format("UpdateAvailable. NewestVersion: {0}, " +
			   "NewestVersionUrl: {1}, LastSupported: {2}, " +
			   "LastSupportedUrl: {3}, " +
			   "Force Client Upgrade: {4}",
			   this.newestVersion, this.newestVersionUrl ?? string.Empty, this.lastSupported,
			   this.lastSupportedUrl ?? string.Empty, this.ForceClientUpgrade);
		}
	}
}
