/*
 * Turns XML documents whose root is Configuration or SynchronizedDirectory into object graphs, and
 * supplies matching serializers to XmlSerializer. XmlSerializerContract maps those two types to
 * ConfigurationSerializer and SynchronizedDirectorySerializer. These get an
 * XmlSerializationReader1 through XmlSerializer1 and send Deserialize to Read7_Configuration or
 * Read8_SynchronizedDirectory. Those entry points check the root element. Nested Read methods then
 * walk the child elements, filling lists and scalar fields and converting text into dates,
 * integers, enum values and base64 bytes. Every name test depends on InitIDs having first stored
 * the element names in the reader's name table.
 */
namespace Dordalor.Client.Windows.Upgrade.XmlContracts {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Holds the read state of one document. The id fields keep the name-table instances of the
    /// expected names, so each element test below is a reference comparison and not a text
    /// comparison.
    /// </summary>
    public class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Cache behind ScanStatusValues. It stays null until the first ScanStatus element is
        /// converted.
        /// </summary>
        private System.Collections.Hashtable _ScanStatusValues;
        
        /// <summary>
        /// Name-table instance of the empty string, used as the namespace URI that every element
        /// read here must have, meaning no namespace.
        /// </summary>
        private string id2_Item;

        private string id4_VirtualPath;

        private string id16_ExcludedFolder;

        private string id6_string;

        private string id12_LengthWhenHashed;

        private string id15_ExcludedFolders;

        private string id8_SynchronizedFile;

        private string id10_LastWriteTimeUtc;

        private string id14_ExcludedFiles;

        private string id9_Filename;

        private string id7_Files;

        private string id17_VirtualFolderId;

        private string id18_RelativePath;

        private string id1_Configuration;

        private string id11_ScanStatus;

        private string id3_SynchronizedDirectory;

        private string id5_Directories;

        private string id13_Hash;
        
