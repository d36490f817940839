/*
 * Defines XmlSerializer subclasses that each read and write one REST payload type, and a contract
 * class that tells the XML serialization machinery how to handle 28 types. Each serializer checks
 * the root element name in CanDeserialize, then casts the supplied writer or reader and calls a
 * numbered Write or Read method on it. XmlSerializerContract ties these together: three lazily
 * built Hashtables map a type key to a read method name, a write method name and a serializer
 * instance. CanSerialize and GetSerializer answer by exact type comparison. The key strings and
 * the set of types must stay identical across all five contract members.
 */
namespace Dordalor.Client.Serializers {
    using System.Xml;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// This class is intended to be used with the XmlSerializer class. It can serialize and
    /// deserialize XML encoded data that matches the schema associated with the following types:
    /// [Dordalor.Client.Rest.ClientUnhandledError[]].
    /// </summary>
    public sealed class ArrayOfClientUnhandledErrorSerializer : XmlSerializer1 {
        
        /// <summary>
        /// IsStartElement first moves the reader to content, skipping whitespace, comments and
        /// processing instructions. It returns true only when the current node is a start element
        /// named ArrayOfClientUnhandledError with an empty namespace URI. The same name in any
        /// namespace gives false.
        /// </summary>
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("ArrayOfClientUnhandledError", "");
        }
        
