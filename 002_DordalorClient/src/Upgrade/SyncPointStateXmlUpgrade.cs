/*
 * Rewrites the sync points XML file through five one-time steps, run in sequence whenever the
 * service locator raises ReadyForUpgrade. Each step checks its own upgrade tracker flag, loads the
 * file, edits it, saves it and records the flag as done, so a repeated raise does nothing once all
 * flags are complete. The first step turns collection entries into SyncPoint elements and the next
 * adds an eu marker. The third turns child elements into attributes and derives a State attribute.
 * The fourth moves old newest event ids into the data store, and the last renames the AddedToDrive
 * state to Unmapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using System.Xml;
using Dordalor.Client.Sync;





namespace Dordalor.Client.Upgrade
{
    public class SyncPointStateXmlUpgrade : ISyncPointStateXmlUpgrade, IInitializable
    {
        private static ILog log = LogManager.GetLogger(typeof (SyncPointStateXmlUpgrade));
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // ReadyForUpgrade comes once the tracker has its state, before the sync point set
            // reads the file.
            this.serviceLocator.ReadyForUpgrade += _ => PerformUpgrades();
        }

        /// <summary>
        /// The order matters: UpgradeNewestEventId and ReplaceAddedToDriveStateWithUnmappedState
        /// read State and DriveCollectionId as attributes, which exist only after UpgradeToState
        /// has converted them. An exception from an earlier step, such as the one
        /// ConvertNodeToAttribute can throw, stops the later ones for this call.
        /// </summary>
        public void PerformUpgrades()
        {
            UpgradeToSFSv2();
            UpgradeToEU();
            UpgradeToState();
            UpgradeNewestEventId();
            ReplaceAddedToDriveStateWithUnmappedState();
        }

        /// <summary>
        /// Applies only when the root element is CollectionDocument. For each child holding a
        /// CollectionSharedFolders element it builds one SyncPoint per shared folder, with
        /// Direction Both. Path is set to the last non-empty segment of BasePath when split on
        /// Constants.WINDOWS_PATH_SEPARATOR, so a trailing separator is ignored.
        /// </summary>
        public void UpgradeToSFSv2()
        {
            if (serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgrageToSFSv2))
            {
                if (File.Exists(serviceLocator.Paths.SyncPointsPath))
                {
                    XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(serviceLocator.Paths.SyncPointsPath);

                    if(xmlDocument.DocumentElement.SelectSingleNode("/CollectionDocument") != null)
                    {
                        // New elements are gathered here and appended after the loop, because
                        // ChildNodes is a live list and appending during the loop would also visit
                        // the new nodes.
                        List<XmlNode> appendedSyncPoints = new List<XmlNode>();
                        foreach(XmlNode node in xmlDocument.DocumentElement.ChildNodes)
                        {
                            XmlNode collectionNode = node.SelectSingleNode("CollectionSharedFolders");
                            if(collectionNode != null)
                            {
                                if(collectionNode.HasChildNodes)
                                {
                                    // Every collection node that has shared folders must contain
                                    // CollectionLocation, and each shared folder must contain
                                    // SharedId and BasePath; a missing one throws a
                                    // NullReferenceException out of the upgrade. InnerXml keeps
                                    // any markup in the location text.
                                    string namePath = node.SelectSingleNode("CollectionLocation").InnerXml;
                                    XmlNode syncPointBasePathNode = node.SelectSingleNode("SyncPointBasePath");
                                    XmlNode collectionIdNode = node.SelectSingleNode("CollectionId");
                                    foreach(XmlNode sharedFolder in collectionNode.ChildNodes)
                                    {
                                        XmlNode sharedIdNode = sharedFolder.SelectSingleNode("SharedId");
                                        XmlNode relativePathNode = sharedFolder.SelectSingleNode("BasePath");
                                        // XmlDocument.NamespaceURI is empty, so the created
                                        // elements carry no namespace.
                                        XmlNode syncPoint = xmlDocument.CreateNode(XmlNodeType.Element, "SyncPoint", xmlDocument.NamespaceURI);

                                        XmlNode sharedIdNew = xmlDocument.CreateNode(XmlNodeType.Element, "SharedId", xmlDocument.NamespaceURI);
                                        sharedIdNew.InnerText = sharedIdNode.InnerText;
                                        XmlNode basePath = xmlDocument.CreateNode(XmlNodeType.Element, "BasePath", xmlDocument.NamespaceURI);
                                        basePath.InnerText = relativePathNode.InnerText;

                                        XmlNode path = xmlDocument.CreateNode(XmlNodeType.Element, nameof(SyncPoint.Path), xmlDocument.NamespaceURI);
                                        path.InnerText = relativePathNode.InnerText.Split(new[] {Constants.WINDOWS_PATH_SEPARATOR}, StringSplitOptions.RemoveEmptyEntries).Last();

                                        XmlNode collectionName = xmlDocument.CreateNode(XmlNodeType.Element, "CollectionName", xmlDocument.NamespaceURI);
                                        collectionName.InnerText = namePath;

                                        XmlNode direction = xmlDocument.CreateNode(XmlNodeType.Element, "Direction", xmlDocument.NamespaceURI);
                                        direction.InnerText = "Both";

                                        // Drive fields are written only when both
                                        // SyncPointBasePath and CollectionId exist;
                                        // DriveRelativePath joins the collection base path with
                                        // the folder's BasePath through PathUtil.GetPath. They are
                                        // appended first, ahead of SharedId.
                                        if(syncPointBasePathNode != null && collectionIdNode != null)
                                        {
                                            XmlNode driveCollectionId = xmlDocument.CreateNode(XmlNodeType.Element, "DriveCollectionId", xmlDocument.NamespaceURI);
                                            driveCollectionId.InnerText = collectionIdNode.InnerText;
                                            syncPoint.AppendChild(driveCollectionId);

                                            XmlNode driveRelativePath = xmlDocument.CreateNode(XmlNodeType.Element, "DriveRelativePath", xmlDocument.NamespaceURI);
                                            driveRelativePath.InnerText = PathUtil.GetPath(syncPointBasePathNode.InnerText, relativePathNode.InnerText);
                                            syncPoint.AppendChild(driveRelativePath);
                                        }
                                        
                                        syncPoint.AppendChild(sharedIdNew);                                        
                                        syncPoint.AppendChild(basePath);
                                        syncPoint.AppendChild(collectionName);
                                        syncPoint.AppendChild(path);
                                        syncPoint.AppendChild(direction);
                                        appendedSyncPoints.Add(syncPoint);
                                    }
                                }

                                // Removed even when it had no shared folders; the collection node
                                // and its other children stay in place.
                                node.RemoveChild(collectionNode);
                            }
                        }

                        foreach(XmlNode xmlNode in appendedSyncPoints)
                        {
                            xmlDocument.DocumentElement.AppendChild(xmlNode);
                        }

                        xmlDocument.Save(serviceLocator.Paths.SyncPointsPath);
                    }
                }
                // Recorded complete even when the file is missing or its root is not
                // CollectionDocument, in which case nothing is saved.
                serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgrageToSFSv2);
            }
        }
        
        public void UpgradeToEU()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeSyncpointSetToEU))
            {
                return;
            }

            string syncPointsPath = serviceLocator.Paths.SyncPointsPath;
            if (File.Exists(syncPointsPath))
            {
                XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(syncPointsPath);
                // The XPath has no prefix, so only elements in no namespace match; under any other
                // root nothing is changed, but the file is still saved.
                foreach (XmlNode syncPoint in xmlDocument.DocumentElement.SelectNodes("/syncPointSet/syncPoints/syncPoint"))
                {
                    XmlNode euNode = xmlDocument.CreateNode(XmlNodeType.Element, "eu", Constants.XML_NAMESPACE_INTERNAL);
                    euNode.InnerText = "1";
                    syncPoint.AppendChild(euNode);
                }
                xmlDocument.Save(syncPointsPath);
            }
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeSyncpointSetToEU);
        }

        /// <summary>
        /// Derives State from the two boolean elements: IsMappedLocally true gives MappedLocally,
        /// otherwise IsMountedLocally true gives ImplicitlyMappedLocally, otherwise Unmapped.
        /// Example: IsMappedLocally "false" and IsMountedLocally "True" give
        /// ImplicitlyMappedLocally, since Boolean.TryParse ignores case.
        /// </summary>
        public void UpgradeToState()
        {
            if (serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeToSyncPointState))
            {
                if (File.Exists(serviceLocator.Paths.SyncPointsPath))
                {
                    XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(serviceLocator.Paths.SyncPointsPath);
                    
                    foreach(XmlElement syncPoint in xmlDocument.DocumentElement.SelectNodes("/syncPointSet/syncPoints/syncPoint"))
                    {
                        // Both elements are read before deciding so that both are removed, even
                        // when the first already settles the state.
                        bool mappedLocally = ReadBoolChildNodeValueAndRemove(syncPoint, "IsMappedLocally");
                        bool mounted = ReadBoolChildNodeValueAndRemove(syncPoint, "IsMountedLocally");
                     
                        SyncPointState state;
                        if(mappedLocally)
                        {
                            state = SyncPointState.MappedLocally;
                        }
                        else if(mounted)
                        {
                            state = SyncPointState.ImplicitlyMappedLocally;
                        }
                        else
                        {
                            state = SyncPointState.Unmapped;
                        }

                        // Each listed child element becomes an attribute of the same name and is
                        // removed; names not present are skipped. SetAttribute adds new attributes
                        // at the end, so the attributes appear in this call order, with State
                        // after PathSeparator.
                        ConvertNodeToAttribute(syncPoint, "DriveCollectionId");
                        ConvertNodeToAttribute(syncPoint, "DriveRelativePath");
                        ConvertNodeToAttribute(syncPoint, "DriveRootPath");
                        ConvertNodeToAttribute(syncPoint, "Direction");
                        ConvertNodeToAttribute(syncPoint, "DriveNoTestPath");
                        ConvertNodeToAttribute(syncPoint, nameof(SyncPoint.Path));
                        ConvertNodeToAttribute(syncPoint, "CollectionName");
                        ConvertNodeToAttribute(syncPoint, "BasePath");
                        ConvertNodeToAttribute(syncPoint, "PathSeparator");
                        syncPoint.SetAttribute(nameof(SyncPoint.State), state.ToString());
                        ConvertNodeToAttribute(syncPoint, "SyncError");
                        ConvertNodeToAttribute(syncPoint, "ExclusionParameters");
                        ConvertNodeToAttribute(syncPoint, "ShouldBeMapped");
                        ConvertNodeToAttribute(syncPoint, "ShouldBeMountedLocally");
                        ConvertNodeToAttribute(syncPoint, "OriginalLastModifiedNewestFileTimeValue");
                        ConvertNodeToAttribute(syncPoint, "IsMapped");
                        ConvertNodeToAttribute(syncPoint, "MappingModifiedTime");
                        ConvertNodeToAttribute(syncPoint, "MappedOrUnmappedBefore");
                        ConvertNodeToAttribute(syncPoint, "LastLocalSyncStart");
                        ConvertNodeToAttribute(syncPoint, "LastServerLookupTime");
                        ConvertNodeToAttribute(syncPoint, "OldOriginalNewestEventId");
                        ConvertNodeToAttribute(syncPoint, "OriginalDataFetchedFreshTime");
                        ConvertNodeToAttribute(syncPoint, "OverwriteProtectionEnabled");
                        
                    }
                    
                    // Any throw from ConvertNodeToAttribute skips this save and the completion
                    // below, leaving the file unchanged on disk and the step pending.
                    xmlDocument.Save(serviceLocator.Paths.SyncPointsPath);
                }
                serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeToSyncPointState);
            }
        }
        
        /// <summary>
        /// Returns false when the element is absent or its text is not a boolean; a present element
        /// is always removed, whatever its text.
        /// </summary>
        private bool ReadBoolChildNodeValueAndRemove(XmlNode parentNode, string nodeName)
        {
            XmlNode node = parentNode.SelectSingleNode("./" + nodeName);
            if(node == null)
            {
                return false;
            }

            bool value;
            if(!Boolean.TryParse(node.InnerText, out value))
            {
                value = false;
            }
            parentNode.RemoveChild(node);
            return value;
        }
        
        /// <summary>
        /// A single text child is allowed; more than one child node throws
        /// InvalidOperationException. An element whose Constants.XML_NIL_ATTR attribute equals
        /// Constants.XML_ATTR_TRUE is dropped without an attribute, so a null value ends up as an
        /// absent attribute rather than an empty one.
        /// </summary>
        private void ConvertNodeToAttribute(XmlElement parentNode, string nodeName)
        {
            XmlNode node = parentNode.SelectSingleNode("./" + nodeName);
            if(node == null)
            {
                return;
            }

            if(node.ChildNodes.Count > 1)
            {
                throw new InvalidOperationException("It's now allowed to covert a node with child nodes to an attribute: " + node.OuterXml);
            }

            bool shouldWriteAttribute = true;
            XmlAttribute nodeIsNull = node.Attributes[Constants.XML_NIL_ATTR];
            if (nodeIsNull != null && nodeIsNull.Value == Constants.XML_ATTR_TRUE)
            {
                shouldWriteAttribute = false;
            }

            if(shouldWriteAttribute)
            {
                // An element with no child nodes and no nil flag becomes an empty attribute.
                parentNode.SetAttribute(nodeName, node.InnerText);
            }

            parentNode.RemoveChild(node);
        }

        /// <summary>
        /// Moves each sync point's OldNewestEventId element into the data store through one
        /// modifier, then saves the XML with those elements removed. Loading, writing and saving
        /// happen inside the IO fiber's LockAndRun. Any failure is logged and the step is still
        /// recorded as done, so it is not retried.
        /// </summary>
        public void UpgradeNewestEventId()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeNewestEventId))
            {
                return;
            }

            string syncpointsPath = serviceLocator.Paths.SyncPointsPath;
            if(File.Exists(syncpointsPath))
            {
                try
                {
                    log.InfoFormat(nameof(UpgradeNewestEventId));
                    serviceLocator.IO.Fiber.LockAndRun(nameof(UpgradeNewestEventId), () =>
                    {
                        XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(syncpointsPath);

                        using (IDataStoreModifier dataStoreModifier = serviceLocator.IO.DataStore.GetModifier())
                        {
                            var syncpoints = xmlDocument.DocumentElement.SelectNodes("/syncPointSet/syncPoints/syncPoint");
                            
                            foreach (XmlNode syncPoint in syncpoints)
                            {
                                UpgradeNewestEventId(dataStoreModifier, syncPoint);
                            }

                            // Per-node failures are caught inside the helper, so one bad sync
                            // point does not stop the commit for the others. The commit happens
                            // before the XML is saved.
                            dataStoreModifier.Commit();
                        }

                        xmlDocument.Save(serviceLocator.Paths.SyncPointsPath);
                    });
                }
                catch (Exception ex)
                {
                    log.Error("UpgradeNewestEventId. Failed to upgrade SyncPoints.xml: " + serviceLocator.Paths.SyncPointsPath + " cleanup files manually.", ex);
                }
            }
            
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeNewestEventId);
        }

        /// <summary>
        /// Stores the id only when the State attribute parses as MappedInDrive or MappedLocally;
        /// for any other state, or no State attribute, the element is just removed. Example: State
        /// "Unmapped" with OldNewestEventId 42 leaves nothing in the data store.
        /// </summary>
        private void UpgradeNewestEventId(IDataStoreModifier dataStoreModifier, XmlNode syncPointNode)
        {
            try
            {
                XmlNode oldNewestEventIdNode = syncPointNode.SelectSingleNode("OldNewestEventId");
                if(oldNewestEventIdNode != null)
                {
                    string eventIdValue = oldNewestEventIdNode.InnerText;
                    if(eventIdValue != null)
                    {
                        string driveCollectionIdValue = syncPointNode.Attributes["DriveCollectionId"]?.Value;
                        string driveSharedIdValue = syncPointNode.Attributes["DriveSharedId"]?.Value;
                        SyncPointState state;
                        // Enum.TryParse here is case-sensitive and also accepts numeric strings.
                        if(Enum.TryParse<SyncPointState>(syncPointNode.Attributes[nameof(SyncPoint.State)]?.Value, out state)
                           && state.IsAny(SyncPointState.MappedInDrive, SyncPointState.MappedLocally))
                        {
                            try
                            {
                                long eventId = long.Parse(eventIdValue);
                                // DriveCollectionId is parsed as long and DriveSharedId as int; a
                                // missing attribute gives null, so the parse throws and the catch
                                // below logs it.
                                SyncPointId syncPointId = new SyncPointId(long.Parse(driveCollectionIdValue), int.Parse(driveSharedIdValue));
                                dataStoreModifier.SetNewestEventId(syncPointId, eventId);
                            }
                            catch (Exception ex)
                            {
                                log.Error("UpgradeNewestEventId. Failed to parse events id from sync point to datastore {eventId:" + eventIdValue + ",driveCollectionIdValue:" + driveCollectionIdValue + ", driveSharedIdValue:" + driveSharedIdValue + "}", ex);        
                            }
                        }
                    }
                    // Removed whether or not the id was parsed and stored.
                    syncPointNode.RemoveChild(oldNewestEventIdNode);
                }
            }
            catch (Exception ex)
            {
                log.Error("UpgradeNewestEventId. Failed to upgrade SyncPoints.xml: " + serviceLocator.Paths.SyncPointsPath + " cleanup files manually. xml: " + syncPointNode.OuterXml, ex);
            }
        }

        // The former AddedToDrive state is stored as SyncPointState.Unmapped
        internal void ReplaceAddedToDriveStateWithUnmappedState()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.RemoveSyncPointStateAddedToDrive))
            {
                return;
            }

            if(File.Exists(serviceLocator.Paths.SyncPointsPath))
            {
                XmlDocument xmlDocument = XmlDocumentSecureLoader.LoadFromFile(serviceLocator.Paths.SyncPointsPath);

                // Looks at the root element's direct children, not the /syncPointSet/syncPoints
                // path the other steps use. The match ignores case, so "addedtodrive" is replaced
                // too, and the new value is the enum name Unmapped.
                XmlNodeList syncPointNodes = xmlDocument.DocumentElement?.ChildNodes;
                if (syncPointNodes != null)
                {
                    foreach (XmlNode syncPointNode in syncPointNodes)
                    {
                        // Attributes is null for non-element children such as comments or text,
                        // which the null-conditional skips.
                        XmlAttribute statusValue = syncPointNode.Attributes?[nameof(SyncPoint.State)]; 
                        if (statusValue != null && statusValue.Value?.Equals("AddedToDrive", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            statusValue.Value = string.Format("{0}", SyncPointState.Unmapped);
                        }
                    }
                }

                // Saved and recorded complete even when nothing changed.
                xmlDocument.Save(serviceLocator.Paths.SyncPointsPath);
            }
            
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.RemoveSyncPointStateAddedToDrive);
        }
    }
}
