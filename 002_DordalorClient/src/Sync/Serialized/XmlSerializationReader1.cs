/*
 * Reads XML into arrays of SyncPoint, StorageEndpoint, RegionalOrchestrationLayer and Quota
 * objects by walking an XmlReader node by node, on top of XmlSerializationReader. Each public
 * Read2x method checks the root element and loops over its children. It hands each matching child
 * to a private per-type reader and collects the results in an array that EnsureArrayIndex grows
 * and ShrinkArray trims. The per-type readers copy known child elements onto properties: scalars
 * are parsed with XmlConvert, enum text goes through small switch helpers, and anything unexpected
 * goes to UnknownNode. Names are matched by comparing string references against the id fields, so
 * InitIDs must fill those fields from Reader.NameTable before any Read method runs; the only other
 * shared state is a lazily built lookup table for PasswordComplexityOptions text.
 */
namespace Dordalor.Client.Sync.Serialized {
    /// <summary>
    /// Relies on the base class for Reader, ReadNull, GetXsiType, UnknownNode, EnsureArrayIndex,
    /// ShrinkArray and CheckReaderCount, and overrides InitIDs so the name fields below are ready
    /// before reading.
    /// </summary>
    public class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Cache behind the PasswordComplexityOptionsValues property; it stays null until that
        /// property is first read and is then reused for the life of this reader instance.
        /// </summary>
        private System.Collections.Hashtable _PasswordComplexityOptionsValues;
        /// <summary>
        /// Each idN field holds the NameTable instance of one element, type or namespace name, set
        /// in InitIDs. The Read methods compare these by reference rather than by value, so a field
        /// still null at read time matches nothing and every node is treated as unknown.
        /// </summary>
        private string id37_Path;
        private string id38_Mapped;
        private string id15_DeletedBytes;
        private string id12_StorageEndpointId;
        private string id64_MinimumLength;
        private string id7_RegionalOrchestrationLayer;
        private string id65_MaximumLength;
        private string id23_MyWebsiteBaseUrl;
        private string id9_Quota;
        private string id18_QuotaAllocationType;
        private string id14_PreviousVersionBytes;
        private string id16_UserId;
        private string id43_RequiresStorageAuthentication;
        private string id50_OwnerEmailAddress;
        private string id10_ActiveBytes;
        private string id2_Item;
        private string id20_Id;
        private string id57_ShareLinkExpirationPolicy;
        private string id8_ArrayOfQuota;
        private string id32_ParentId;
        private string id26_TransferHttpProtocolVersion;
        private string id59_SFSCreationPolicy;
        private string id19_StorageCapacityInBytes;
        private string id24_IsHome;
        private string id5_StorageEndpoint;
        private string id13_RegionalOrchestrationLayerId;
        private string id31_IsIrmEnabled;
        private string id25_HasData;
        private string id17_QuotaOwnership;
        private string id47_ShareLinkPolicy;
        private string id35_EffectivePermission;
        private string id48_Item;
        private string id40_NewestEventId;
        private string id36_EventServerId;
        private string id27_Urls;
        private string id53_OwnerId;
        private string id21_Name;
        private string id49_StoragePasswordComplexity;
        private string id30_IsDefault;
        private string id6_Item;
        private string id42_Shared;
        private string id55_OwnerCompanyName;
        private string id33_Type;
        private string id46_ResharingPolicy;
        private string id22_ServiceBaseUrl;
        private string id63_Options;
        private string id60_SyncpointSize;
        private string id62_ImplicitlyMapped;
        private string id4_ArrayOfStorageEndpoint;
        private string id29_AuthenticationMethod;
        private string id45_RemoteWipeSyncpointPolicy;
        private string id34_Permission;
        private string id56_StoragePasswordPolicy;
        private string id61_VirtualPath;
        private string id1_ArrayOfSyncPoint;
        private string id58_ShareLinkExpireInDays;
        private string id54_OwnerCompanyId;
        private string id41_RootFolderId;
        private string id39_DownloadEnabled;
        private string id11_AvailableBytes;
        private string id51_OwnerFirstName;
        private string id44_IsAuthenticated;
        private string id52_OwnerLastName;
        private string id3_SyncPoint;
        private string id28_string;