        /// <summary>
        /// The cast requires the framework to hand over an XmlSerializationWriter1; any other
        /// writer type throws InvalidCastException. Write109 is the method that WriteMethods lists
        /// for the ClientUnhandledError[] key.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write109_ArrayOfClientUnhandledError(objectToSerialize);
        }
        
        /// <summary>
        /// The read method is numbered 112 while the write method is 109. Read and write numbering
        /// run independently, so pair methods by the type name after the underscore, never by
        /// number.
        /// </summary>
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read112_ArrayOfClientUnhandledError();
        }
    }
    
    /// <summary>
    /// Same three-step pattern as the array serializer above, but for a single Policy object whose
    /// root element is Policy.
    /// </summary>
    public sealed class PolicySerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            // Root element must be exactly "Policy" with no namespace. A document rooted in a
            // differently cased or namespaced element is rejected before Deserialize runs.
            return xmlReader.IsStartElement("Policy", "");
        }
        
        /// <summary>
        /// Write110 here pairs with Read113 below; both match the Policy:: entries in WriteMethods
        /// and ReadMethods.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write110_Policy(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Returns the object built by Read113_Policy as object; callers cast it back to
            // Policy.
            return ((XmlSerializationReader1)(reader)).Read113_Policy();
        }
    }

    /// <summary>
    /// Handles a single RemoteWipeEndpointConfirmation with a root element of the same name.
    /// </summary>
    public sealed class RemoteWipeEndpointConfirmationSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            // Only an un-namespaced RemoteWipeEndpointConfirmation start element passes this
            // check.
            return xmlReader.IsStartElement("RemoteWipeEndpointConfirmation", "");
        }
        
        /// <summary>
        /// Write111 and Read114 are the pair listed under the RemoteWipeEndpointConfirmation:: key
        /// in both method tables.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write111_RemoteWipeEndpointConfirmation(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read114_RemoteWipeEndpointConfirmation();
        }
    }

    /// <summary>
    /// Handles Group[] values, which travel under an ArrayOfGroup root element rather than the
    /// element type's own name.
    /// </summary>
    public sealed class ArrayOfGroupSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            // Checks for the wrapper element ArrayOfGroup, so a bare Group element is rejected
            // here.
            return xmlReader.IsStartElement("ArrayOfGroup", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write112_ArrayOfGroup(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Read115 is the entry under Group[]:: in ReadMethods; the matching writer is
            // Write112.
            return ((XmlSerializationReader1)(reader)).Read115_ArrayOfGroup();
        }
    }
    
    /// <summary>
    /// Handles Quota[] under the ArrayOfQuota root element, with Write113 and Read116 as its pair.
    /// </summary>
    public sealed class ArrayOfQuotaSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("ArrayOfQuota", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write113_ArrayOfQuota(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read116_ArrayOfQuota();
        }
    }
    
    /// <summary>
    /// Handles a single PII object under a root element named PII.
    /// </summary>
    public sealed class PIISerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("PII", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write114_PII(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Read117 matches the PII:: key in ReadMethods; its writer is Write114.
            return ((XmlSerializationReader1)(reader)).Read117_PII();
        }
    }
    
    /// <summary>
    /// Unlike the other serializers, the class name and key refer to ArrayOfStringWrapper while the
    /// XML root element is ArrayOfString. Renaming either side independently would break
    /// round-tripping.
    /// </summary>
    public sealed class ArrayOfStringWrapperSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            // Accepts ArrayOfString, not ArrayOfStringWrapper, as the root element name.
            return xmlReader.IsStartElement("ArrayOfString", "");
        }
        
        /// <summary>
        /// Writes the wrapper object through Write115_ArrayOfString; the method name follows the
        /// element name, not the type name.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write115_ArrayOfString(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Read118 is stored in ReadMethods under the ArrayOfStringWrapper:: key.
            return ((XmlSerializationReader1)(reader)).Read118_ArrayOfString();
        }
    }
    
    /// <summary>
    /// Handles a single EventServer object, pairing Write116 with Read119.
    /// </summary>
    public sealed class EventServerSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("EventServer", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write116_EventServer(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read119_EventServer();
        }
    }
    
    /// <summary>
    /// Handles one UserSuggestResult. ArrayOfUserSuggestResultSerializer below handles the array
    /// form, and each has its own key and element name.
    /// </summary>
    public sealed class UserSuggestResultSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            // Matches only a single-result root element. An ArrayOfUserSuggestResult document is
            // rejected here and must go to the array serializer.
            return xmlReader.IsStartElement("UserSuggestResult", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write117_UserSuggestResult(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read120_UserSuggestResult();
        }
    }
    
    /// <summary>
    /// Handles UserSuggestResult[] under the ArrayOfUserSuggestResult root, with Write118 and
    /// Read121.
    /// </summary>
    public sealed class ArrayOfUserSuggestResultSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("ArrayOfUserSuggestResult", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write118_ArrayOfUserSuggestResult(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read121_ArrayOfUserSuggestResult();
        }
    }
    
    /// <summary>
    /// Handles GroupSearchFilter[] under the ArrayOfGroupSearchFilter root, pairing Write119 with
    /// Read122.
    /// </summary>
    public sealed class ArrayOfGroupSearchFilterSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("ArrayOfGroupSearchFilter", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write119_ArrayOfGroupSearchFilter(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read122_ArrayOfGroupSearchFilter();
        }
    }
    
    /// <summary>
    /// Handles a single GroupSearchResult, pairing Write120 with Read123.
    /// </summary>
    public sealed class GroupSearchResultSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("GroupSearchResult", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write120_GroupSearchResult(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader1)(reader)).Read123_GroupSearchResult();
        }
    }
    
    /// <summary>
    /// Handles FileVersion[] under the ArrayOfFileVersion root. Its Write121 and Read124 are the
    /// highest-numbered entries in the method tables.
    /// </summary>
    public sealed class ArrayOfFileVersionSerializer : XmlSerializer1 {
        
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement("ArrayOfFileVersion", "");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter1)(writer)).Write121_ArrayOfFileVersion(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            // Read124 is the last entry added to ReadMethods, under the FileVersion[]:: key.
            return ((XmlSerializationReader1)(reader)).Read124_ArrayOfFileVersion();
        }
    }
    
    /// <summary>
    /// Subclass of XmlSerializerImplementation that answers, for the 28 listed types, which reader
    /// and writer to use, which method names handle each type and which serializer object to hand
    /// out. The three tables and the two type checks must list the same 28 types under the same
    /// keys.
    /// </summary>
    public class XmlSerializerContract : global::System.Xml.Serialization.XmlSerializerImplementation {

        /// <summary>
        /// Each get builds a new XmlSerializationReader1, so no reader instance is shared between
        /// callers.
        /// </summary>
        public override global::System.Xml.Serialization.XmlSerializationReader Reader {
            get {
                return new XmlSerializationReader1();
            }
        }

        /// <summary>
        /// Each get likewise builds a new XmlSerializationWriter1 rather than returning a cached
        /// one.
        /// </summary>
        public override global::System.Xml.Serialization.XmlSerializationWriter Writer {
            get {
                return new XmlSerializationWriter1();
            }
        }

        /// <summary>
        /// Builds the key-to-read-method-name table on first access and caches it in readMethods
        /// for later calls.
        /// </summary>
        public override global::System.Collections.Hashtable ReadMethods {
            get {
                if ((this.readMethods == null)) {
                    // The table is filled in a local first, so the field is only ever assigned a
                    // fully populated table.
                    global::System.Collections.Hashtable _tmp = new global::System.Collections.Hashtable();
                    // Keys are the full type name followed by "::". The same string must appear in
                    // WriteMethods and TypedSerializers; one changed character makes that type's
                    // lookups miss.
                    _tmp["Dordalor.Client.Rest.Machine[]::"] = "Read97_ArrayOfMachine";
                    _tmp["Dordalor.Client.Rest.Machine::"] = "Read98_Machine";
                    _tmp["Dordalor.Client.Rest.User::"] = "Read99_User";
                    _tmp["Dordalor.Client.Rest.User[]::"] = "Read100_ArrayOfUser";
                    _tmp["Dordalor.Client.Rest.Company[]::"] = "Read101_ArrayOfCompany";
                    _tmp["Dordalor.Client.Rest.Token[]::"] = "Read102_ArrayOfToken";
                    _tmp["Dordalor.Client.Rest.Status::"] = "Read103_Status";
                    // SyncPoint's key ends in ":::True:" rather than "::". That exact string is
                    // repeated in WriteMethods and TypedSerializers and must stay the same in all
                    // three.
                    _tmp["Dordalor.Client.Rest.SyncPoint:::True:"] = "Read104_SyncPoint";
                    _tmp["Dordalor.Client.Rest.SyncPoint[]::"] = "Read105_ArrayOfSyncPoint";
                    _tmp["Dordalor.Client.Rest.Storage.StorageEndpoint[]::"] = "Read106_ArrayOfStorageEndpoint";
                    _tmp["Dordalor.Client.Rest.GlobalFile[]::"] = "Read107_ArrayOfGlobalFile";
                    _tmp["Dordalor.Client.Rest.File[]::"] = "Read108_ArrayOfFile";
                    _tmp["Dordalor.Client.Rest.Folder[]::"] = "Read109_ArrayOfFolder";
                    _tmp["Dordalor.Client.Rest.Event[]::"] = "Read110_ArrayOfEvent";
                    _tmp["Dordalor.Client.Rest.Link[]::"] = "Read111_ArrayOfLink";
                    // This entry names Read112, the same method that
                    // ArrayOfClientUnhandledErrorSerializer.Deserialize calls directly.
                    _tmp["Dordalor.Client.Rest.ClientUnhandledError[]::"] = "Read112_ArrayOfClientUnhandledError";
                    _tmp["Dordalor.Client.Rest.Policy::"] = "Read113_Policy";
                    _tmp["Dordalor.Client.Rest.RemoteWipeEndpointConfirmation::"] = "Read114_RemoteWipeEndpointConfirmation";
                    _tmp["Dordalor.Client.Rest.Group[]::"] = "Read115_ArrayOfGroup";
                    _tmp["Dordalor.Client.Rest.Quota[]::"] = "Read116_ArrayOfQuota";
                    _tmp["Dordalor.Client.Rest.PII::"] = "Read117_PII";
                    // The key uses the wrapper type name, while the method name uses the
                    // ArrayOfString element name.
                    _tmp["Dordalor.Client.Rest.ArrayOfStringWrapper::"] = "Read118_ArrayOfString";
                    _tmp["Dordalor.Client.Rest.EventServer::"] = "Read119_EventServer";
                    _tmp["Dordalor.Client.Rest.UserSuggestResult::"] = "Read120_UserSuggestResult";
                    _tmp["Dordalor.Client.Rest.UserSuggestResult[]::"] = "Read121_ArrayOfUserSuggestResult";
                    _tmp["Dordalor.Client.Rest.GroupSearchFilter[]::"] = "Read122_ArrayOfGroupSearchFilter";
                    _tmp["Dordalor.Client.Rest.GroupSearchResult::"] = "Read123_GroupSearchResult";
                    _tmp["Dordalor.Client.Rest.FileVersion[]::"] = "Read124_ArrayOfFileVersion";
                    // Re-checks the field after filling the local. If another caller stored a
                    // table meanwhile, that one is kept and this local is dropped.
                    if ((this.readMethods == null)) {
                        this.readMethods = _tmp;
                    }
                }
                // Returns the cached table, which is the same instance on every call after the
                // first store.
                return this.readMethods;
            }
        }

        /// <summary>
        /// Builds the key-to-write-method-name table lazily, the same way as ReadMethods. Write
        /// numbers run 94 to 121 while read numbers run 97 to 124; for example, Policy writes with
        /// Write110 but reads with Read113.
        /// </summary>
        public override global::System.Collections.Hashtable WriteMethods {
            get {
                if ((this.writeMethods == null)) {
                    // Indexer assignment on a Hashtable overwrites on a repeated key, so a
                    // duplicate key here would silently keep the later name.
                    global::System.Collections.Hashtable _tmp = new global::System.Collections.Hashtable();
                    _tmp["Dordalor.Client.Rest.Machine[]::"] = "Write94_ArrayOfMachine";
                    _tmp["Dordalor.Client.Rest.Machine::"] = "Write95_Machine";
                    _tmp["Dordalor.Client.Rest.User::"] = "Write96_User";
                    _tmp["Dordalor.Client.Rest.User[]::"] = "Write97_ArrayOfUser";
                    _tmp["Dordalor.Client.Rest.Company[]::"] = "Write98_ArrayOfCompany";
                    _tmp["Dordalor.Client.Rest.Token[]::"] = "Write99_ArrayOfToken";
                    _tmp["Dordalor.Client.Rest.Status::"] = "Write100_Status";
                    // Uses the same SyncPoint key suffix as ReadMethods and TypedSerializers.
                    _tmp["Dordalor.Client.Rest.SyncPoint:::True:"] = "Write101_SyncPoint";
                    _tmp["Dordalor.Client.Rest.SyncPoint[]::"] = "Write102_ArrayOfSyncPoint";
                    _tmp["Dordalor.Client.Rest.Storage.StorageEndpoint[]::"] = "Write103_ArrayOfStorageEndpoint";
                    _tmp["Dordalor.Client.Rest.GlobalFile[]::"] = "Write104_ArrayOfGlobalFile";
                    _tmp["Dordalor.Client.Rest.File[]::"] = "Write105_ArrayOfFile";
                    _tmp["Dordalor.Client.Rest.Folder[]::"] = "Write106_ArrayOfFolder";
                    _tmp["Dordalor.Client.Rest.Event[]::"] = "Write107_ArrayOfEvent";
                    _tmp["Dordalor.Client.Rest.Link[]::"] = "Write108_ArrayOfLink";
                    _tmp["Dordalor.Client.Rest.ClientUnhandledError[]::"] = "Write109_ArrayOfClientUnhandledError";
                    _tmp["Dordalor.Client.Rest.Policy::"] = "Write110_Policy";
                    _tmp["Dordalor.Client.Rest.RemoteWipeEndpointConfirmation::"] = "Write111_RemoteWipeEndpointConfirmation";
                    _tmp["Dordalor.Client.Rest.Group[]::"] = "Write112_ArrayOfGroup";
                    _tmp["Dordalor.Client.Rest.Quota[]::"] = "Write113_ArrayOfQuota";
                    _tmp["Dordalor.Client.Rest.PII::"] = "Write114_PII";
                    _tmp["Dordalor.Client.Rest.ArrayOfStringWrapper::"] = "Write115_ArrayOfString";
                    _tmp["Dordalor.Client.Rest.EventServer::"] = "Write116_EventServer";
                    _tmp["Dordalor.Client.Rest.UserSuggestResult::"] = "Write117_UserSuggestResult";
                    _tmp["Dordalor.Client.Rest.UserSuggestResult[]::"] = "Write118_ArrayOfUserSuggestResult";
                    _tmp["Dordalor.Client.Rest.GroupSearchFilter[]::"] = "Write119_ArrayOfGroupSearchFilter";
                    _tmp["Dordalor.Client.Rest.GroupSearchResult::"] = "Write120_GroupSearchResult";
                    _tmp["Dordalor.Client.Rest.FileVersion[]::"] = "Write121_ArrayOfFileVersion";
                    // The same re-check as in ReadMethods keeps whichever table was stored first.
                    if ((this.writeMethods == null)) {
                        this.writeMethods = _tmp;
                    }
                }
                return this.writeMethods;
            }
        }

        /// <summary>
        /// Maps each type key to a ready serializer object, built once and cached in
        /// typedSerializers. Entries are added in a different order from the method tables, which
        /// does not matter for a Hashtable lookup.
        /// </summary>
        public override global::System.Collections.Hashtable TypedSerializers {
            get {
                if ((this.typedSerializers == null)) {
                    // Unlike the other two tables, this one uses Add, which throws
                    // ArgumentException on a duplicate key instead of overwriting.
                    global::System.Collections.Hashtable _tmp = new global::System.Collections.Hashtable();
                    // Each serializer instance created here is shared by every caller of
                    // TypedSerializers, whereas GetSerializer creates a fresh one on each call.
                    _tmp.Add("Dordalor.Client.Rest.FileVersion[]::", new ArrayOfFileVersionSerializer());
                    _tmp.Add("Dordalor.Client.Rest.RemoteWipeEndpointConfirmation::", new RemoteWipeEndpointConfirmationSerializer());
                    _tmp.Add("Dordalor.Client.Rest.UserSuggestResult[]::", new ArrayOfUserSuggestResultSerializer());
                    _tmp.Add("Dordalor.Client.Rest.ClientUnhandledError[]::", new ArrayOfClientUnhandledErrorSerializer());
                    _tmp.Add("Dordalor.Client.Rest.User::", new UserSerializer());
                    _tmp.Add("Dordalor.Client.Rest.PII::", new PIISerializer());
                    _tmp.Add("Dordalor.Client.Rest.Storage.StorageEndpoint[]::", new ArrayOfStorageEndpointSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Machine[]::", new ArrayOfMachineSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Status::", new StatusSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Folder[]::", new ArrayOfFolderSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Token[]::", new ArrayOfTokenSerializer());
                    _tmp.Add("Dordalor.Client.Rest.SyncPoint[]::", new ArrayOfSyncPointSerializer());
                    // The SyncPoint entry must use the same suffixed key as in ReadMethods and
                    // WriteMethods.
                    _tmp.Add("Dordalor.Client.Rest.SyncPoint:::True:", new SyncPointSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Machine::", new MachineSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Event[]::", new ArrayOfEventSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Policy::", new PolicySerializer());
                    _tmp.Add("Dordalor.Client.Rest.UserSuggestResult::", new UserSuggestResultSerializer());
                    _tmp.Add("Dordalor.Client.Rest.File[]::", new ArrayOfFileSerializer());
                    _tmp.Add("Dordalor.Client.Rest.GlobalFile[]::", new ArrayOfGlobalFileSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Company[]::", new ArrayOfCompanySerializer());
                    _tmp.Add("Dordalor.Client.Rest.EventServer::", new EventServerSerializer());
                    _tmp.Add("Dordalor.Client.Rest.User[]::", new ArrayOfUserSerializer());
                    _tmp.Add("Dordalor.Client.Rest.GroupSearchFilter[]::", new ArrayOfGroupSearchFilterSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Quota[]::", new ArrayOfQuotaSerializer());
                    _tmp.Add("Dordalor.Client.Rest.GroupSearchResult::", new GroupSearchResultSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Link[]::", new ArrayOfLinkSerializer());
                    // The wrapper key maps to the serializer whose root element is ArrayOfString.
                    _tmp.Add("Dordalor.Client.Rest.ArrayOfStringWrapper::", new ArrayOfStringWrapperSerializer());
                    _tmp.Add("Dordalor.Client.Rest.Group[]::", new ArrayOfGroupSerializer());
                    // Stores the local only if no table was stored while it was being filled.
                    if ((this.typedSerializers == null)) {
                        this.typedSerializers = _tmp;
                    }
                }
                return this.typedSerializers;
            }
        }

        /// <summary>
        /// Uses exact Type equality, so a derived class or another collection shape such as a list
        /// of Machine returns false. The 28 types here must match the keys in the three tables and
        /// the branches in GetSerializer.
        /// </summary>
        public override global::System.Boolean CanSerialize(global::System.Type type) {
            if ((type == typeof(Dordalor.Client.Rest.Machine[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Machine))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.User))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.User[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Company[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Token[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Status))) {
                return true;
            }
            // The plain SyncPoint type is tested here, even though its table key carries the extra
            // suffix.
            if ((type == typeof(Dordalor.Client.Rest.SyncPoint))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.SyncPoint[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Storage.StorageEndpoint[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.GlobalFile[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.File[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Folder[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Event[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Link[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.ClientUnhandledError[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Policy))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.RemoteWipeEndpointConfirmation))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Group[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.Quota[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.PII))) {
                return true;
            }
            // The check is against the wrapper type, not string[]; a raw string array is not
            // accepted.
            if ((type == typeof(Dordalor.Client.Rest.ArrayOfStringWrapper))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.EventServer))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.UserSuggestResult))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.UserSuggestResult[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.GroupSearchFilter[]))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.GroupSearchResult))) {
                return true;
            }
            if ((type == typeof(Dordalor.Client.Rest.FileVersion[]))) {
                return true;
            }
            // Any type not listed above, including null, returns false.
            return false;
        }

        /// <summary>
        /// Tests types in the same order as CanSerialize and returns a new serializer on every
        /// call. It is null for anything CanSerialize rejects, so the two methods must change
        /// together.
        /// </summary>
        public override global::System.Xml.Serialization.XmlSerializer GetSerializer(global::System.Type type) {
            if ((type == typeof(Dordalor.Client.Rest.Machine[]))) {
                return new ArrayOfMachineSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Machine))) {
                return new MachineSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.User))) {
                return new UserSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.User[]))) {
                return new ArrayOfUserSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Company[]))) {
                return new ArrayOfCompanySerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Token[]))) {
                return new ArrayOfTokenSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Status))) {
                return new StatusSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.SyncPoint))) {
                // SyncPoint maps to SyncPointSerializer, the same class stored under the suffixed
                // key in TypedSerializers.
                return new SyncPointSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.SyncPoint[]))) {
                return new ArrayOfSyncPointSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Storage.StorageEndpoint[]))) {
                return new ArrayOfStorageEndpointSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.GlobalFile[]))) {
                return new ArrayOfGlobalFileSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.File[]))) {
                return new ArrayOfFileSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Folder[]))) {
                return new ArrayOfFolderSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Event[]))) {
                return new ArrayOfEventSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Link[]))) {
                return new ArrayOfLinkSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.ClientUnhandledError[]))) {
                return new ArrayOfClientUnhandledErrorSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Policy))) {
                return new PolicySerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.RemoteWipeEndpointConfirmation))) {
                return new RemoteWipeEndpointConfirmationSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Group[]))) {
                return new ArrayOfGroupSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.Quota[]))) {
                return new ArrayOfQuotaSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.PII))) {
                return new PIISerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.ArrayOfStringWrapper))) {
                // The wrapper type gets the serializer that reads and writes an ArrayOfString root
                // element.
                return new ArrayOfStringWrapperSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.EventServer))) {
                return new EventServerSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.UserSuggestResult))) {
                return new UserSuggestResultSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.UserSuggestResult[]))) {
                return new ArrayOfUserSuggestResultSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.GroupSearchFilter[]))) {
                return new ArrayOfGroupSearchFilterSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.GroupSearchResult))) {
                return new GroupSearchResultSerializer();
            }
            if ((type == typeof(Dordalor.Client.Rest.FileVersion[]))) {
                return new ArrayOfFileVersionSerializer();
            }
            // A null return for an unlisted type lines up with CanSerialize returning false for
            // that type.
            return null;
        }

        /// <summary>
        /// Stays null until the first ReadMethods get, which fills it once.
        /// </summary>
        private global::System.Collections.Hashtable readMethods = null;

        /// <summary>
        /// Stays null until the first WriteMethods get fills it.
        /// </summary>
        private global::System.Collections.Hashtable writeMethods = null;

        /// <summary>
        /// Stays null until TypedSerializers is first read. After that it holds one serializer
        /// instance per key, shared by all callers.
        /// </summary>
        private global::System.Collections.Hashtable typedSerializers = null;
}
}
