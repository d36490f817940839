/*
 * Adds an eu child element with text 1, in the internal XML namespace, to every quota in the
 * quotas file, guarded by an upgrade tracker flag so it runs once. Initialize only stores the
 * service locator, so PerformUpgrades must be called after it.
 */
using System.IO;
using Dordalor.Client.Startup;
using System.Xml;
using log4net;






namespace Dordalor.Client.Upgrade
{
    public class QuotaSetUpgrade : IQuotaSetUpgrade, IInitializable
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void PerformUpgrades()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeQuotaSetToEU))
            {
                return;
            }

            string quotasPath = serviceLocator.Paths.QuotasPath;
            if (File.Exists(quotasPath))
            {
                XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(quotasPath);
                foreach (XmlNode quota in xmlDocument.DocumentElement.SelectNodes("/quotaSet/quotas/quota"))
                {
                    XmlNode euNode = xmlDocument.CreateNode(XmlNodeType.Element, "eu", Constants.XML_NAMESPACE_INTERNAL);
                    euNode.InnerText = "1";
                    quota.AppendChild(euNode);
                }
                xmlDocument.Save(quotasPath);
            }
            // Marked complete even when the file does not exist, so a quotas file written later
            // gets no eu elements.
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeQuotaSetToEU);
        }
    }
}