        /// <summary>
        /// Reads a root ArrayOfSyncPoint element and returns a SyncPoint[] typed as object. If the
        /// root has another name or namespace, the method throws. If the content is not an element
        /// at all, the node goes to UnknownNode and null is returned. An xsi:nil root yields null,
        /// and an empty root yields a zero-length array.
        /// </summary>
        public object Read23_ArrayOfSyncPoint() {
            object o = null;
            // Moves past whitespace, comments and the XML declaration so that the node-type test
            // below sees the first real node.
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // Reference equality is enough because the reader returns names from the same
                // NameTable that InitIDs filled, so equal names are the same string object.
                if (((object)(Reader.LocalName) == (object)(id1_ArrayOfSyncPoint) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                    // ReadNull is true only when the element carries xsi:nil, and it consumes that
                    // element; that case goes to the else branch and produces null.
                    if ((ReadNull() == false)) {
                        Dordalor.Client.Rest.SyncPoint[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        // A self-closing root has no end tag to match, so Skip consumes it whole
                        // and the buffer stays null, which ShrinkArray later turns into an empty
                        // array.
                        if ((Reader.IsEmptyElement == true)) {
                            Reader.Skip();
                        }
                        else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            // whileIterations and readerCount let CheckReaderCount notice a loop
                            // pass that leaves the reader where it was, so a stuck reader raises
                            // an error instead of spinning forever.
                            int whileIterations_0_0 = (int)0;
                            int readerCount_0_0 = base.ReaderCount;
                            while (((Reader.NodeType == System.Xml.XmlNodeType.EndElement) 
                                        || (Reader.NodeType == System.Xml.XmlNodeType.None)) == false) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only SyncPoint children in the expected namespace become
                                    // entries; any other child element is handed to UnknownNode,
                                    // which moves past it.
                                    if (((object)(Reader.LocalName) == (object)(id3_SyncPoint) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                                        // EnsureArrayIndex returns the buffer unchanged while the
                                        // index fits and otherwise a larger copy. Example: with 40
                                        // children, the buffer starts with 32 slots and is
                                        // replaced by a 64-slot copy just before the 33rd entry.
                                        a_0_0 = ((Dordalor.Client.Rest.SyncPoint[])(base.EnsureArrayIndex(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.SyncPoint))));
                                        // Read15_SyncPoint consumes the whole child including its
                                        // end tag; an xsi:nil child comes back null and is stored
                                        // as a null entry, so positions still match the XML order.
                                        a_0_0[ai_0_0++] = this.Read15_SyncPoint(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":SyncPoint");
                                    }
                                }
                                else {
                                    // Text or other non-element content between the children is
                                    // reported here rather than stored.
                                    base.UnknownNode(null, @":SyncPoint");
                                }
                                // Skips whitespace between siblings so the loop test sees either
                                // the next element or the closing tag.
                                Reader.MoveToContent();
                                base.CheckReaderCount(ref whileIterations_0_0, ref readerCount_0_0);
                            }
                            // Consumes the closing ArrayOfSyncPoint tag, leaving the reader on
                            // whatever follows the root.
                            ReadEndElement();
                        }
                        // ShrinkArray copies the used slots into an array of exact length.
                        // Example: 40 entries in a 64-slot buffer become a 40-element array.
                        // Because isNullable is false here, reading no entries gives a zero-length
                        // array rather than null.
                        o = ((Dordalor.Client.Rest.SyncPoint[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.SyncPoint), false)));
                    }
                    else {
                        Dordalor.Client.Rest.SyncPoint[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        // With a null buffer and isNullable true, ShrinkArray returns null, which
                        // is how an xsi:nil root becomes a null result instead of an empty array.
                        o = ((Dordalor.Client.Rest.SyncPoint[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.SyncPoint), true)));
                    }
                }
                else {
                    // The document starts with a different root element, so the reader cannot
                    // produce a SyncPoint array and throws.
                    throw base.CreateUnknownNodeException();
                }
            }
            else {
                // Reached when the first content node is not an element, for example when the
                // document holds no elements; the node is reported and the method returns null.
                base.UnknownNode(null, @":ArrayOfSyncPoint");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Reads a root ArrayOfStorageEndpoint element into a StorageEndpoint[] returned as object,
        /// using the same nil, empty and wrong-root rules as Read23_ArrayOfSyncPoint.
        /// </summary>
        public object Read24_ArrayOfStorageEndpoint() {
            object o = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object)(Reader.LocalName) == (object)(id4_ArrayOfStorageEndpoint) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                    // Only a nil root skips the child loop; an empty root still takes this branch
                    // and ends with a zero-length array.
                    if ((ReadNull() == false)) {
                        Dordalor.Client.Rest.StorageEndpoint[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        if ((Reader.IsEmptyElement == true)) {
                            Reader.Skip();
                        }
                        else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations_0_0 = (int)0;
                            int readerCount_0_0 = base.ReaderCount;
                            while (((Reader.NodeType == System.Xml.XmlNodeType.EndElement) 
                                        || (Reader.NodeType == System.Xml.XmlNodeType.None)) == false) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Each StorageEndpoint child is read by
                                    // Read18_StorageEndpoint; siblings with other names are passed
                                    // to UnknownNode and do not add an entry.
                                    if (((object)(Reader.LocalName) == (object)(id5_StorageEndpoint) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                                        a_0_0 = ((Dordalor.Client.Rest.StorageEndpoint[])(base.EnsureArrayIndex(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.StorageEndpoint))));
                                        // The index is advanced after each store, so ai_0_0 always
                                        // equals the number of entries read so far and is the
                                        // length passed to ShrinkArray.
                                        a_0_0[ai_0_0++] = this.Read18_StorageEndpoint(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":StorageEndpoint");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":StorageEndpoint");
                                }
                                Reader.MoveToContent();
                                // CheckReaderCount must run once per pass so that a pass in which
                                // the reader did not advance is caught.
                                base.CheckReaderCount(ref whileIterations_0_0, ref readerCount_0_0);
                            }
                            ReadEndElement();
                        }
                        // Trims the buffer to the number of endpoints read; none read gives an
                        // empty array.
                        o = ((Dordalor.Client.Rest.StorageEndpoint[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.StorageEndpoint), false)));
                    }
                    else {
                        Dordalor.Client.Rest.StorageEndpoint[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        // An xsi:nil root ends here and the method returns null.
                        o = ((Dordalor.Client.Rest.StorageEndpoint[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.StorageEndpoint), true)));
                    }
                }
                else {
                    // The root is an element with a name or namespace other than
                    // ArrayOfStorageEndpoint.
                    throw base.CreateUnknownNodeException();
                }
            }
            else {
                base.UnknownNode(null, @":ArrayOfStorageEndpoint");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Reads a root element whose name is held in id6_Item, ArrayOfRegionalOrchestrationLayer,
        /// into a RegionalOrchestrationLayer[]; the flow matches the other array readers.
        /// </summary>
        public object Read25_Item() {
            object o = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // The root name is compared against id6_Item, which InitIDs fills with the
                // ArrayOfRegionalOrchestrationLayer name.
                if (((object)(Reader.LocalName) == (object)(id6_Item) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                    if ((ReadNull() == false)) {
                        Dordalor.Client.Rest.RegionalOrchestrationLayer[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        if ((Reader.IsEmptyElement == true)) {
                            Reader.Skip();
                        }
                        else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations_0_0 = (int)0;
                            int readerCount_0_0 = base.ReaderCount;
                            while (((Reader.NodeType == System.Xml.XmlNodeType.EndElement) 
                                        || (Reader.NodeType == System.Xml.XmlNodeType.None)) == false) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // List items must be named RegionalOrchestrationLayer; the
                                    // item readers are called with isNullable and checkType both
                                    // true.
                                    if (((object)(Reader.LocalName) == (object)(id7_RegionalOrchestrationLayer) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                                        a_0_0 = ((Dordalor.Client.Rest.RegionalOrchestrationLayer[])(base.EnsureArrayIndex(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.RegionalOrchestrationLayer))));
                                        // A nil item becomes a null entry; a mismatched xsi:type
                                        // on an item throws from Read19_RegionalOrchestrationLayer
                                        // and ends the whole read.
                                        a_0_0[ai_0_0++] = this.Read19_RegionalOrchestrationLayer(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":RegionalOrchestrationLayer");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":RegionalOrchestrationLayer");
                                }
                                Reader.MoveToContent();
                                base.CheckReaderCount(ref whileIterations_0_0, ref readerCount_0_0);
                            }
                            ReadEndElement();
                        }
                        // An empty list gives a zero-length array; the result is never null on
                        // this path.
                        o = ((Dordalor.Client.Rest.RegionalOrchestrationLayer[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.RegionalOrchestrationLayer), false)));
                    }
                    else {
                        Dordalor.Client.Rest.RegionalOrchestrationLayer[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        o = ((Dordalor.Client.Rest.RegionalOrchestrationLayer[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.RegionalOrchestrationLayer), true)));
                    }
                }
                else {
                    throw base.CreateUnknownNodeException();
                }
            }
            else {
                // A non-element first node is reported with the expected root name and the method
                // returns null.
                base.UnknownNode(null, @":ArrayOfRegionalOrchestrationLayer");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Reads a root ArrayOfQuota element into a Quota[] returned as object, with the same root
        /// checks and nil and empty handling as the other array readers.
        /// </summary>
        public object Read26_ArrayOfQuota() {
            object o = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object)(Reader.LocalName) == (object)(id8_ArrayOfQuota) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                    if ((ReadNull() == false)) {
                        Dordalor.Client.Rest.Quota[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        if ((Reader.IsEmptyElement == true)) {
                            Reader.Skip();
                        }
                        else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations_0_0 = (int)0;
                            int readerCount_0_0 = base.ReaderCount;
                            while (((Reader.NodeType == System.Xml.XmlNodeType.EndElement) 
                                        || (Reader.NodeType == System.Xml.XmlNodeType.None)) == false) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Each Quota child is built by Read22_Quota; other children
                                    // are skipped through UnknownNode.
                                    if (((object)(Reader.LocalName) == (object)(id9_Quota) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                                        a_0_0 = ((Dordalor.Client.Rest.Quota[])(base.EnsureArrayIndex(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.Quota))));
                                        // Example: three Quota children leave ai_0_0 at 3 in a
                                        // 32-slot buffer, and ShrinkArray below returns a
                                        // three-element array.
                                        a_0_0[ai_0_0++] = this.Read22_Quota(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":Quota");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":Quota");
                                }
                                Reader.MoveToContent();
                                // The progress check uses the counters captured before the loop
                                // started.
                                base.CheckReaderCount(ref whileIterations_0_0, ref readerCount_0_0);
                            }
                            ReadEndElement();
                        }
                        o = ((Dordalor.Client.Rest.Quota[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.Quota), false)));
                    }
                    else {
                        Dordalor.Client.Rest.Quota[] a_0_0 = null;
                        int ai_0_0 = (int)0;
                        // A nil root returns null here instead of an empty array.
                        o = ((Dordalor.Client.Rest.Quota[])(base.ShrinkArray(a_0_0, ai_0_0, typeof(Dordalor.Client.Rest.Quota), true)));
                    }
                }
                else {
                    throw base.CreateUnknownNodeException();
                }
            }
            else {
                base.UnknownNode(null, @":ArrayOfQuota");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Builds one Quota from the current element. isNullable lets an xsi:nil element yield
        /// null, and checkType makes any xsi:type other than Quota throw. Each of the ten known
        /// children is parsed into its property at most once and may appear in any order; any child
        /// that is absent leaves the property with whatever value the Quota constructor set.
        /// </summary>
        private Dordalor.Client.Rest.Quota Read22_Quota(bool isNullable, bool checkType) {
            // xsi:type is read before ReadNull because ReadNull consumes a nil element, after
            // which its attributes can no longer be read.
            System.Xml.XmlQualifiedName xsiType = ((System.Xml.XmlQualifiedName)(checkType ? this.GetXsiType() : null));
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            // The check passes when no xsi:type is given, or when it names Quota in the expected
            // namespace. Example: an element with xsi:type naming another type throws, while a
            // missing xsi:type does not.
            if (((checkType == true) 
                        && (((xsiType == null) 
                            || ((object)(xsiType.Name) == (object)(id9_Quota) && (object)(xsiType.Namespace) == (object)(id2_Item))) == false))) {
                        throw base.CreateUnknownTypeException(xsiType);
            }
            // A nil element returns null only after the type check, so a nil element with a wrong
            // xsi:type still throws.
            if ((isNull == true)) return null;
            Dordalor.Client.Rest.Quota o = new Dordalor.Client.Rest.Quota();
            // One flag per known child, indexed in the order of the branches below. A second
            // element with an already-read name finds its flag set and falls through to
            // UnknownNode instead of overwriting the first value.
            System.Boolean[] paramsRead = new System.Boolean[10];
            // Quota takes no attributes, so every attribute except an xmlns declaration is
            // reported through UnknownNode.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            // Returns from the last attribute to the element node itself, because IsEmptyElement
            // and ReadStartElement must be evaluated on the element.
            Reader.MoveToElement();
            // A self-closing Quota element gives an object that holds only its constructor
            // defaults.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id10_ActiveBytes && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // ToInt64 throws on non-numeric text or on values outside the long range,
                        // which aborts the whole read, not just this property.
                        o.ActiveBytes = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id11_AvailableBytes && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.AvailableBytes = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id12_StorageEndpointId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // StorageEndpointId must be text that XmlConvert.ToGuid can parse,
                        // otherwise the read throws.
                        o.StorageEndpointId = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                        paramsRead[2] = true;
                    }
                    else if (!paramsRead[3] && ((object)Reader.LocalName == (object)id13_RegionalOrchestrationLayerId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.RegionalOrchestrationLayerId = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else if (!paramsRead[4] && ((object)Reader.LocalName == (object)id14_PreviousVersionBytes && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.PreviousVersionBytes = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if (!paramsRead[5] && ((object)Reader.LocalName == (object)id15_DeletedBytes && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.DeletedBytes = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[5] = true;
                    }
                    else if (!paramsRead[6] && ((object)Reader.LocalName == (object)id16_UserId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.UserId = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                        paramsRead[6] = true;
                    }
                    else if (!paramsRead[7] && ((object)Reader.LocalName == (object)id17_QuotaOwnership && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Enum text goes through an exact-match helper, and an unlisted value
                        // throws.
                        o.QuotaOwnership = (Dordalor.Client.Rest.QuotaOwnership)Read20_QuotaOwnership(Reader.ReadElementString());
                        paramsRead[7] = true;
                    }
                    else if (!paramsRead[8] && ((object)Reader.LocalName == (object)id18_QuotaAllocationType && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.QuotaAllocationType = (Dordalor.Client.Rest.QuotaAllocationType)Read21_QuotaAllocationType(Reader.ReadElementString());
                        paramsRead[8] = true;
                    }
                    else if (!paramsRead[9] && ((object)Reader.LocalName == (object)id19_StorageCapacityInBytes && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.StorageCapacityInBytes = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[9] = true;
                    }
                    else {
                        // The qnames string lists the expected children for reporting; repeated
                        // children that were already read also arrive here because of the
                        // paramsRead check.
                        UnknownNode((object)o, ":ActiveBytes, :AvailableBytes, :StorageEndpointId, :RegionalOrchestrationLayerId, :PreviousVersionBytes, :DeletedBytes, :UserId, :QuotaOwnership, :QuotaAllocationType, :StorageCapacityInBytes");
                    }
                }
                else {
                    // Non-element nodes such as stray text between the children are reported here.
                    UnknownNode((object)o, ":ActiveBytes, :AvailableBytes, :StorageEndpointId, :RegionalOrchestrationLayerId, :PreviousVersionBytes, :DeletedBytes, :UserId, :QuotaOwnership, :QuotaAllocationType, :StorageCapacityInBytes");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            // Consumes the closing Quota tag so the caller's loop continues with the next sibling.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Maps the exact, case-sensitive text of a QuotaAllocationType element to its member; any
        /// other text, including different casing, throws through CreateUnknownConstantException.
        /// </summary>
        private Dordalor.Client.Rest.QuotaAllocationType Read21_QuotaAllocationType(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.QuotaAllocationType.Unknown;
                case @"GroupQuota": return Dordalor.Client.Rest.QuotaAllocationType.GroupQuota;
                case @"StorageVaultQuota": return Dordalor.Client.Rest.QuotaAllocationType.StorageVaultQuota;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.QuotaAllocationType));
            }
        }
        
        /// <summary>
        /// Same exact-match mapping for QuotaOwnership, with three accepted spellings: Unknown,
        /// Shared and Owned.
        /// </summary>
        private Dordalor.Client.Rest.QuotaOwnership Read20_QuotaOwnership(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.QuotaOwnership.Unknown;
                case @"Shared": return Dordalor.Client.Rest.QuotaOwnership.Shared;
                case @"Owned": return Dordalor.Client.Rest.QuotaOwnership.Owned;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.QuotaOwnership));
            }
        }
        
        /// <summary>
        /// Builds one RegionalOrchestrationLayer following the same steps as Read22_Quota, with six
        /// tracked children: Id as an int, Name and the two URL fields as raw text, and IsHome and
        /// HasData as booleans.
        /// </summary>
        private Dordalor.Client.Rest.RegionalOrchestrationLayer Read19_RegionalOrchestrationLayer(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = ((System.Xml.XmlQualifiedName)(checkType ? this.GetXsiType() : null));
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (((checkType == true) 
                        && (((xsiType == null) 
                            || ((object)(xsiType.Name) == (object)(id7_RegionalOrchestrationLayer) && (object)(xsiType.Namespace) == (object)(id2_Item))) == false))) {
                        throw base.CreateUnknownTypeException(xsiType);
            }
            if ((isNull == true)) return null;
            Dordalor.Client.Rest.RegionalOrchestrationLayer o = new Dordalor.Client.Rest.RegionalOrchestrationLayer();
            System.Boolean[] paramsRead = new System.Boolean[6];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id20_Id && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Here Id is parsed as an int, while the same Id element name is parsed as
                        // a Guid for StorageEndpoint and as a long for SyncPoint. The shared
                        // id20_Id field only decides the name match, not the value type.
                        o.Id = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id21_Name && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // ReadElementString returns the element's text as it stands and throws if
                        // the element holds child elements instead of plain text.
                        o.Name = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id22_ServiceBaseUrl && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // URL strings are stored without any parsing or validation.
                        o.ServiceBaseUrl = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if (!paramsRead[3] && ((object)Reader.LocalName == (object)id23_MyWebsiteBaseUrl && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.MyWebsiteBaseUrl = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if (!paramsRead[4] && ((object)Reader.LocalName == (object)id24_IsHome && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // XmlConvert.ToBoolean accepts true, false, 1 and 0 and throws on other
                        // text such as True.
                        o.IsHome = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if (!paramsRead[5] && ((object)Reader.LocalName == (object)id25_HasData && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.HasData = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[5] = true;
                    }
                    else {
                        // Any unexpected or repeated child is reported with the list of the six
                        // expected names.
                        UnknownNode((object)o, ":Id, :Name, :ServiceBaseUrl, :MyWebsiteBaseUrl, :IsHome, :HasData");
                    }
                }
                else {
                    UnknownNode((object)o, ":Id, :Name, :ServiceBaseUrl, :MyWebsiteBaseUrl, :IsHome, :HasData");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            // Consumes the closing tag so the array reader's loop sees the next item.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Builds one StorageEndpoint from the current element. Unlike the other per-type readers,
        /// it contains an inline loop for the Urls list, whose string children become a string
        /// array. The rest follows the pattern of Read22_Quota, with eight flag slots.
        /// </summary>
        private Dordalor.Client.Rest.StorageEndpoint Read18_StorageEndpoint(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = ((System.Xml.XmlQualifiedName)(checkType ? this.GetXsiType() : null));
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (((checkType == true) 
                        && (((xsiType == null) 
                            || ((object)(xsiType.Name) == (object)(id5_StorageEndpoint) && (object)(xsiType.Namespace) == (object)(id2_Item))) == false))) {
                        throw base.CreateUnknownTypeException(xsiType);
            }
            if ((isNull == true)) return null;
            Dordalor.Client.Rest.StorageEndpoint o = new Dordalor.Client.Rest.StorageEndpoint();
            System.Boolean[] paramsRead = new System.Boolean[8];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            else {
                Reader.ReadStartElement();
                Reader.MoveToContent();
                int whileIterations = 0;
                int readerCount = ReaderCount;
                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                        if (!paramsRead[0] && ((object)Reader.LocalName == (object)id20_Id && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            // This Id is parsed as a Guid; text that XmlConvert.ToGuid cannot
                            // parse throws.
                            o.Id = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                            paramsRead[0] = true;
                        }
                        else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id21_Name && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            o.Name = Reader.ReadElementString();
                            paramsRead[1] = true;
                        }
                        else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id26_TransferHttpProtocolVersion && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            // Version text must be one of the v1_x spellings handled by
                            // Read16_TransferHttpProtocolVersion.
                            o.TransferHttpProtocolVersion = Read16_TransferHttpProtocolVersion(Reader.ReadElementString());
                            paramsRead[2] = true;
                        }
                        else if (((object)Reader.LocalName == (object)id27_Urls && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            // An xsi:nil Urls element is consumed by ReadNull, and o.Urls is left
                            // as it was.
                            if ((ReadNull() == false)) {
                                System.String[] urlsList = null;
                                int urlsArrayIndex = 0;
                                // A self-closing Urls element skips the item loop, and ShrinkArray
                                // then turns the null buffer into a zero-length array because
                                // isNullable is false.
                                if ((Reader.IsEmptyElement == true)) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    // The inner list uses its own counters so that its progress
                                    // check is independent of the outer loop's.
                                    int whileIterations16 = 0;
                                    int readerCount16 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            // Only elements named string in the expected namespace
                                            // count as list items; other children are passed to
                                            // UnknownNode.
                                            if ((object)Reader.LocalName == (object)id28_string && (object)Reader.NamespaceURI == (object)id2_Item) {
                                                // The buffer is grown before the nil test, so a nil
                                                // item still takes a slot.
                                                urlsList = (System.String[])EnsureArrayIndex(urlsList, urlsArrayIndex, typeof(System.String));
                                                // A nil item is kept as a null entry. Example: three
                                                // items with the middle one nil give a three-element
                                                // array whose middle entry is null.
                                                if (ReadNull()) {
                                                    urlsList[urlsArrayIndex++] = null;
                                                }
                                                else {
                                                    urlsList[urlsArrayIndex++] = Reader.ReadElementString();
                                                }
                                            }
                                            else {
                                                UnknownNode(null, @":string");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":string");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations16, ref readerCount16);
                                    }
                                    // Consumes the closing Urls tag before the outer loop moves
                                    // on.
                                    ReadEndElement();
                                }
                                // Trims the buffer to the number of items read; the result
                                // replaces any array set by an earlier Urls element.
                                o.Urls = (System.String[])ShrinkArray(urlsList, urlsArrayIndex, typeof(System.String), false);
                            }
                        }
                        else if (!paramsRead[4] && ((object)Reader.LocalName == (object)id29_AuthenticationMethod && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            // Authentication text goes through Read17_AuthenticationMethod, which
                            // throws on unlisted names.
                            o.AuthenticationMethod = Read17_AuthenticationMethod(Reader.ReadElementString());
                            paramsRead[4] = true;
                        }
                        else if (!paramsRead[5] && ((object)Reader.LocalName == (object)id30_IsDefault && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            o.IsDefault = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                            paramsRead[5] = true;
                        }
                        else if (!paramsRead[6] && ((object)Reader.LocalName == (object)id31_IsIrmEnabled && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            o.IsIrmEnabled = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                            paramsRead[6] = true;
                        }
                        else if (!paramsRead[7] && ((object)Reader.LocalName == (object)id13_RegionalOrchestrationLayerId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                            // Same element name and parsing as Quota's
                            // RegionalOrchestrationLayerId, an int.
                            o.RegionalOrchestrationLayerId = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                            paramsRead[7] = true;
                        }
                        else {
                            // Unexpected or repeated children other than Urls end up here; a
                            // repeated Urls is never reported, because its branch has no flag.
                            UnknownNode((object)o, ":Id, :Name, :TransferHttpProtocolVersion, :Urls, :AuthenticationMethod, :IsDefault, :IsIrmEnabled, :RegionalOrchestrationLayerId");
                        }
                    }
                    else {
                        UnknownNode((object)o, ":Id, :Name, :TransferHttpProtocolVersion, :Urls, :AuthenticationMethod, :IsDefault, :IsIrmEnabled, :RegionalOrchestrationLayerId");
                    }
                    Reader.MoveToContent();
                    CheckReaderCount(ref whileIterations, ref readerCount);
                }
                ReadEndElement();
                // The return is inside the else branch because the empty-element case returned
                // earlier.
                return o;
            }
        }
        
        /// <summary>
        /// Exact-match mapping of AuthenticationMethod text to its five members; anything else
        /// throws.
        /// </summary>
        private Dordalor.Client.AuthenticationMethod Read17_AuthenticationMethod(string s) {
            switch (s) {
                case @"None": return Dordalor.Client.AuthenticationMethod.None;
                case @"SSO": return Dordalor.Client.AuthenticationMethod.SSO;
                case @"RequiresConfirmationCode": return Dordalor.Client.AuthenticationMethod.RequiresConfirmationCode;
                case @"HasConfirmationCode": return Dordalor.Client.AuthenticationMethod.HasConfirmationCode;
                case @"Password": return Dordalor.Client.AuthenticationMethod.Password;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.AuthenticationMethod));
            }
        }
        
        /// <summary>
        /// Maps the v1_x version spellings to TransferHttpProtocolVersion members; an unlisted
        /// spelling such as v1_3 throws.
        /// </summary>
        private Dordalor.Client.TransferHttpProtocolVersion Read16_TransferHttpProtocolVersion(string s) {
            switch (s) {
                case @"v1_0": return Dordalor.Client.TransferHttpProtocolVersion.v1_0;
                case @"v1_1": return Dordalor.Client.TransferHttpProtocolVersion.v1_1;
                case @"v1_2": return Dordalor.Client.TransferHttpProtocolVersion.v1_2;
                case @"v1_5": return Dordalor.Client.TransferHttpProtocolVersion.v1_5;
                case @"v1_6": return Dordalor.Client.TransferHttpProtocolVersion.v1_6;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.TransferHttpProtocolVersion));
            }
        }
        
        /// <summary>
        /// Builds one SyncPoint from the current element; it is the largest reader here, with 36
        /// tracked children. Scalars use XmlConvert, enum children go through the Read2 to Read14
        /// helpers, three nullable numbers use Read1_NullableOfInt64, and StoragePasswordComplexity
        /// is a nested object read by Read11_StoragePasswordComplexity. Flags, attribute handling
        /// and the loop follow the same rules as Read22_Quota.
        /// </summary>
        private Dordalor.Client.Rest.SyncPoint Read15_SyncPoint(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = ((System.Xml.XmlQualifiedName)(checkType ? this.GetXsiType() : null));
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (((checkType == true) 
                        && (((xsiType == null) 
                            || ((object)(xsiType.Name) == (object)(id3_SyncPoint) && (object)(xsiType.Namespace) == (object)(id2_Item))) == false))) {
                        throw base.CreateUnknownTypeException(xsiType);
            }
            if ((isNull == true)) return null;
            Dordalor.Client.Rest.SyncPoint o = new Dordalor.Client.Rest.SyncPoint();
            // Thirty-six slots, one per branch below, from Id at 0 to RegionalOrchestrationLayerId
            // at 35. Adding a member means adding a slot and a branch that use the same index.
            System.Boolean[] paramsRead = new System.Boolean[36];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id20_Id && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // SyncPoint's Id is a long, unlike the int and Guid Ids of the other
                        // types.
                        o.Id = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id32_ParentId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // ParentId may carry xsi:nil, which reads as null; otherwise its text is
                        // parsed as a long.
                        o.ParentId = Read1_NullableOfInt64(true);
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id33_Type && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Type text must be one of the six SyncPointType spellings.
                        o.Type = Read2_SyncPointType(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (!paramsRead[3] && ((object)Reader.LocalName == (object)id34_Permission && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Permission and EffectivePermission share the same parser and accepted
                        // spellings but have separate flags, so each may appear once.
                        o.Permission = (Dordalor.Client.Rest.SharingPermission)Read3_SharingPermission(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else if (!paramsRead[4] && ((object)Reader.LocalName == (object)id35_EffectivePermission && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.EffectivePermission = (Dordalor.Client.Rest.SharingPermission)Read3_SharingPermission(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if (!paramsRead[5] && ((object)Reader.LocalName == (object)id21_Name && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.Name = Reader.ReadElementString();
                        paramsRead[5] = true;
                    }
                    else if (!paramsRead[6] && ((object)Reader.LocalName == (object)id12_StorageEndpointId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.StorageEndpointId = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                        paramsRead[6] = true;
                    }
                    else if (!paramsRead[7] && ((object)Reader.LocalName == (object)id36_EventServerId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.EventServerId = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                        paramsRead[7] = true;
                    }
                    else if (!paramsRead[8] && ((object)Reader.LocalName == (object)id37_Path && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.Path = Reader.ReadElementString();
                        paramsRead[8] = true;
                    }
                    else if (!paramsRead[9] && ((object)Reader.LocalName == (object)id38_Mapped && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.Mapped = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[9] = true;
                    }
                    else if (!paramsRead[10] && ((object)Reader.LocalName == (object)id39_DownloadEnabled && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.DownloadEnabled = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[10] = true;
                    }
                    else if (!paramsRead[11] && ((object)Reader.LocalName == (object)id40_NewestEventId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // NewestEventId is nullable in the same way as ParentId.
                        o.NewestEventId = Read1_NullableOfInt64(true);
                        paramsRead[11] = true;
                    }
                    else if (!paramsRead[12] && ((object)Reader.LocalName == (object)id41_RootFolderId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.RootFolderId = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[12] = true;
                    }
                    else if (!paramsRead[13] && ((object)Reader.LocalName == (object)id42_Shared && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.Shared = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[13] = true;
                    }
                    else if (!paramsRead[14] && ((object)Reader.LocalName == (object)id43_RequiresStorageAuthentication && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.RequiresStorageAuthentication = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[14] = true;
                    }
                    else if (!paramsRead[15] && ((object)Reader.LocalName == (object)id44_IsAuthenticated && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.IsAuthenticated = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[15] = true;
                    }
                    else if (!paramsRead[16] && ((object)Reader.LocalName == (object)id45_RemoteWipeSyncpointPolicy && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Policy text must be Unknown, Disabled or Enabled, or the read throws.
                        o.RemoteWipeSyncpointPolicy = Read4_RemoteWipeSyncpointPolicy(Reader.ReadElementString());
                        paramsRead[16] = true;
                    }
                    else if (!paramsRead[17] && ((object)Reader.LocalName == (object)id46_ResharingPolicy && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ResharingPolicy = (Dordalor.Client.Rest.SharedFolderResharingPolicy)Read5_SharedFolderResharingPolicy(Reader.ReadElementString());
                        paramsRead[17] = true;
                    }
                    else if (!paramsRead[18] && ((object)Reader.LocalName == (object)id47_ShareLinkPolicy && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ShareLinkPolicy = (Dordalor.Client.Rest.ShareLinkPolicy)Read6_ShareLinkPolicy(Reader.ReadElementString());
                        paramsRead[18] = true;
                    }
                    else if (!paramsRead[19] && ((object)Reader.LocalName == (object)id48_Item && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // The element for this property is named StoragePasswordComplexityPolicy,
                        // and that name is matched through id48_Item.
                        o.StoragePasswordComplexityPolicy = (Dordalor.Client.Rest.StoragePasswordComplexityPolicy)Read7_Item(Reader.ReadElementString());
                        paramsRead[19] = true;
                    }
                    else if (!paramsRead[20] && ((object)Reader.LocalName == (object)id49_StoragePasswordComplexity && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // isNullable is false, so xsi:nil is not checked and this child never
                        // reads as null. checkType is true, so a mismatched xsi:type throws.
                        o.StoragePasswordComplexity = Read11_StoragePasswordComplexity(false, true);
                        paramsRead[20] = true;
                    }
                    else if (!paramsRead[21] && ((object)Reader.LocalName == (object)id50_OwnerEmailAddress && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // The owner name and address fields are stored as raw text without
                        // validation.
                        o.OwnerEmailAddress = Reader.ReadElementString();
                        paramsRead[21] = true;
                    }
                    else if (!paramsRead[22] && ((object)Reader.LocalName == (object)id51_OwnerFirstName && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.OwnerFirstName = Reader.ReadElementString();
                        paramsRead[22] = true;
                    }
                    else if (!paramsRead[23] && ((object)Reader.LocalName == (object)id52_OwnerLastName && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.OwnerLastName = Reader.ReadElementString();
                        paramsRead[23] = true;
                    }
                    else if (!paramsRead[24] && ((object)Reader.LocalName == (object)id53_OwnerId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.OwnerId = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                        paramsRead[24] = true;
                    }
                    else if (!paramsRead[25] && ((object)Reader.LocalName == (object)id54_OwnerCompanyId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.OwnerCompanyId = (System.Guid)(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                        paramsRead[25] = true;
                    }
                    else if (!paramsRead[26] && ((object)Reader.LocalName == (object)id55_OwnerCompanyName && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.OwnerCompanyName = Reader.ReadElementString();
                        paramsRead[26] = true;
                    }
                    else if (!paramsRead[27] && ((object)Reader.LocalName == (object)id56_StoragePasswordPolicy && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.StoragePasswordPolicy = (Dordalor.Client.Rest.StoragePasswordPolicy)Read12_StoragePasswordPolicy(Reader.ReadElementString());
                        paramsRead[27] = true;
                    }
                    else if (!paramsRead[28] && ((object)Reader.LocalName == (object)id57_ShareLinkExpirationPolicy && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ShareLinkExpirationPolicy = (Dordalor.Client.Rest.ShareLinkExpirationPolicy)Read13_ShareLinkExpirationPolicy(Reader.ReadElementString());
                        paramsRead[28] = true;
                    }
                    else if (!paramsRead[29] && ((object)Reader.LocalName == (object)id58_ShareLinkExpireInDays && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Parsed as an int; values outside the int range throw.
                        o.ShareLinkExpireInDays = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[29] = true;
                    }
                    else if (!paramsRead[30] && ((object)Reader.LocalName == (object)id59_SFSCreationPolicy && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.SFSCreationPolicy = (Dordalor.Client.Rest.SFSCreationPolicy)Read14_SFSCreationPolicy(Reader.ReadElementString());
                        paramsRead[30] = true;
                    }
                    else if (!paramsRead[31] && ((object)Reader.LocalName == (object)id31_IsIrmEnabled && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // IsIrmEnabled uses the same element name that StorageEndpoint reads; here
                        // it sits in slot 31.
                        o.IsIrmEnabled = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[31] = true;
                    }
                    else if (!paramsRead[32] && ((object)Reader.LocalName == (object)id60_SyncpointSize && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // SyncpointSize is a nullable long, so a nil element gives null rather
                        // than zero.
                        o.SyncpointSize = Read1_NullableOfInt64(true);
                        paramsRead[32] = true;
                    }
                    else if (!paramsRead[33] && ((object)Reader.LocalName == (object)id61_VirtualPath && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.VirtualPath = Reader.ReadElementString();
                        paramsRead[33] = true;
                    }
                    else if (!paramsRead[34] && ((object)Reader.LocalName == (object)id62_ImplicitlyMapped && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ImplicitlyMapped = (bool)System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[34] = true;
                    }
                    else if (!paramsRead[35] && ((object)Reader.LocalName == (object)id13_RegionalOrchestrationLayerId && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // The same RegionalOrchestrationLayerId name also appears in Quota and
                        // StorageEndpoint; here it occupies the last slot.
                        o.RegionalOrchestrationLayerId = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[35] = true;
                    }
                    else {
                        // Passes the full list of expected child names along with the unexpected
                        // node.
                        UnknownNode((object)o, ":Id, :ParentId, :Type, :Permission, :EffectivePermission, :Name, :StorageEndpointId, :EventServerId, :Path, :Mapped, :DownloadEnabled, :NewestEventId, :RootFolderId, :Shared, :RequiresStorageAuthentication, :IsAuthenticated, :RemoteWipeSyncpointPolicy, :ResharingPolicy, :ShareLinkPolicy, :StoragePasswordComplexityPolicy, :StoragePasswordComplexity, :OwnerEmailAddress, :OwnerFirstName, :OwnerLastName, :OwnerId, :OwnerCompanyId, :OwnerCompanyName, :StoragePasswordPolicy, :ShareLinkExpirationPolicy, :ShareLinkExpireInDays, :SFSCreationPolicy, :IsIrmEnabled, :SyncpointSize, :VirtualPath, :ImplicitlyMapped, :RegionalOrchestrationLayerId");
                    }
                }
                else {
                    UnknownNode((object)o, ":Id, :ParentId, :Type, :Permission, :EffectivePermission, :Name, :StorageEndpointId, :EventServerId, :Path, :Mapped, :DownloadEnabled, :NewestEventId, :RootFolderId, :Shared, :RequiresStorageAuthentication, :IsAuthenticated, :RemoteWipeSyncpointPolicy, :ResharingPolicy, :ShareLinkPolicy, :StoragePasswordComplexityPolicy, :StoragePasswordComplexity, :OwnerEmailAddress, :OwnerFirstName, :OwnerLastName, :OwnerId, :OwnerCompanyId, :OwnerCompanyName, :StoragePasswordPolicy, :ShareLinkExpirationPolicy, :ShareLinkExpireInDays, :SFSCreationPolicy, :IsIrmEnabled, :SyncpointSize, :VirtualPath, :ImplicitlyMapped, :RegionalOrchestrationLayerId");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            ReadEndElement();
            // The returned object may have only some properties set, since every child is
            // optional.
            return o;
        }
        
        /// <summary>
        /// Reads a nullable long from the current element: xsi:nil gives null, and otherwise the
        /// element text is parsed and must be a valid integer within the long range.
        /// </summary>
        private System.Nullable<long> Read1_NullableOfInt64(bool checkType) {
            System.Nullable<long> o;
            o = default(System.Nullable<long>);
            // ReadNull consumes the nil element itself, so nothing else has to be read before
            // returning.
            if (ReadNull()) return null;
            // ReadElementString moves past the end tag, leaving the caller's loop on the next
            // sibling.
            o = (long)System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
            return o;
        }
        
        /// <summary>
        /// Exact-match mapping for SFSCreationPolicy: Unknown, NotAllowed or Allowed; anything else
        /// throws.
        /// </summary>
        private Dordalor.Client.Rest.SFSCreationPolicy Read14_SFSCreationPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.SFSCreationPolicy.Unknown;
                case @"NotAllowed": return Dordalor.Client.Rest.SFSCreationPolicy.NotAllowed;
                case @"Allowed": return Dordalor.Client.Rest.SFSCreationPolicy.Allowed;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.SFSCreationPolicy));
            }
        }
        
        /// <summary>
        /// Exact-match mapping for ShareLinkExpirationPolicy: Unknown, Enabled or Disabled.
        /// </summary>
        private Dordalor.Client.Rest.ShareLinkExpirationPolicy Read13_ShareLinkExpirationPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Unknown;
                case @"Enabled": return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Enabled;
                case @"Disabled": return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Disabled;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.ShareLinkExpirationPolicy));
            }
        }
        
        /// <summary>
        /// Exact-match mapping for StoragePasswordPolicy, accepting the same three spellings.
        /// </summary>
        private Dordalor.Client.Rest.StoragePasswordPolicy Read12_StoragePasswordPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.StoragePasswordPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.StoragePasswordPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.StoragePasswordPolicy.Enabled;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.StoragePasswordPolicy));
            }
        }
        
        /// <summary>
        /// Builds the nested StoragePasswordComplexity object with three tracked children: Options
        /// as flag text, MinimumLength as an int and MaximumLength as a nullable int. With
        /// isNullable false, as Read15_SyncPoint passes it, the nil check is skipped and an object
        /// is always returned.
        /// </summary>
        private Dordalor.Client.Rest.StoragePasswordComplexity Read11_StoragePasswordComplexity(bool isNullable, bool checkType) {
            // The type check still runs when checkType is true, so an xsi:type other than
            // StoragePasswordComplexity throws.
            System.Xml.XmlQualifiedName xsiType = ((System.Xml.XmlQualifiedName)(checkType ? this.GetXsiType() : null));
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (((checkType == true) 
                        && (((xsiType == null) 
                            || ((object)(xsiType.Name) == (object)(id49_StoragePasswordComplexity) && (object)(xsiType.Namespace) == (object)(id2_Item))) == false))) {
                        throw base.CreateUnknownTypeException(xsiType);
            }
            if ((isNull == true)) return null;
            Dordalor.Client.Rest.StoragePasswordComplexity o = new Dordalor.Client.Rest.StoragePasswordComplexity();
            System.Boolean[] paramsRead = new System.Boolean[3];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id63_Options && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Options may name several flags at once; Read8_PasswordComplexityOptions
                        // combines them into a single value.
                        o.Options = (Dordalor.Client.Rest.PasswordComplexityOptions)Read8_PasswordComplexityOptions(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id64_MinimumLength && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // MinimumLength is a plain int, so it cannot be nil.
                        o.MinimumLength = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id65_MaximumLength && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // A nil MaximumLength reads as null, while an absent one keeps the
                        // constructor's value.
                        o.MaximumLength = Read9_NullableOfInt32(true);
                        paramsRead[2] = true;
                    }
                    else {
                        UnknownNode((object)o, ":Options, :MinimumLength, :MaximumLength");
                    }
                }
                else {
                    UnknownNode((object)o, ":Options, :MinimumLength, :MaximumLength");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            // Consumes the closing tag so Read15_SyncPoint continues with its next child.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Nullable int counterpart of Read1_NullableOfInt64: nil gives null, and otherwise the
        /// text must parse as an int.
        /// </summary>
        private System.Nullable<int> Read9_NullableOfInt32(bool checkType) {
            System.Nullable<int> o;
            o = default(System.Nullable<int>);
            if (ReadNull()) return null;
            o = (int)System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
            return o;
        }
        
        /// <summary>
        /// Name-to-value table for PasswordComplexityOptions, used by ToEnum. It is built on first
        /// access and stored in _PasswordComplexityOptionsValues, so later reads reuse the same
        /// instance. Values are stored as long so that ToEnum can combine them numerically.
        /// </summary>
        internal System.Collections.Hashtable PasswordComplexityOptionsValues {
            get {
                // The table is built only while the cache field is null, so each reader instance
                // fills it at most once.
                if ((this._PasswordComplexityOptionsValues == null)) {
                    System.Collections.Hashtable h = new System.Collections.Hashtable();
                    // Hashtable.Add throws on a duplicate key, so each name can be listed only
                    // once here.
                    h.Add(@"Unknown", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.Unknown))));
                    h.Add(@"Number", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.Number))));
                    h.Add(@"Lower", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.Lower))));
                    h.Add(@"Upper", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.Upper))));
                    h.Add(@"SpecialCharacter", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.SpecialCharacter))));
                    h.Add(@"NumberOrSpecialCharacter", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.NumberOrSpecialCharacter))));
                    h.Add(@"NotDictionaryWord", ((long)((Dordalor.Client.Rest.PasswordComplexityOptions.NotDictionaryWord))));
                    // Stored only after all seven names are added, so the cache never holds a
                    // partly filled table.
                    this._PasswordComplexityOptionsValues = h;
                }
                return this._PasswordComplexityOptionsValues;
            }
        }
        
        /// <summary>
        /// Parses flag-style text such as "Number Upper". ToEnum looks up each space-separated name
        /// in PasswordComplexityOptionsValues, combines their values and throws on any unknown
        /// name; Enum.ToObject then turns the combined long back into the enum, here Number
        /// combined with Upper.
        /// </summary>
        private Dordalor.Client.Rest.PasswordComplexityOptions Read8_PasswordComplexityOptions(string s) {
            return ((Dordalor.Client.Rest.PasswordComplexityOptions)(System.Enum.ToObject(typeof(Dordalor.Client.Rest.PasswordComplexityOptions), ((long)(ToEnum(s, this.PasswordComplexityOptionsValues, @"global::Dordalor.Client.Rest.PasswordComplexityOptions"))))));
        }
        
        /// <summary>
        /// Exact-match mapping for the StoragePasswordComplexityPolicy element: Unknown, Disabled
        /// or Enabled.
        /// </summary>
        private Dordalor.Client.Rest.StoragePasswordComplexityPolicy Read7_Item(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.StoragePasswordComplexityPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.StoragePasswordComplexityPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.StoragePasswordComplexityPolicy.Enabled;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.StoragePasswordComplexityPolicy));
            }
        }
        
        /// <summary>
        /// Exact-match mapping for ShareLinkPolicy's five spellings; anything else throws.
        /// </summary>
        private Dordalor.Client.Rest.ShareLinkPolicy Read6_ShareLinkPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareLinkPolicy.Unknown;
                case @"DisallowAll": return Dordalor.Client.Rest.ShareLinkPolicy.DisallowAll;
                case @"InternalOnly": return Dordalor.Client.Rest.ShareLinkPolicy.InternalOnly;
                case @"AllowAll": return Dordalor.Client.Rest.ShareLinkPolicy.AllowAll;
                case @"IntendedOnly": return Dordalor.Client.Rest.ShareLinkPolicy.IntendedOnly;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.ShareLinkPolicy));
            }
        }
        
        /// <summary>
        /// Exact-match mapping for SharedFolderResharingPolicy's four spellings.
        /// </summary>
        private Dordalor.Client.Rest.SharedFolderResharingPolicy Read5_SharedFolderResharingPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.SharedFolderResharingPolicy.Unknown;
                case @"DisallowAll": return Dordalor.Client.Rest.SharedFolderResharingPolicy.DisallowAll;
                case @"ExternalEditorOnly": return Dordalor.Client.Rest.SharedFolderResharingPolicy.ExternalEditorOnly;
                case @"AllowAll": return Dordalor.Client.Rest.SharedFolderResharingPolicy.AllowAll;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.SharedFolderResharingPolicy));
            }
        }
        
        /// <summary>
        /// Exact-match mapping for RemoteWipeSyncpointPolicy: Unknown, Disabled or Enabled.
        /// </summary>
        private Dordalor.Client.Rest.RemoteWipeSyncpointPolicy Read4_RemoteWipeSyncpointPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Enabled;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.RemoteWipeSyncpointPolicy));
            }
        }
        
        /// <summary>
        /// Shared by Permission and EffectivePermission; accepts None, ReadWrite, Contributor and
        /// ReadOnly, matched case-sensitively.
        /// </summary>
        private Dordalor.Client.Rest.SharingPermission Read3_SharingPermission(string s) {
            switch (s) {
                case @"None": return Dordalor.Client.Rest.SharingPermission.None;
                case @"ReadWrite": return Dordalor.Client.Rest.SharingPermission.ReadWrite;
                case @"Contributor": return Dordalor.Client.Rest.SharingPermission.Contributor;
                case @"ReadOnly": return Dordalor.Client.Rest.SharingPermission.ReadOnly;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.SharingPermission));
            }
        }
        
        /// <summary>
        /// Maps the six SyncPointType spellings; this enum has no Unknown member, so every accepted
        /// text is one of the named folder kinds or Custom.
        /// </summary>
        private Dordalor.Client.Rest.SyncPointType Read2_SyncPointType(string s) {
            switch (s) {
                case @"MyDocuments": return Dordalor.Client.Rest.SyncPointType.MyDocuments;
                case @"MyMusic": return Dordalor.Client.Rest.SyncPointType.MyMusic;
                case @"MyPictures": return Dordalor.Client.Rest.SyncPointType.MyPictures;
                case @"Desktop": return Dordalor.Client.Rest.SyncPointType.Desktop;
                case @"Favorites": return Dordalor.Client.Rest.SyncPointType.Favorites;
                case @"Custom": return Dordalor.Client.Rest.SyncPointType.Custom;
                default: throw base.CreateUnknownConstantException(s, typeof(Dordalor.Client.Rest.SyncPointType));
            }
        }
        
        /// <summary>
        /// Registers no callbacks; every type is read through the explicit Read methods above.
        /// </summary>
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Adds each name to Reader.NameTable and keeps the returned instance, which is the same
        /// string object the reader later hands back for a matching name. That is what makes the
        /// reference comparisons in the Read methods valid. The order of the calls does not matter,
        /// but all of them must run before reading starts.
        /// </summary>
        protected override void InitIDs() {
            id37_Path = Reader.NameTable.Add(@"Path");
            id38_Mapped = Reader.NameTable.Add(@"Mapped");
            id15_DeletedBytes = Reader.NameTable.Add(@"DeletedBytes");
            id12_StorageEndpointId = Reader.NameTable.Add(@"StorageEndpointId");
            id64_MinimumLength = Reader.NameTable.Add(@"MinimumLength");
            id7_RegionalOrchestrationLayer = Reader.NameTable.Add(@"RegionalOrchestrationLayer");
            id65_MaximumLength = Reader.NameTable.Add(@"MaximumLength");
            id23_MyWebsiteBaseUrl = Reader.NameTable.Add(@"MyWebsiteBaseUrl");
            id9_Quota = Reader.NameTable.Add(@"Quota");
            id18_QuotaAllocationType = Reader.NameTable.Add(@"QuotaAllocationType");
            id14_PreviousVersionBytes = Reader.NameTable.Add(@"PreviousVersionBytes");
            id16_UserId = Reader.NameTable.Add(@"UserId");
            id43_RequiresStorageAuthentication = Reader.NameTable.Add(@"RequiresStorageAuthentication");
            id50_OwnerEmailAddress = Reader.NameTable.Add(@"OwnerEmailAddress");
            id10_ActiveBytes = Reader.NameTable.Add(@"ActiveBytes");
            id2_Item = Reader.NameTable.Add(@"");
            id20_Id = Reader.NameTable.Add(@"Id");
            id57_ShareLinkExpirationPolicy = Reader.NameTable.Add(@"ShareLinkExpirationPolicy");
            id8_ArrayOfQuota = Reader.NameTable.Add(@"ArrayOfQuota");
            id32_ParentId = Reader.NameTable.Add(@"ParentId");
            id26_TransferHttpProtocolVersion = Reader.NameTable.Add(@"TransferHttpProtocolVersion");
            id59_SFSCreationPolicy = Reader.NameTable.Add(@"SFSCreationPolicy");
            id19_StorageCapacityInBytes = Reader.NameTable.Add(@"StorageCapacityInBytes");
            id24_IsHome = Reader.NameTable.Add(@"IsHome");
            id5_StorageEndpoint = Reader.NameTable.Add(@"StorageEndpoint");
            id13_RegionalOrchestrationLayerId = Reader.NameTable.Add(@"RegionalOrchestrationLayerId");
            id31_IsIrmEnabled = Reader.NameTable.Add(@"IsIrmEnabled");
            id25_HasData = Reader.NameTable.Add(@"HasData");
            id17_QuotaOwnership = Reader.NameTable.Add(@"QuotaOwnership");
            id47_ShareLinkPolicy = Reader.NameTable.Add(@"ShareLinkPolicy");
            id35_EffectivePermission = Reader.NameTable.Add(@"EffectivePermission");
            // The StoragePasswordComplexityPolicy element name is kept under id48_Item.
            id48_Item = Reader.NameTable.Add(@"StoragePasswordComplexityPolicy");
            id40_NewestEventId = Reader.NameTable.Add(@"NewestEventId");
            id36_EventServerId = Reader.NameTable.Add(@"EventServerId");
            id27_Urls = Reader.NameTable.Add(@"Urls");
            id53_OwnerId = Reader.NameTable.Add(@"OwnerId");
            id21_Name = Reader.NameTable.Add(@"Name");
            id49_StoragePasswordComplexity = Reader.NameTable.Add(@"StoragePasswordComplexity");
            id30_IsDefault = Reader.NameTable.Add(@"IsDefault");
            // The root name checked by Read25_Item is kept under id6_Item.
            id6_Item = Reader.NameTable.Add(@"ArrayOfRegionalOrchestrationLayer");
            id42_Shared = Reader.NameTable.Add(@"Shared");
            id55_OwnerCompanyName = Reader.NameTable.Add(@"OwnerCompanyName");
            id33_Type = Reader.NameTable.Add(@"Type");
            id46_ResharingPolicy = Reader.NameTable.Add(@"ResharingPolicy");
            id22_ServiceBaseUrl = Reader.NameTable.Add(@"ServiceBaseUrl");
            id63_Options = Reader.NameTable.Add(@"Options");
            id60_SyncpointSize = Reader.NameTable.Add(@"SyncpointSize");
            id62_ImplicitlyMapped = Reader.NameTable.Add(@"ImplicitlyMapped");
            id4_ArrayOfStorageEndpoint = Reader.NameTable.Add(@"ArrayOfStorageEndpoint");
            id29_AuthenticationMethod = Reader.NameTable.Add(@"AuthenticationMethod");
            id45_RemoteWipeSyncpointPolicy = Reader.NameTable.Add(@"RemoteWipeSyncpointPolicy");
            id34_Permission = Reader.NameTable.Add(@"Permission");
            id56_StoragePasswordPolicy = Reader.NameTable.Add(@"StoragePasswordPolicy");
            id61_VirtualPath = Reader.NameTable.Add(@"VirtualPath");
            id1_ArrayOfSyncPoint = Reader.NameTable.Add(@"ArrayOfSyncPoint");
            id58_ShareLinkExpireInDays = Reader.NameTable.Add(@"ShareLinkExpireInDays");
            id54_OwnerCompanyId = Reader.NameTable.Add(@"OwnerCompanyId");
            id41_RootFolderId = Reader.NameTable.Add(@"RootFolderId");
            id39_DownloadEnabled = Reader.NameTable.Add(@"DownloadEnabled");
            id11_AvailableBytes = Reader.NameTable.Add(@"AvailableBytes");
            id51_OwnerFirstName = Reader.NameTable.Add(@"OwnerFirstName");
            id44_IsAuthenticated = Reader.NameTable.Add(@"IsAuthenticated");
            id52_OwnerLastName = Reader.NameTable.Add(@"OwnerLastName");
            id3_SyncPoint = Reader.NameTable.Add(@"SyncPoint");
            // Item element name for entries inside a Urls list.
            id28_string = Reader.NameTable.Add(@"string");
        }
    }
}
