/*
 * Adds an eu child element with text 1, in the internal XML namespace, to every storage endpoint
 * in the storage endpoints file, guarded by the upgrade tracker so it runs once. Initialize only
 * stores the service locator; PerformUpgrades has to be called afterwards.
 */
using System.IO;
using Dordalor.Client.Startup;
using System.Xml;
using log4net;






namespace Dordalor.Client.Upgrade
{
    public class StorageEndPointSetUpgrade : IStorageEndPointSetUpgrade, IInitializable
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void PerformUpgrades()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeStorageEndpointSetToEU))
            {
                return;
            }

            string storageEndpointsPath = serviceLocator.Paths.StorageEndpointsPath;
            if (File.Exists(storageEndpointsPath))
            {
                XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(storageEndpointsPath);
                // The absolute XPath has no namespace prefix, so it matches only elements in no
                // namespace.
                foreach (XmlNode storageEndPoint in xmlDocument.DocumentElement.SelectNodes("/storageEndpointSet/storageEndpoints/storageEndpoint"))
                {
                    XmlNode euNode = xmlDocument.CreateNode(XmlNodeType.Element, "eu", Constants.XML_NAMESPACE_INTERNAL);
                    euNode.InnerText = "1";
                    storageEndPoint.AppendChild(euNode);
                }
                xmlDocument.Save(storageEndpointsPath);
            }
            // Recorded complete whether or not the file existed.
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeStorageEndpointSetToEU);
        }
    }
}