        /// <summary>
        /// Entry point for a Configuration document. MoveToContent skips the declaration, comments
        /// and whitespace. The first element must then be Configuration with no namespace, or
        /// CreateUnknownNodeException is thrown. If no element follows, UnknownNode reports it and
        /// null is returned.
        /// </summary>
        public object Read7_Configuration() {
            object o = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // Reference equality is enough because the reader hands back names from the same
                // name table that InitIDs filled. A string with equal text from anywhere else
                // would not match.
                if (((object)(Reader.LocalName) == (object)(this.id1_Configuration) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))) {
                    // Both flags are true. The root may carry xsi:nil, which gives null, and an
                    // xsi:type naming anything but Configuration throws.
                    o = this.Read3_Configuration(true, true);
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, @":Configuration");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Same root check as Read7_Configuration, but the root element must be
        /// SynchronizedDirectory with no namespace.
        /// </summary>
        public object Read8_SynchronizedDirectory() {
            object o = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object)(Reader.LocalName) == (object)(this.id3_SynchronizedDirectory) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))) {
                    o = this.Read6_SynchronizedDirectory(true, true);
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, @":SynchronizedDirectory");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Reads one SynchronizedDirectory element, starting with the reader on its start tag and
        /// finishing past its end tag. VirtualPath is a plain child element. Directories and Files
        /// are wrapper elements whose children are appended to the object's lists.
        /// </summary>
        private SynchronizedDirectory Read6_SynchronizedDirectory(bool isNullable, bool checkType) {
            // GetXsiType and ReadNull look at the xsi:type and xsi:nil attributes before the
            // attribute walk below. A nil element returns null once the type check has passed.
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            // No xsi:type, or one naming SynchronizedDirectory with no namespace, is accepted. Any
            // other type name throws.
            if (((object)(xsiType) == null) || ((object)(xsiType.Name) == (object)(this.id3_SynchronizedDirectory) && (object)(xsiType.Namespace) == (object)(this.id2_Item))) {
                }
                else
                    throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory o;
            o = new Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory();
            // The lists start empty, so a document without a Directories or Files element still
            // gives non-null lists.
            if ((o.Directories == null)) {
                o.Directories = new System.Collections.Generic.List<string>();
            }
            if ((o.Files == null)) {
                o.Files = new System.Collections.Generic.List<Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile>();
            }
            // Only index 0, for VirtualPath, is checked below. A second VirtualPath element
            // therefore falls through to UnknownNode and does not overwrite the first.
            bool[] paramsRead = new bool[3];
            // Any attribute that is not an xmlns declaration is unknown to this type and goes to
            // UnknownNode.
            while (Reader.MoveToNextAttribute()) {
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            // Moves back from the last attribute to the element node, so IsEmptyElement and
            // ReadStartElement test the element itself.
            Reader.MoveToElement();
            // <SynchronizedDirectory/> yields an object with a null VirtualPath and two empty
            // lists.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            // Walks the child nodes until the closing tag, or until None if the input ends early.
            // The MoveToContent at the bottom of the loop skips whitespace and comments between
            // children.
            while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                        && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] && ((object)(Reader.LocalName) == (object)(this.id4_VirtualPath) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.VirtualPath = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (((object)(Reader.LocalName) == (object)(this.id5_Directories) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item)))
                    {
                        // No paramsRead flag guards Directories, so repeated wrappers all append
                        // to one list. For example, two Directories elements holding one string
                        // each give a list of 2. A wrapper with xsi:nil is handled by ReadNull and
                        // leaves the list unchanged.
                        if (!this.ReadNull()) {
                            if ((o.Directories == null)) {
                                o.Directories = new System.Collections.Generic.List<string>();
                            }
                            System.Collections.Generic.List<string> a_1_0 = o.Directories;
                            // An empty <Directories/> adds nothing.
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations1 = 0;
                                int readerCount1 = ReaderCount;
                                while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                                            && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Each item must be a string element with no namespace. An
                                        // item with xsi:nil adds a null entry, so the list can
                                        // contain nulls.
                                        if (((object)(Reader.LocalName) == (object)(this.id6_string) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))) {
                                            if (this.ReadNull()) {
                                                a_1_0.Add(null);
                                            }
                                            else {
                                                a_1_0.Add(Reader.ReadElementString());
                                            }
                                        }
                                        else {
                                            // Any other child element of the wrapper is reported
                                            // and skipped without adding anything to the list.
                                            UnknownNode(null, @":string");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":string");
                                    }
                                    Reader.MoveToContent();
                                    // CheckReaderCount compares the reader's position with the
                                    // value saved before the loop, so an iteration that consumes
                                    // nothing cannot repeat forever.
                                    CheckReaderCount(ref whileIterations1, ref readerCount1);
                                }
                                // Consumes </Directories>, so the outer loop resumes at the next
                                // sibling.
                                ReadEndElement();
                            }
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)(this.id7_Files) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item)))
                    {
                        if (!this.ReadNull()) {
                            if ((o.Files == null)) {
                                o.Files = new System.Collections.Generic.List<Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile>();
                            }
                            System.Collections.Generic.List<Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile> a_2_0 = o.Files;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations2 = 0;
                                int readerCount2 = ReaderCount;
                                while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                                            && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Each SynchronizedFile child is read by
                                        // Read5_SynchronizedFile with the nil and type checks on.
                                        // A nil item adds a null entry to Files.
                                        if (((object)(Reader.LocalName) == (object)(this.id8_SynchronizedFile) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))) {
                                            if ((a_2_0 == null)) Reader.Skip();
                                            else a_2_0.Add(this.Read5_SynchronizedFile(true, true));
                                        }
                                        else {
                                            UnknownNode(null, @":SynchronizedFile");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":SynchronizedFile");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations2, ref readerCount2);
                                }
                                ReadEndElement();
                            }
                        }
                    }
                    else {
                        // A second VirtualPath, or any element not named here, is reported with
                        // the list of expected names.
                        UnknownNode((object)o, @":VirtualPath, :Directories, :Files");
                    }
                }
                else {
                    UnknownNode((object)o, @":VirtualPath, :Directories, :Files");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one SynchronizedFile element. Each of the five members comes from the first child
        /// element with its name and no namespace; a repeated or unknown child goes to UnknownNode.
        /// Members with no element keep their defaults: null for Filename and Hash, DateTime's
        /// default for LastWriteTimeUtc, and zero for ScanStatus and LengthWhenHashed.
        /// </summary>
        private SynchronizedFile Read5_SynchronizedFile(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((object)(xsiType) == null) || ((object)(xsiType.Name) == (object)(this.id8_SynchronizedFile) && (object)(xsiType.Namespace) == (object)(this.id2_Item))) {
                }
                else
                    throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile o;
            o = new Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile();
            // paramsRead[i] marks member i as read: 0 Filename, 1 LastWriteTimeUtc, 2 ScanStatus,
            // 3 LengthWhenHashed, 4 Hash.
            bool[] paramsRead = new bool[5];
            while (Reader.MoveToNextAttribute()) {
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations3 = 0;
            int readerCount3 = ReaderCount;
            while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                        && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] && ((object)(Reader.LocalName) == (object)(this.id9_Filename) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.Filename = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] && ((object)(Reader.LocalName) == (object)(this.id10_LastWriteTimeUtc) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // ToDateTime parses the text as an XML dateTime. Malformed text throws
                        // instead of leaving the field unset.
                        o.LastWriteTimeUtc = System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] && ((object)(Reader.LocalName) == (object)(this.id11_ScanStatus) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // The element's text is looked up through ScanStatusValues. The result is
                        // stored in a volatile field, so this is a volatile write.
                        o.ScanStatus = this.Read4_ScanStatus(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] && ((object)(Reader.LocalName) == (object)(this.id12_LengthWhenHashed) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // XmlConvert.ToInt64 throws FormatException for non-numeric text and
                        // OverflowException for a value outside the long range.
                        o.LengthWhenHashed = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else if (((!paramsRead[4] && ((object)(Reader.LocalName) == (object)(this.id13_Hash) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // Decodes the element's base64 text into a new byte array and moves the
                        // reader past the element.
                        o.Hash = this.ToByteArrayBase64(false);
                        paramsRead[4] = true;
                    }
                    else {
                        UnknownNode((object)o, @":Filename, :LastWriteTimeUtc, :ScanStatus, :LengthWhenHashed, :Hash");
                    }
                }
                else {
                    UnknownNode((object)o, @":Filename, :LastWriteTimeUtc, :ScanStatus, :LengthWhenHashed, :Hash");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations3, ref readerCount3);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Maps each ScanStatus name that can appear in XML to its value: None 0, Scanned 1,
        /// Uploaded 2, OutOfDate 4, Conflicted 8. The table is built on first use and kept for the
        /// life of this reader.
        /// </summary>
        internal System.Collections.Hashtable ScanStatusValues {
            get {
                if ((this._ScanStatusValues == null)) {
                    System.Collections.Hashtable h = new System.Collections.Hashtable();
                    h.Add(@"None", ((long)(0)));
                    h.Add(@"Scanned", ((long)(1)));
                    h.Add(@"Uploaded", ((long)(2)));
                    h.Add(@"OutOfDate", ((long)(4)));
                    h.Add(@"Conflicted", ((long)(8)));
                    this._ScanStatusValues = h;
                }
                return this._ScanStatusValues;
            }
        }
        
        /// <summary>
        /// ToEnum looks the text up in ScanStatusValues and throws for a name that is not in the
        /// table. For example, "Uploaded" becomes the ScanStatus value 2.
        /// </summary>
        private Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus Read4_ScanStatus(string s) {
            return ((Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus)(System.Xml.Serialization.XmlSerializationReader.ToEnum(s, this.ScanStatusValues, @"global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus")));
        }
        
        /// <summary>
        /// Reads a Configuration element in the same way as Read6_SynchronizedDirectory. Its only
        /// members are two lists: ExcludedFiles of strings and ExcludedFolders of ExcludedFolder
        /// items. With no scalar members there is no paramsRead array, and repeated wrappers all
        /// append to the same lists.
        /// </summary>
        private Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration Read3_Configuration(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((object)(xsiType) == null) || ((object)(xsiType.Name) == (object)(this.id1_Configuration) && (object)(xsiType.Namespace) == (object)(this.id2_Item))) {
                }
                else
                    throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration o;
            o = new Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration();
            // Because both lists are created up front, a Configuration with neither wrapper still
            // has two empty, non-null lists.
            if ((o.ExcludedFiles == null)) {
                o.ExcludedFiles = new System.Collections.Generic.List<string>();
            }
            if ((o.ExcludedFolders == null)) {
                o.ExcludedFolders = new System.Collections.Generic.List<Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder>();
            }
            while (Reader.MoveToNextAttribute()) {
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations4 = 0;
            int readerCount4 = ReaderCount;
            while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                        && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((object)(Reader.LocalName) == (object)(this.id14_ExcludedFiles) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item)))
                    {
                        if (!this.ReadNull()) {
                            if ((o.ExcludedFiles == null)) {
                                o.ExcludedFiles = new System.Collections.Generic.List<string>();
                            }
                            System.Collections.Generic.List<string> a_1_0 = o.ExcludedFiles;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations5 = 0;
                                int readerCount5 = ReaderCount;
                                while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                                            && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Same item rule as for Directories: a string element with
                                        // xsi:nil adds null, and other elements are reported and
                                        // skipped.
                                        if (((object)(Reader.LocalName) == (object)(this.id6_string) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))) {
                                            if (this.ReadNull()) {
                                                a_1_0.Add(null);
                                            }
                                            else {
                                                a_1_0.Add(Reader.ReadElementString());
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
                                    CheckReaderCount(ref whileIterations5, ref readerCount5);
                                }
                                ReadEndElement();
                            }
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)(this.id15_ExcludedFolders) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item)))
                    {
                        if (!this.ReadNull()) {
                            if ((o.ExcludedFolders == null)) {
                                o.ExcludedFolders = new System.Collections.Generic.List<Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder>();
                            }
                            System.Collections.Generic.List<Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder> a_2_0 = o.ExcludedFolders;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations6 = 0;
                                int readerCount6 = ReaderCount;
                                while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                                            && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Each ExcludedFolder item is read by
                                        // Read2_ExcludedFolder. A nil item adds a null entry to
                                        // the list.
                                        if (((object)(Reader.LocalName) == (object)(this.id16_ExcludedFolder) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))) {
                                            if ((a_2_0 == null)) Reader.Skip();
                                            else a_2_0.Add(this.Read2_ExcludedFolder(true, true));
                                        }
                                        else {
                                            UnknownNode(null, @":ExcludedFolder");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ExcludedFolder");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations6, ref readerCount6);
                                }
                                ReadEndElement();
                            }
                        }
                    }
                    else {
                        // Any element other than the two wrappers is reported with the expected
                        // names and skipped.
                        UnknownNode((object)o, @":ExcludedFiles, :ExcludedFolders");
                    }
                }
                else {
                    UnknownNode((object)o, @":ExcludedFiles, :ExcludedFolders");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations4, ref readerCount4);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one ExcludedFolder, taking each member from its first occurrence only.
        /// VirtualFolderId is parsed with XmlConvert.ToInt32, which throws for non-integer text or
        /// values outside the int range. RelativePath is kept as text. A member with no element
        /// stays 0 or null.
        /// </summary>
        private Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder Read2_ExcludedFolder(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = this.ReadNull();
            if (checkType) {
            if (((object)(xsiType) == null) || ((object)(xsiType.Name) == (object)(this.id16_ExcludedFolder) && (object)(xsiType.Namespace) == (object)(this.id2_Item))) {
                }
                else
                    throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder o;
            o = new Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder();
            bool[] paramsRead = new bool[2];
            while (Reader.MoveToNextAttribute()) {
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations7 = 0;
            int readerCount7 = ReaderCount;
            while (((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.EndElement) != Reader.NodeType)
                        && ((System.Xml.XmlNodeType)(System.Xml.XmlNodeType.None) != Reader.NodeType)) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] && ((object)(Reader.LocalName) == (object)(this.id17_VirtualFolderId) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.VirtualFolderId = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] && ((object)(Reader.LocalName) == (object)(this.id18_RelativePath) && (object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.RelativePath = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else {
                        UnknownNode((object)o, @":VirtualFolderId, :RelativePath");
                    }
                }
                else {
                    UnknownNode((object)o, @":VirtualFolderId, :RelativePath");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations7, ref readerCount7);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// No read callbacks are registered; every type is read directly by the methods above.
        /// </summary>
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// The base class calls this during initialization, before any Read method runs. It stores
        /// each expected name as the reader's name-table instance, which the reference comparisons
        /// above depend on. An element name compared above without an entry here would never match.
        /// </summary>
        protected override void InitIDs() {
            this.id2_Item = Reader.NameTable.Add(@"");
            this.id4_VirtualPath = Reader.NameTable.Add(@"VirtualPath");
            this.id16_ExcludedFolder = Reader.NameTable.Add(@"ExcludedFolder");
            this.id6_string = Reader.NameTable.Add(@"string");
            this.id12_LengthWhenHashed = Reader.NameTable.Add(@"LengthWhenHashed");
            this.id15_ExcludedFolders = Reader.NameTable.Add(@"ExcludedFolders");
            this.id8_SynchronizedFile = Reader.NameTable.Add(@"SynchronizedFile");
            this.id10_LastWriteTimeUtc = Reader.NameTable.Add(@"LastWriteTimeUtc");
            this.id14_ExcludedFiles = Reader.NameTable.Add(@"ExcludedFiles");
            this.id9_Filename = Reader.NameTable.Add(@"Filename");
            this.id7_Files = Reader.NameTable.Add(@"Files");
            this.id17_VirtualFolderId = Reader.NameTable.Add(@"VirtualFolderId");
            this.id18_RelativePath = Reader.NameTable.Add(@"RelativePath");
            this.id1_Configuration = Reader.NameTable.Add(@"Configuration");
            this.id11_ScanStatus = Reader.NameTable.Add(@"ScanStatus");
            this.id3_SynchronizedDirectory = Reader.NameTable.Add(@"SynchronizedDirectory");
            this.id5_Directories = Reader.NameTable.Add(@"Directories");
            this.id13_Hash = Reader.NameTable.Add(@"Hash");
        }
    }
    
    /// <summary>
    /// Supplies this file's reader and its writer to XmlSerializer. XmlSerializer's Serialize and
    /// Deserialize call CreateWriter or CreateReader and then the overrides in the subclasses
    /// below.
    /// </summary>
    public abstract class XmlSerializer1 : System.Xml.Serialization.XmlSerializer {
        protected override System.Xml.Serialization.XmlSerializationReader CreateReader() {
            return new XmlSerializationReader1();
        }
        protected override System.Xml.Serialization.XmlSerializationWriter CreateWriter() {
            return new XmlSerializationWriter1();
        }
    }
    
    public sealed class ConfigurationSerializer : XmlSerializer1 {
        
        /// <summary>
        /// IsStartElement moves to content first, so leading whitespace or a declaration does not
        /// stop a match. The name must be exactly Configuration, with no namespace.
        /// </summary>
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement(@"Configuration", @"");
        }
        
        /// <summary>
        /// The writer passed in comes from XmlSerializer1.CreateWriter, which is why the cast to
        /// XmlSerializationWriter1 holds.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write7_Configuration(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Delegates to the root check in Read7_Configuration. It returns null when the
            // document has no root element.
            return ((XmlSerializationReader1)(reader)).Read7_Configuration();
        }
    }
    
    public sealed class SynchronizedDirectorySerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            // Matches only a SynchronizedDirectory start element with no namespace, after skipping
            // leading non-content nodes.
            return xmlReader.IsStartElement(@"SynchronizedDirectory", @"");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write8_SynchronizedDirectory(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Delegates to Read8_SynchronizedDirectory, which throws when the root element has any
            // other name.
            return ((XmlSerializationReader1)(reader)).Read8_SynchronizedDirectory();
        }
    }
    
    /// <summary>
    /// Lets XmlSerializer use the serializers in this file for Configuration and
    /// SynchronizedDirectory. All three tables are keyed by the type's full name followed by "::".
    /// </summary>
    public class XmlSerializerContract : global::System.Xml.Serialization.XmlSerializerImplementation {
        
        private System.Collections.Hashtable readMethods = null;

        private System.Collections.Hashtable writeMethods = null;
        
        private System.Collections.Hashtable typedSerializers = null;
        
        /// <summary>
        /// Returns a new reader on every access, because a reader instance carries the state of one
        /// document.
        /// </summary>
        public override System.Xml.Serialization.XmlSerializationReader Reader {
            get {
                return new XmlSerializationReader1();
            }
        }
        
        public override System.Xml.Serialization.XmlSerializationWriter Writer {
            get {
                return new XmlSerializationWriter1();
            }
        }
        
        public override System.Collections.Hashtable ReadMethods {
            get {
                // The table is filled in a local variable and assigned only when complete and only
                // while the field is still null, so no caller sees a half-filled table. Each value
                // names a Read method above.
                if ((this.readMethods == null)) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    _tmp[@"Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration::"] = @"Read7_Configuration";
                    _tmp[@"Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory::"] = @"Read8_SynchronizedDirectory";
                    if ((this.readMethods == null)) {
                        this.readMethods = _tmp;
                    }
                }
                return this.readMethods;
            }
        }
        
        public override System.Collections.Hashtable WriteMethods {
            get {
                // Built the same way as ReadMethods. The values name the write methods on
                // XmlSerializationWriter1.
                if ((this.writeMethods == null)) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    _tmp[@"Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration::"] = @"Write7_Configuration";
                    _tmp[@"Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory::"] = @"Write8_SynchronizedDirectory";
                    if ((this.writeMethods == null)) {
                        this.writeMethods = _tmp;
                    }
                }
                return this.writeMethods;
            }
        }
        
        public override System.Collections.Hashtable TypedSerializers {
            get {
                // Each key maps to one serializer instance that is created on first use and then
                // reused.
                if ((this.typedSerializers == null)) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    _tmp.Add(@"Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration::", new ConfigurationSerializer());
                    _tmp.Add(@"Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory::", new SynchronizedDirectorySerializer());
                    if ((this.typedSerializers == null)) {
                        this.typedSerializers = _tmp;
                    }
                }
                return this.typedSerializers;
            }
        }
        
        /// <summary>
        /// Only an exact type match returns true; a subclass of either type returns false.
        /// </summary>
        public override System.Boolean CanSerialize(System.Type type) {
            if ((type == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration))) {
                return true;
            }
            if ((type == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory))) {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Unlike TypedSerializers, this returns a new serializer on every call, and null for any
        /// other type.
        /// </summary>
        public override System.Xml.Serialization.XmlSerializer GetSerializer(System.Type type) {
            if ((type == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration))) {
                return new ConfigurationSerializer();
            }
            if ((type == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory))) {
                return new SynchronizedDirectorySerializer();
            }
            return null;
        }
    }
}
