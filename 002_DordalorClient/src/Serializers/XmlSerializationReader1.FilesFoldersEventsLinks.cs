/*
 * Reads XML into Link, LinkUsage, File, Event and Folder objects, and turns status text into
 * FileStatus and FolderStatus values. Each object reader checks xsi:type and, when asked, xsi:nil,
 * hands stray attributes to UnknownNode, then loops over child elements in any order, filling
 * scalar properties once each and calling nested readers: Link uses File, User, Group and
 * LinkUsage, LinkUsage uses User, Event uses File and Folder, and Folder reads Files and calls
 * itself for nested Folders. Every method shares the base class's Reader; it is entered on its own
 * start element and leaves the reader just past the matching end tag, which each caller's loop
 * depends on. Element names are matched by reference against the id fields, so a name must be the
 * exact string instance the reader hands back.
 */
#pragma warning disable 1591

namespace Dordalor.Client.Serializers {
    using System;
    using System.Xml.Serialization;
    
    
    public partial class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Builds a Link from the element under the reader. isNullable lets an element marked
        /// xsi:nil="true" yield null, and checkType turns on the xsi:type check. Scalar children
        /// are each accepted once, while the Users, Groups and LinkUsage lists are read inline from
        /// wrapper elements. On return the reader is past &lt;/Link&gt;, so the caller's loop can
        /// go on with the next sibling.
        /// </summary>
        private Dordalor.Client.Rest.Link Read39_Link(bool isNullable, bool checkType) {
            // xsi:type is fetched first, while the reader still sits on the start element and
            // before the attribute loop moves it; with checkType false no type is looked at.
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            // Passes when there is no xsi:type, or when both its name and its namespace are the
            // same string instances as id24_Link and id2_Item; any other declared type ends the
            // read with the exception from CreateUnknownTypeException.
            if (((xsiType == null) 
                        || (((object)xsiType.Name == (object)this.id24_Link) 
                        && ((object)xsiType.Namespace == (object)this.id2_Item)))) {
            }
            else
                throw this.CreateUnknownTypeException(xsiType);
            }
            // A nil element returns null before any attribute or child is examined; ReadNull has
            // already moved the reader past it.
            if (isNull) return null;
            Dordalor.Client.Rest.Link o = new Dordalor.Client.Rest.Link();
            // One flag per scalar child. A set flag makes a repeated child fall through to
            // UnknownNode, so for <Token>a</Token><Token>b</Token> Token stays "a". Indices 12 to
            // 14 are never set, because the three list branches below carry no flag.
            bool[] paramsRead = new bool[19];
            // Every attribute except a namespace declaration is unknown to Link; each goes to
            // UnknownNode together with the object being built.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            // Returns from the last attribute to the element node, which IsEmptyElement and
            // ReadStartElement below both need.
            Reader.MoveToElement();
            // <Link/> has no end tag, so it is skipped and the object is returned with whatever
            // its constructor set. Going on to ReadStartElement and the loop would instead reach
            // the parent's end tag and consume it.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            // Steps inside the element, and MoveToContent then passes over whitespace and comments
            // so that NodeType shows the first real child.
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // whileIterations0 and readerCount0 feed CheckReaderCount at the bottom of the loop,
            // which checks that every pass consumed something; a pass that left the reader on the
            // same node would otherwise repeat forever.
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            // Stops at this element's end tag or at the end of input (None). Children may arrive
            // in any order, since every pass tests every branch.
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    // Names are compared as object references, not by content, so an element in
                    // another namespace or with different letter case falls through to
                    // UnknownNode.
                    if ((!paramsRead[0] && (((object)Reader.LocalName == (object)this.id9_Token) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // ReadElementString consumes the whole child, start tag to end tag, and
                        // returns its text; the next pass starts on whatever follows.
                        o.Token = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if ((!paramsRead[1] && (((object)Reader.LocalName == (object)this.id185_SyncPointId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // XmlConvert.ToInt64 throws on text that is not an integer or that lies
                        // outside the Int64 range, and that exception ends the whole read.
                        o.SyncPointId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if ((!paramsRead[2] && (((object)Reader.LocalName == (object)this.id186_VirtualPath) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.VirtualPath = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if ((!paramsRead[3] && (((object)Reader.LocalName == (object)this.id187_LandingPageUrl) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.LandingPageUrl = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if ((!paramsRead[4] && (((object)Reader.LocalName == (object)this.id188_DownloadUrl) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.DownloadUrl = Reader.ReadElementString();
                        paramsRead[4] = true;
                    }
                    else if ((!paramsRead[5] && (((object)Reader.LocalName == (object)this.id117_ShareLinkPolicy) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Enum-valued children pass their raw text to a converter method such as
                        // Read14_ShareLinkPolicy; how the text maps to a value is decided there,
                        // not here.
                        o.ShareLinkPolicy = this.Read14_ShareLinkPolicy(Reader.ReadElementString());
                        paramsRead[5] = true;
                    }
                    else if ((!paramsRead[6] && (((object)Reader.LocalName == (object)this.id189_PasswordProtectPolicy) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.PasswordProtectPolicy = this.Read35_Item(Reader.ReadElementString());
                        paramsRead[6] = true;
                    }
                    else if ((!paramsRead[7] && (((object)Reader.LocalName == (object)this.id55_Password) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.Password = Reader.ReadElementString();
                        paramsRead[7] = true;
                    }
                    else if ((!paramsRead[8] && (((object)Reader.LocalName == (object)this.id179_Message) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.Message = Reader.ReadElementString();
                        paramsRead[8] = true;
                    }
                    else if ((!paramsRead[9] && (((object)Reader.LocalName == (object)this.id18_File) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // File is read by Read24_File with isNullable false and type checking on;
                        // Read24_File leaves the reader past </File>, so this loop resumes
                        // correctly.
                        o.File = this.Read24_File(false, true);
                        paramsRead[9] = true;
                    }
                    else if ((!paramsRead[10] && (((object)Reader.LocalName == (object)this.id190_SharedDateUtc) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // SharedDateUtc is parsed into a date by the base class's ToDateTime,
                        // unlike the time fields of File, which stay as text.
                        o.SharedDateUtc = System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[10] = true;
                    }
                    else if ((!paramsRead[11] && (((object)Reader.LocalName == (object)this.id191_NumDownloads) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // ToInt32 allows a sign and surrounding whitespace; a count such as
                        // 3000000000 exceeds Int32 and throws.
                        o.NumDownloads = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[11] = true;
                    }
                    else if ((((object)Reader.LocalName == (object)this.id91_Users) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                        // A nil Users wrapper is consumed by ReadNull and leaves o.Users as
                        // constructed; otherwise its children are gathered into an array.
                        if ((!this.ReadNull())) {
                            Dordalor.Client.Rest.User[] users = null;
                            int userCount = 0;
                            // For an empty <Users/>, users stays null and userCount stays 0, and
                            // ShrinkArray with its last argument false then yields a zero-length
                            // array rather than null.
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations1 = 0;
                                int readerCount1 = ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Only User elements in the id2_Item namespace become
                                        // items; any other element, and any text inside the
                                        // wrapper, goes to UnknownNode with no owning object.
                                        if ((((object)Reader.LocalName == (object)this.id4_User) 
                                                    && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                                            // EnsureArrayIndex returns the same array while
                                            // userCount fits and a larger copy when it does not,
                                            // so users can be longer than userCount until
                                            // ShrinkArray trims it.
                                            users = ((Dordalor.Client.Rest.User[])(EnsureArrayIndex(((System.Array)(users)), userCount, typeof(Dordalor.Client.Rest.User))));
                                            // Items are read with isNullable true, so a nil User
                                            // stores a null entry and still counts: two users plus
                                            // one nil leave userCount at 3.
                                            users[userCount++] = this.Read6_User(true, true);
                                        }
                                        else {
                                            UnknownNode(null, ":User");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, ":User");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations1, ref readerCount1);
                                }
                                // Consumes </Users>; the outer loop then continues with Link's
                                // next child.
                                ReadEndElement();
                            }
                            // Copies the first userCount entries into an array of exactly that
                            // length, so callers never see the spare slots.
                            o.Users = ((Dordalor.Client.Rest.User[])(ShrinkArray(((System.Array)(users)), userCount, typeof(Dordalor.Client.Rest.User), false)));
                        }
                    }
                    else if ((((object)Reader.LocalName == (object)this.id192_Groups) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                        // Groups follows the same wrapper pattern as Users, with each item built
                        // by Read36_Group and nil items kept as null entries.
                        if ((!this.ReadNull())) {
                            Dordalor.Client.Rest.Group[] groups = null;
                            int groupCount = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations2 = 0;
                                int readerCount2 = ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        if ((((object)Reader.LocalName == (object)this.id30_Group) 
                                                    && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                                            groups = ((Dordalor.Client.Rest.Group[])(EnsureArrayIndex(((System.Array)(groups)), groupCount, typeof(Dordalor.Client.Rest.Group))));
                                            groups[groupCount++] = this.Read36_Group(true, true);
                                        }
                                        else {
                                            UnknownNode(null, ":Group");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, ":Group");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations2, ref readerCount2);
                                }
                                ReadEndElement();
                            }
                            // As with Users, an empty Groups wrapper gives a zero-length array,
                            // and a missing one leaves o.Groups as constructed.
                            o.Groups = ((Dordalor.Client.Rest.Group[])(ShrinkArray(((System.Array)(groups)), groupCount, typeof(Dordalor.Client.Rest.Group), false)));
                        }
                    }
                    else if ((((object)Reader.LocalName == (object)this.id193_LinkUsage) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                        // The wrapper and its items share the local name LinkUsage, so the
                        // expected shape is LinkUsage elements nested inside a LinkUsage element;
                        // a lone unwrapped LinkUsage child is read as the wrapper, and its own
                        // children are then handed to UnknownNode.
                        if ((!this.ReadNull())) {
                            Dordalor.Client.Rest.LinkUsage[] linkUsages = null;
                            int linkUsageCount = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations3 = 0;
                                int readerCount3 = ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        if ((((object)Reader.LocalName == (object)this.id193_LinkUsage) 
                                                    && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                                            linkUsages = ((Dordalor.Client.Rest.LinkUsage[])(EnsureArrayIndex(((System.Array)(linkUsages)), linkUsageCount, typeof(Dordalor.Client.Rest.LinkUsage))));
                                            // Each item is built by Read37_LinkUsage with nil
                                            // allowed, so linkUsages may hold null entries.
                                            linkUsages[linkUsageCount++] = this.Read37_LinkUsage(true, true);
                                        }
                                        else {
                                            UnknownNode(null, ":LinkUsage");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, ":LinkUsage");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations3, ref readerCount3);
                                }
                                ReadEndElement();
                            }
                            // The trimmed array goes into o.LinkUsage; linkUsageCount is the
                            // number of items kept, nil ones included.
                            o.LinkUsage = ((Dordalor.Client.Rest.LinkUsage[])(ShrinkArray(((System.Array)(linkUsages)), linkUsageCount, typeof(Dordalor.Client.Rest.LinkUsage), false)));
                        }
                    }
                    else if ((!paramsRead[15] && (((object)Reader.LocalName == (object)this.id194_LinkExpirationPolicy) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Flags 15 to 18 continue after the three unflagged list children.
                        o.LinkExpirationPolicy = this.Read15_ShareLinkExpirationPolicy(Reader.ReadElementString());
                        paramsRead[15] = true;
                    }
                    else if ((!paramsRead[16] && (((object)Reader.LocalName == (object)this.id195_LinkExpireInDays) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // LinkExpireInDays is a plain Int32 with no range check here, so zero and
                        // negative values are stored as given.
                        o.LinkExpireInDays = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[16] = true;
                    }
                    else if ((!paramsRead[17] && (((object)Reader.LocalName == (object)this.id196_IsIrmProtected) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // XmlConvert.ToBoolean accepts true, false, 1 and 0 once whitespace is
                        // trimmed; any other text, such as "True" or "yes", throws.
                        o.IsIrmProtected = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[17] = true;
                    }
                    else if ((!paramsRead[18] && (((object)Reader.LocalName == (object)this.id197_IrmRoleType) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // IrmRoleType text is handed to Read38_IrmRoleType in the same way as the
                        // other enum-valued children.
                        o.IrmRoleType = this.Read38_IrmRoleType(Reader.ReadElementString());
                        paramsRead[18] = true;
                    }
                    else {
                        // Reached by an element that matched no branch or whose flag was already
                        // set; UnknownNode gets the object and the list of expected names and
                        // moves past the node.
                        UnknownNode(((object)(o)), ":Token, :SyncPointId, :VirtualPath, :LandingPageUrl, :DownloadUrl" +
                                ", :ShareLinkPolicy, :PasswordProtectPolicy, :Password, :Message, :File, :SharedD" +
                                "ateUtc, :NumDownloads, :Users, :Groups, :LinkUsage, :LinkExpirationPolicy, :Link" +
                                "ExpireInDays, :IsIrmProtected, :IrmRoleType");
                    }
                }
                else {
                    // Text, CDATA and other non-element content directly inside Link also goes to
                    // UnknownNode, which consumes it so the loop can advance.
                    UnknownNode(((object)(o)), ":Token, :SyncPointId, :VirtualPath, :LandingPageUrl, :DownloadUrl, :" +
                            "ShareLinkPolicy, :PasswordProtectPolicy, :Password, :Message, :File, :SharedDateU" +
                            "tc, :NumDownloads, :Users, :Groups, :LinkUsage, :LinkExpirationPolicy, :LinkExpir" +
                            "eInDays, :IsIrmProtected, :IrmRoleType");
                }
                // Skips whitespace before the next test, then CheckReaderCount compares
                // ReaderCount with the value saved on the previous pass.
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes </Link> so the caller resumes on the following sibling.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Builds one LinkUsage from the element under the reader, following the same steps as
        /// Read39_Link: the type and nil checks, stray attributes reported, an empty element
        /// returned as constructed, then a loop over four scalar children with each taken once. It
        /// is called per item from the LinkUsage list of Read39_Link.
        /// </summary>
        private Dordalor.Client.Rest.LinkUsage Read37_LinkUsage(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((xsiType == null) 
                        || (((object)xsiType.Name == (object)this.id193_LinkUsage) 
                        && ((object)xsiType.Namespace == (object)this.id2_Item)))) {
            }
            else
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.LinkUsage o = new Dordalor.Client.Rest.LinkUsage();
            // One flag each for User, NumDownloads, LastDownloadDateUtc and LastDownloadIpAddress,
            // in the order of the branches below.
            bool[] paramsRead = new bool[4];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            // An empty <LinkUsage/> becomes an object whose four properties keep their constructor
            // values.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if ((!paramsRead[0] && (((object)Reader.LocalName == (object)this.id4_User) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // The nested User is read with isNullable false and type checking on, the
                        // same way Read39_Link reads its File child.
                        o.User = this.Read6_User(false, true);
                        paramsRead[0] = true;
                    }
                    else if ((!paramsRead[1] && (((object)Reader.LocalName == (object)this.id191_NumDownloads) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // A repeated NumDownloads element is blocked by its flag, so the first
                        // count read is the one kept.
                        o.NumDownloads = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if ((!paramsRead[2] && (((object)Reader.LocalName == (object)this.id198_LastDownloadDateUtc) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Parsed by ToDateTime like SharedDateUtc in Read39_Link, whereas
                        // LastDownloadIpAddress below is stored as raw text with no address
                        // parsing.
                        o.LastDownloadDateUtc = System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if ((!paramsRead[3] && (((object)Reader.LocalName == (object)this.id199_LastDownloadIpAddress) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.LastDownloadIpAddress = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else {
                        // Any other element, or a repeat of one already read, is reported here
                        // with the four expected names.
                        UnknownNode(((object)(o)), ":User, :NumDownloads, :LastDownloadDateUtc, :LastDownloadIpAddress");
                    }
                }
                else {
                    UnknownNode(((object)(o)), ":User, :NumDownloads, :LastDownloadDateUtc, :LastDownloadIpAddress");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // After </LinkUsage> the reader is back in the list loop of Read39_Link.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Builds a File. Read39_Link and Read27_Event call it with isNullable false for a single
        /// File child, and Read26_Folder calls it with true for items of a Files list, where a nil
        /// item becomes a null entry. Sixteen scalar children are matched, each at most once; none
        /// of them is a nested object, so this method never recurses.
        /// </summary>
        private Dordalor.Client.Rest.File Read24_File(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((xsiType == null) 
                        || (((object)xsiType.Name == (object)this.id18_File) 
                        && ((object)xsiType.Namespace == (object)this.id2_Item)))) {
            }
            else
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.File o = new Dordalor.Client.Rest.File();
            // Flags 0 to 15 map one to one onto the sixteen branches below, in the order given in
            // the UnknownNode message.
            bool[] paramsRead = new bool[16];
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
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    // The name matched here is id44_SyncpointId, a different field from the
                    // id185_SyncPointId that Link and Event match; since matching is by reference,
                    // the two spellings are not interchangeable.
                    if ((!paramsRead[0] && (((object)Reader.LocalName == (object)this.id44_SyncpointId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.SyncpointId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if ((!paramsRead[1] && (((object)Reader.LocalName == (object)this.id200_FileId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // FileId and the other identifiers below are Int64; a non-numeric value
                        // throws and aborts the read.
                        o.FileId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if ((!paramsRead[2] && (((object)Reader.LocalName == (object)this.id186_VirtualPath) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.VirtualPath = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if ((!paramsRead[3] && (((object)Reader.LocalName == (object)this.id201_Filename) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.Filename = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if ((!paramsRead[4] && (((object)Reader.LocalName == (object)this.id49_Length) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Length is an Int64, so sizes above Int32.MaxValue parse without
                        // overflow.
                        o.Length = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if ((!paramsRead[5] && (((object)Reader.LocalName == (object)this.id202_Hash) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.Hash = Reader.ReadElementString();
                        paramsRead[5] = true;
                    }
                    else if ((!paramsRead[6] && (((object)Reader.LocalName == (object)this.id203_CreationTimeUtc) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // CreationTimeUtc, LastWriteTimeUtc and DateAddedUtc are stored as the
                        // element's text with no date parsing, so the sender's format is kept
                        // exactly as it arrived.
                        o.CreationTimeUtc = Reader.ReadElementString();
                        paramsRead[6] = true;
                    }
                    else if ((!paramsRead[7] && (((object)Reader.LocalName == (object)this.id204_LastWriteTimeUtc) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.LastWriteTimeUtc = Reader.ReadElementString();
                        paramsRead[7] = true;
                    }
                    else if ((!paramsRead[8] && (((object)Reader.LocalName == (object)this.id205_SyncPriority) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // SyncPriority is a byte: text from 0 to 255 parses, while 256 or -1 makes
                        // XmlConvert.ToByte throw.
                        o.SyncPriority = System.Xml.XmlConvert.ToByte(Reader.ReadElementString());
                        paramsRead[8] = true;
                    }
                    else if ((!paramsRead[9] && (((object)Reader.LocalName == (object)this.id10_Status) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // The status text goes through Read23_FileStatus, where unmatched text
                        // maps to None instead of throwing.
                        o.Status = this.Read23_FileStatus(Reader.ReadElementString());
                        paramsRead[9] = true;
                    }
                    else if ((!paramsRead[10] && (((object)Reader.LocalName == (object)this.id206_LatestVersionId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.LatestVersionId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[10] = true;
                    }
                    else if ((!paramsRead[11] && (((object)Reader.LocalName == (object)this.id207_Stored) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Stored follows the same boolean rules as IsIrmProtected in Read39_Link.
                        o.Stored = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[11] = true;
                    }
                    else if ((!paramsRead[12] && (((object)Reader.LocalName == (object)this.id208_ThumbnailUrl) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.ThumbnailUrl = Reader.ReadElementString();
                        paramsRead[12] = true;
                    }
                    else if ((!paramsRead[13] && (((object)Reader.LocalName == (object)this.id209_FolderId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.FolderId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[13] = true;
                    }
                    else if ((!paramsRead[14] && (((object)Reader.LocalName == (object)this.id210_ClientVersionId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.ClientVersionId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[14] = true;
                    }
                    else if ((!paramsRead[15] && (((object)Reader.LocalName == (object)this.id51_DateAddedUtc) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.DateAddedUtc = Reader.ReadElementString();
                        paramsRead[15] = true;
                    }
                    else {
                        // Reports any element outside the sixteen names, or a repeat of one
                        // already read, and skips past it.
                        UnknownNode(((object)(o)), ":SyncpointId, :FileId, :VirtualPath, :Filename, :Length, :Hash, :Cre" +
                                "ationTimeUtc, :LastWriteTimeUtc, :SyncPriority, :Status, :LatestVersionId, :Stor" +
                                "ed, :ThumbnailUrl, :FolderId, :ClientVersionId, :DateAddedUtc");
                    }
                }
                else {
                    UnknownNode(((object)(o)), ":SyncpointId, :FileId, :VirtualPath, :Filename, :Length, :Hash, :Creati" +
                            "onTimeUtc, :LastWriteTimeUtc, :SyncPriority, :Status, :LatestVersionId, :Stored, " +
                            ":ThumbnailUrl, :FolderId, :ClientVersionId, :DateAddedUtc");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes </File>, leaving the reader for the caller's loop.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Maps status text to FileStatus by exact, case-sensitive match on six names. Any other
        /// text, such as "added" or "Deleted", returns FileStatus.None, so a bad value never stops
        /// parsing and cannot be told apart from a real None.
        /// </summary>
        private Dordalor.Client.Rest.FileStatus Read23_FileStatus(string s) {
            switch (s) {
                case "None":
                    return Dordalor.Client.Rest.FileStatus.None;
                case "Added":
                    return Dordalor.Client.Rest.FileStatus.Added;
                case "Updated":
                    return Dordalor.Client.Rest.FileStatus.Updated;
                case "Removed":
                    return Dordalor.Client.Rest.FileStatus.Removed;
                case "Ignored":
                    return Dordalor.Client.Rest.FileStatus.Ignored;
                case "ConfirmedRemoved":
                    return Dordalor.Client.Rest.FileStatus.ConfirmedRemoved;
                // The fallback returns the same value as the "None" case above.
                default:
                    return Dordalor.Client.Rest.FileStatus.None;            }
        }
        
        /// <summary>
        /// Builds an Event from six scalar children, two of which are nested objects read by
        /// Read24_File and Read26_Folder. An Event can therefore carry a file, a folder, both or
        /// neither; an absent one keeps its constructor value.
        /// </summary>
        private Dordalor.Client.Rest.Event Read27_Event(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((xsiType == null) 
                        || (((object)xsiType.Name == (object)this.id22_Event) 
                        && ((object)xsiType.Namespace == (object)this.id2_Item)))) {
            }
            else
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.Event o = new Dordalor.Client.Rest.Event();
            // Six flags for Id, Type, SyncPointId, File, Folder and EventDate; each child is taken
            // once.
            bool[] paramsRead = new bool[6];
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
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if ((!paramsRead[0] && (((object)Reader.LocalName == (object)this.id45_Id) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Id and EventDate are both parsed as Int64; EventDate is kept as a
                        // number, not converted to a DateTime.
                        o.Id = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if ((!paramsRead[1] && (((object)Reader.LocalName == (object)this.id211_Type) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Type is stored as free text rather than passed to an enum converter, so
                        // any value is kept.
                        o.Type = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if ((!paramsRead[2] && (((object)Reader.LocalName == (object)this.id185_SyncPointId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.SyncPointId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if ((!paramsRead[3] && (((object)Reader.LocalName == (object)this.id18_File) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.File = this.Read24_File(false, true);
                        paramsRead[3] = true;
                    }
                    else if ((!paramsRead[4] && (((object)Reader.LocalName == (object)this.id20_Folder) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // The Folder child brings its whole subtree with it, since Read26_Folder
                        // recurses into nested Folders lists; isNullable is false here as for
                        // File.
                        o.Folder = this.Read26_Folder(false, true);
                        paramsRead[4] = true;
                    }
                    else if ((!paramsRead[5] && (((object)Reader.LocalName == (object)this.id212_EventDate) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.EventDate = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[5] = true;
                    }
                    else {
                        UnknownNode(((object)(o)), ":Id, :Type, :SyncPointId, :File, :Folder, :EventDate");
                    }
                }
                else {
                    // Non-element content directly inside Event is reported and skipped like an
                    // unknown element.
                    UnknownNode(((object)(o)), ":Id, :Type, :SyncPointId, :File, :Folder, :EventDate");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes </Event> so the caller resumes after it.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Builds a Folder and recurses through its Files and Folders lists. Nested folders are
        /// read by calling this method again with isNullable true, so the depth of recursion
        /// follows the depth of the XML tree. Five scalar children are flagged; the two lists are
        /// not, and a repeated list replaces the earlier array.
        /// </summary>
        private Dordalor.Client.Rest.Folder Read26_Folder(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((xsiType == null) 
                        || (((object)xsiType.Name == (object)this.id20_Folder) 
                        && ((object)xsiType.Namespace == (object)this.id2_Item)))) {
            }
            else
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.Folder o = new Dordalor.Client.Rest.Folder();
            // Seven slots for seven children, though only indices 0 to 4 are ever set, because the
            // Files and Folders branches carry no flag.
            bool[] paramsRead = new bool[7];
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
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if ((!paramsRead[0] && (((object)Reader.LocalName == (object)this.id44_SyncpointId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.SyncpointId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if ((!paramsRead[1] && (((object)Reader.LocalName == (object)this.id209_FolderId) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.FolderId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if ((!paramsRead[2] && (((object)Reader.LocalName == (object)this.id186_VirtualPath) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        o.VirtualPath = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if ((!paramsRead[3] && (((object)Reader.LocalName == (object)this.id60_Name) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // A folder's text name is read from Name, whereas Read24_File reads a
                        // file's name from Filename.
                        o.Name = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if ((!paramsRead[4] && (((object)Reader.LocalName == (object)this.id10_Status) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item)))) {
                        // Folder status uses Read25_FolderStatus, which knows fewer names than the
                        // file status converter.
                        o.Status = this.Read25_FolderStatus(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if ((((object)Reader.LocalName == (object)this.id213_Files) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                        // A nil Files wrapper is consumed and leaves o.Files as constructed; an
                        // empty one gives a zero-length array.
                        if ((!this.ReadNull())) {
                            Dordalor.Client.Rest.File[] files = null;
                            int fileCount = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations1 = 0;
                                int readerCount1 = ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        if ((((object)Reader.LocalName == (object)this.id18_File) 
                                                    && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                                            files = ((Dordalor.Client.Rest.File[])(EnsureArrayIndex(((System.Array)(files)), fileCount, typeof(Dordalor.Client.Rest.File))));
                                            // Nil File items are allowed and stored as null
                                            // entries, and each counts toward fileCount.
                                            files[fileCount++] = this.Read24_File(true, true);
                                        }
                                        else {
                                            UnknownNode(null, ":File");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, ":File");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations1, ref readerCount1);
                                }
                                ReadEndElement();
                            }
                            // Trims the array to exactly fileCount entries before it is stored.
                            o.Files = ((Dordalor.Client.Rest.File[])(ShrinkArray(((System.Array)(files)), fileCount, typeof(Dordalor.Client.Rest.File), false)));
                        }
                    }
                    else if ((((object)Reader.LocalName == (object)this.id214_Folders) 
                                && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                        // Same wrapper handling as Files, but each item is a Folder read by this
                        // very method.
                        if ((!this.ReadNull())) {
                            Dordalor.Client.Rest.Folder[] folders = null;
                            int folderCount = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations2 = 0;
                                int readerCount2 = ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        if ((((object)Reader.LocalName == (object)this.id20_Folder) 
                                                    && ((object)Reader.NamespaceURI == (object)this.id2_Item))) {
                                            folders = ((Dordalor.Client.Rest.Folder[])(EnsureArrayIndex(((System.Array)(folders)), folderCount, typeof(Dordalor.Client.Rest.Folder))));
                                            // Each nested Folder is parsed recursively and may
                                            // hold its own Files and Folders; whileIterations and
                                            // readerCount are locals, so each level of the
                                            // recursion checks its own progress.
                                            folders[folderCount++] = this.Read26_Folder(true, true);
                                        }
                                        else {
                                            UnknownNode(null, ":Folder");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, ":Folder");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations2, ref readerCount2);
                                }
                                ReadEndElement();
                            }
                            // An empty <Folders/> yields a zero-length array, while a missing
                            // Folders element leaves the property as constructed.
                            o.Folders = ((Dordalor.Client.Rest.Folder[])(ShrinkArray(((System.Array)(folders)), folderCount, typeof(Dordalor.Client.Rest.Folder), false)));
                        }
                    }
                    else {
                        UnknownNode(((object)(o)), ":SyncpointId, :FolderId, :VirtualPath, :Name, :Status, :Files, :Fold" +
                                "ers");
                    }
                }
                else {
                    UnknownNode(((object)(o)), ":SyncpointId, :FolderId, :VirtualPath, :Name, :Status, :Files, :Folder" +
                            "s");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes </Folder>, returning the reader to the caller, which may be this method one
            // level up.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Maps folder status text to FolderStatus by exact, case-sensitive match on four names.
        /// "Updated" and "Ignored", which Read23_FileStatus accepts, are not among them and fall to
        /// None, as does any other unmatched text, so parsing never fails on this value.
        /// </summary>
        private Dordalor.Client.Rest.FolderStatus Read25_FolderStatus(string s) {
            switch (s) {
                case "None":
                    return Dordalor.Client.Rest.FolderStatus.None;
                case "Added":
                    return Dordalor.Client.Rest.FolderStatus.Added;
                case "Removed":
                    return Dordalor.Client.Rest.FolderStatus.Removed;
                case "ConfirmedRemoved":
                    return Dordalor.Client.Rest.FolderStatus.ConfirmedRemoved;
                default:
                    return Dordalor.Client.Rest.FolderStatus.None;            }
        }
    }
}

#pragma warning restore 1591
