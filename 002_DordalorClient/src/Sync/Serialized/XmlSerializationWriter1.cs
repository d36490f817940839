/*
 * Turns arrays of four REST model types (sync points, storage endpoints, regional orchestration
 * layers and quotas) into literal XML documents, using the XmlSerializationWriter base class for
 * all output. Each public entry point starts the document and writes a root element named after
 * the array. It then passes every item to a private per-type writer with isNullable true and
 * needType false. A per-type writer rejects any object whose runtime type is not exactly the
 * declared type, then writes child elements in a fixed order, turning enum fields into strings
 * through small mapping helpers. Nested objects, such as a sync point's password complexity, go
 * through another per-type writer of the same shape, and the class keeps no fields of its own
 * between calls.
 */
namespace Dordalor.Client.Sync.Serialized {
    using System;
    using System.Xml.Serialization;
    using System.Globalization;
    using Dordalor.Client;
    
    
    /// <summary>
    /// Each public Write method emits one complete document; the private methods only write
    /// fragments inside an element that is already open, so they are reached only through these
    /// entry points.
    /// </summary>
    public class XmlSerializationWriter1 : System.Xml.Serialization.XmlSerializationWriter {
        
        /// <summary>
        /// Writes a SyncPoint[] as an ArrayOfSyncPoint document with one SyncPoint child per item,
        /// in array order.
        /// </summary>
        public void Write21_ArrayOfSyncPoint(object o) {
            WriteStartDocument();
            // A null argument still yields a well-formed document whose root is a nil
            // ArrayOfSyncPoint element, not an empty output.
            if (o == null) {
                WriteNullTagLiteral(@"ArrayOfSyncPoint", @"");
                return;
            }
            // Marks the next element as the document's top-level element before the root is
            // opened.
            TopLevelElement();
            // A non-null argument of any other type makes this cast throw InvalidCastException
            // before anything beyond the document start is written.
            global::Dordalor.Client.Rest.SyncPoint[] a = ((global::Dordalor.Client.Rest.SyncPoint[])(o));
            if ((a == null)) {
                WriteNullTagLiteral(@"ArrayOfSyncPoint", @"");
            }
            else {
                // An empty array produces a root element with no children, so readers can tell an
                // empty list from a null one.
                WriteStartElement(@"ArrayOfSyncPoint", @"", null, false);
                int ic = a.Length;
                for (int i = 0; (i < ic); i = (i + 1)) {
                    // Because isNullable is true, a null slot becomes a nil SyncPoint element, so
                    // element positions still match array indexes; for example, {p0, null, p2}
                    // writes three SyncPoint elements, the middle one nil.
                    Write13_SyncPoint(@"SyncPoint", @"", ((global::Dordalor.Client.Rest.SyncPoint)(a[i])), true, false);
                }
                WriteEndElement();
            }
        }
        
        /// <summary>
        /// Writes a StorageEndpoint[] the same way: a nil root for null input, otherwise one
        /// StorageEndpoint child per item.
        /// </summary>
        public void Write22_ArrayOfStorageEndpoint(object o) {
            WriteStartDocument();
            if (o == null) {
                WriteNullTagLiteral(@"ArrayOfStorageEndpoint", @"");
                return;
            }
            TopLevelElement();
            global::Dordalor.Client.Rest.StorageEndpoint[] a = ((global::Dordalor.Client.Rest.StorageEndpoint[])(o));
            if ((a == null)) {
                WriteNullTagLiteral(@"ArrayOfStorageEndpoint", @"");
            }
            else {
                WriteStartElement(@"ArrayOfStorageEndpoint", @"", null, false);
                int ic = a.Length;
                for (int i = 0; (i < ic); i = (i + 1)) {
                    // needType is false, so an item whose runtime type is a subclass of
                    // StorageEndpoint makes the per-type writer throw.
                    Write16_StorageEndpoint(@"StorageEndpoint", @"", ((global::Dordalor.Client.Rest.StorageEndpoint)(a[i])), true, false);
                }
                WriteEndElement();
            }
        }
        
        /// <summary>
        /// Writes a RegionalOrchestrationLayer[] as an ArrayOfRegionalOrchestrationLayer document,
        /// with a nil root for null input.
        /// </summary>
        public void Write23_Item(object o) {
            WriteStartDocument();
            if (o == null) {
                WriteNullTagLiteral(@"ArrayOfRegionalOrchestrationLayer", @"");
                return;
            }
            TopLevelElement();
            global::Dordalor.Client.Rest.RegionalOrchestrationLayer[] a = ((global::Dordalor.Client.Rest.RegionalOrchestrationLayer[])(o));
            if ((a == null)) {
                WriteNullTagLiteral(@"ArrayOfRegionalOrchestrationLayer", @"");
            }
            else {
                WriteStartElement(@"ArrayOfRegionalOrchestrationLayer", @"", null, false);
                int ic = a.Length;
                for (int i = 0; (i < ic); i = (i + 1)) {
                    Write17_RegionalOrchestrationLayer(@"RegionalOrchestrationLayer", @"", ((global::Dordalor.Client.Rest.RegionalOrchestrationLayer)(a[i])), true, false);
                }
                WriteEndElement();
            }
        }
        
        /// <summary>
        /// Writes a Quota[] as an ArrayOfQuota document; null input gives a nil root and null items
        /// give nil Quota elements.
        /// </summary>
        public void Write24_ArrayOfQuota(object o) {
            WriteStartDocument();
            if (o == null) {
                WriteNullTagLiteral(@"ArrayOfQuota", @"");
                return;
            }
            TopLevelElement();
            global::Dordalor.Client.Rest.Quota[] a = ((global::Dordalor.Client.Rest.Quota[])(o));
            if ((a == null)) {
                WriteNullTagLiteral(@"ArrayOfQuota", @"");
            }
            else {
                WriteStartElement(@"ArrayOfQuota", @"", null, false);
                int ic = a.Length;
                for (int i = 0; (i < ic); i = (i + 1)) {
                    Write20_Quota(@"Quota", @"", ((global::Dordalor.Client.Rest.Quota)(a[i])), true, false);
                }
                WriteEndElement();
            }
        }
        
        /// <summary>
        /// Writes one Quota as element n in namespace ns; the caller chooses whether a null quota
        /// appears as a nil tag or is left out entirely.
        /// </summary>
        private void Write20_Quota(string n, string ns, global::Dordalor.Client.Rest.Quota o, bool isNullable, bool needType) {
            if ((o == null)) {
                // With isNullable false a null object writes nothing at all, so the element simply
                // does not appear.
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            // When no xsi:type is to be written, only the exact declared type is accepted; a
            // derived instance throws, because its extra members would have no place in this fixed
            // element list.
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Dordalor.Client.Rest.Quota))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            // Only reached when a caller asks for a type attribute; every caller in this class
            // passes false.
            if ((needType == true)) WriteXsiType(@"Quota", @"");
            // XmlConvert writes numbers culture-independently, e.g. 1048576 becomes "1048576" with
            // no group separators, whatever the thread culture.
            WriteElementStringRaw(@"ActiveBytes", @"", System.Xml.XmlConvert.ToString(((long)(o.ActiveBytes))));
            WriteElementStringRaw(@"AvailableBytes", @"", System.Xml.XmlConvert.ToString(((long)(o.AvailableBytes))));
            // Guids are written in their standard hyphenated form via XmlConvert.
            WriteElementStringRaw(@"StorageEndpointId", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.StorageEndpointId))));
            WriteElementStringRaw(@"RegionalOrchestrationLayerId", @"", System.Xml.XmlConvert.ToString(((long)(o.RegionalOrchestrationLayerId))));
            WriteElementStringRaw(@"PreviousVersionBytes", @"", System.Xml.XmlConvert.ToString(((long)(o.PreviousVersionBytes))));
            WriteElementStringRaw(@"DeletedBytes", @"", System.Xml.XmlConvert.ToString(((long)(o.DeletedBytes))));
            WriteElementStringRaw(@"UserId", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.UserId))));
            // The enum mapper throws for a value with no named member, which aborts the quota
            // partway through, with the earlier child elements already written.
            WriteElementString(@"QuotaOwnership", @"", Write18_QuotaOwnership(((global::Dordalor.Client.Rest.QuotaOwnership)(o.QuotaOwnership))));
            WriteElementString(@"QuotaAllocationType", @"", Write19_QuotaAllocationType(((global::Dordalor.Client.Rest.QuotaAllocationType)(o.QuotaAllocationType))));
            WriteElementStringRaw(@"StorageCapacityInBytes", @"", System.Xml.XmlConvert.ToString(((long)(o.StorageCapacityInBytes))));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Maps QuotaAllocationType to its element text; any numeric value other than the three
        /// named members throws an invalid-enum exception carrying the invariant-culture number,
        /// e.g. "7".
        /// </summary>
        private string Write19_QuotaAllocationType(global::Dordalor.Client.Rest.QuotaAllocationType v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.QuotaAllocationType.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.QuotaAllocationType.GroupQuota: s = @"GroupQuota"; break;
                case global::Dordalor.Client.Rest.QuotaAllocationType.StorageVaultQuota: s = @"StorageVaultQuota"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.QuotaAllocationType");
            }
            return s;
        }
        
        /// <summary>
        /// Maps QuotaOwnership to its element text, with the same throw for values outside Unknown,
        /// Shared and Owned.
        /// </summary>
        private string Write18_QuotaOwnership(global::Dordalor.Client.Rest.QuotaOwnership v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.QuotaOwnership.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.QuotaOwnership.Shared: s = @"Shared"; break;
                case global::Dordalor.Client.Rest.QuotaOwnership.Owned: s = @"Owned"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.QuotaOwnership");
            }
            return s;
        }
        
        /// <summary>
        /// Writes one RegionalOrchestrationLayer with the same null and exact-type rules as the
        /// other per-type writers.
        /// </summary>
        private void Write17_RegionalOrchestrationLayer(string n, string ns, global::Dordalor.Client.Rest.RegionalOrchestrationLayer o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Dordalor.Client.Rest.RegionalOrchestrationLayer))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) WriteXsiType(@"RegionalOrchestrationLayer", @"");
            WriteElementStringRaw(@"Id", @"", System.Xml.XmlConvert.ToString(((long)(o.Id))));
            // The base class skips a string element whose value is null, so a null Name,
            // ServiceBaseUrl or MyWebsiteBaseUrl is omitted rather than written empty or nil.
            WriteElementString(@"Name", @"", ((string)(o.Name)));
            WriteElementString(@"ServiceBaseUrl", @"", ((string)(o.ServiceBaseUrl)));
            WriteElementString(@"MyWebsiteBaseUrl", @"", ((string)(o.MyWebsiteBaseUrl)));
            // Booleans are written as the XML Schema words "true" and "false".
            WriteElementStringRaw(@"IsHome", @"", System.Xml.XmlConvert.ToString(((bool)(o.IsHome))));
            WriteElementStringRaw(@"HasData", @"", System.Xml.XmlConvert.ToString(((bool)(o.HasData))));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes one StorageEndpoint, including its URL list and two enum fields, under the same
        /// null and exact-type rules.
        /// </summary>
        private void Write16_StorageEndpoint(string n, string ns, global::Dordalor.Client.Rest.StorageEndpoint o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Dordalor.Client.Rest.StorageEndpoint))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) WriteXsiType(@"StorageEndpoint", @"");
            WriteElementStringRaw(@"Id", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.Id))));
            WriteElementString(@"Name", @"", ((string)(o.Name)));
            // The protocol version is written as its member name, e.g. "v1_1", not as its numeric
            // value.
            WriteElementString(@"TransferHttpProtocolVersion", @"", Write14_TransferHttpProtocolVersion(((global::Dordalor.Client.TransferHttpProtocolVersion)(o.TransferHttpProtocolVersion))));
            // A null Urls array leaves out the Urls element entirely, while an empty array writes
            // an empty Urls element, so the two cases stay distinct.
            string[] a = ((string[])(o.Urls));
            if ((a != null)) {
                WriteStartElement(@"Urls", @"", null, false);
                int ic = a.Length;
                for (int i = 0; (i < ic); i = (i + 1)) {
                    // Each URL becomes a string child, and a null entry is written as a nil string
                    // element instead of being dropped, so the list keeps its length.
                    WriteNullableStringLiteral(@"string", @"", ((string)(a[i])));
                }
                WriteEndElement();
            }
            // AuthenticationMethod is mapped by name; values outside the five named members throw.
            WriteElementString(@"AuthenticationMethod", @"", Write15_AuthenticationMethod(((global::Dordalor.Client.AuthenticationMethod)(o.AuthenticationMethod))));
            WriteElementStringRaw(@"IsDefault", @"", System.Xml.XmlConvert.ToString(((bool)(o.IsDefault))));
            WriteElementStringRaw(@"IsIrmEnabled", @"", System.Xml.XmlConvert.ToString(((bool)(o.IsIrmEnabled))));
            WriteElementStringRaw(@"RegionalOrchestrationLayerId", @"", System.Xml.XmlConvert.ToString(((long)(o.RegionalOrchestrationLayerId))));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Maps AuthenticationMethod to its member name; any unnamed numeric value throws an
        /// invalid-enum exception.
        /// </summary>
        private string Write15_AuthenticationMethod(global::Dordalor.Client.AuthenticationMethod v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.AuthenticationMethod.None: s = @"None"; break;
                case global::Dordalor.Client.AuthenticationMethod.SSO: s = @"SSO"; break;
                case global::Dordalor.Client.AuthenticationMethod.RequiresConfirmationCode: s = @"RequiresConfirmationCode"; break;
                case global::Dordalor.Client.AuthenticationMethod.HasConfirmationCode: s = @"HasConfirmationCode"; break;
                case global::Dordalor.Client.AuthenticationMethod.Password: s = @"Password"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.AuthenticationMethod");
            }
            return s;
        }
        
        /// <summary>
        /// Maps TransferHttpProtocolVersion to its member name; a value between the named ones, or
        /// past them, throws rather than being written as a number.
        /// </summary>
        private string Write14_TransferHttpProtocolVersion(global::Dordalor.Client.TransferHttpProtocolVersion v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.TransferHttpProtocolVersion.v1_0: s = @"v1_0"; break;
                case global::Dordalor.Client.TransferHttpProtocolVersion.v1_1: s = @"v1_1"; break;
                case global::Dordalor.Client.TransferHttpProtocolVersion.v1_2: s = @"v1_2"; break;
                case global::Dordalor.Client.TransferHttpProtocolVersion.v1_5: s = @"v1_5"; break;
                case global::Dordalor.Client.TransferHttpProtocolVersion.v1_6: s = @"v1_6"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.TransferHttpProtocolVersion");
            }
            return s;
        }
        
        /// <summary>
        /// Writes one SyncPoint with its identity, permissions, policies, owner details and nested
        /// password complexity, in a fixed element order.
        /// </summary>
        private void Write13_SyncPoint(string n, string ns, global::Dordalor.Client.Rest.SyncPoint o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Dordalor.Client.Rest.SyncPoint))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) WriteXsiType(@"SyncPoint", @"");
            WriteElementStringRaw(@"Id", @"", System.Xml.XmlConvert.ToString(((long)(o.Id))));
            // Nullable numeric fields are always present: a value is written as text and null as a
            // nil ParentId element, unlike null strings, which are omitted.
            if ((o.ParentId != null)) {
                WriteNullableStringLiteralRaw(@"ParentId", @"", System.Xml.XmlConvert.ToString(((long)(o.@ParentId))));
            }
            else {
                WriteNullTagLiteral(@"ParentId", @"");
            }
            // The sync point type is written by name; Custom and the five well-known folder types
            // are the only accepted values.
            WriteElementString(@"Type", @"", Write1_SyncPointType(((global::Dordalor.Client.Rest.SyncPointType)(o.Type))));
            WriteElementString(@"Permission", @"", Write2_SharingPermission(((global::Dordalor.Client.Rest.SharingPermission)(o.Permission))));
            // Permission and EffectivePermission share one mapper, so both accept the same four
            // names.
            WriteElementString(@"EffectivePermission", @"", Write2_SharingPermission(((global::Dordalor.Client.Rest.SharingPermission)(o.EffectivePermission))));
            WriteElementString(@"Name", @"", ((string)(o.Name)));
            WriteElementStringRaw(@"StorageEndpointId", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.StorageEndpointId))));
            WriteElementStringRaw(@"EventServerId", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.EventServerId))));
            WriteElementString(@"Path", @"", ((string)(o.Path)));
            WriteElementStringRaw(@"Mapped", @"", System.Xml.XmlConvert.ToString(((bool)(o.Mapped))));
            WriteElementStringRaw(@"DownloadEnabled", @"", System.Xml.XmlConvert.ToString(((bool)(o.DownloadEnabled))));
            // Same present-or-nil rule as ParentId: a null NewestEventId yields a nil tag, not a
            // missing element.
            if ((o.NewestEventId != null)) {
                WriteNullableStringLiteralRaw(@"NewestEventId", @"", System.Xml.XmlConvert.ToString(((long)(o.@NewestEventId))));
            }
            else {
                WriteNullTagLiteral(@"NewestEventId", @"");
            }
            WriteElementStringRaw(@"RootFolderId", @"", System.Xml.XmlConvert.ToString(((long)(o.RootFolderId))));
            WriteElementStringRaw(@"Shared", @"", System.Xml.XmlConvert.ToString(((bool)(o.Shared))));
            WriteElementStringRaw(@"RequiresStorageAuthentication", @"", System.Xml.XmlConvert.ToString(((bool)(o.RequiresStorageAuthentication))));
            WriteElementStringRaw(@"IsAuthenticated", @"", System.Xml.XmlConvert.ToString(((bool)(o.IsAuthenticated))));
            WriteElementString(@"RemoteWipeSyncpointPolicy", @"", Write3_RemoteWipeSyncpointPolicy(((global::Dordalor.Client.Rest.RemoteWipeSyncpointPolicy)(o.RemoteWipeSyncpointPolicy))));
            WriteElementString(@"ResharingPolicy", @"", Write4_SharedFolderResharingPolicy(((global::Dordalor.Client.Rest.SharedFolderResharingPolicy)(o.ResharingPolicy))));
            WriteElementString(@"ShareLinkPolicy", @"", Write5_ShareLinkPolicy(((global::Dordalor.Client.Rest.ShareLinkPolicy)(o.ShareLinkPolicy))));
            // Despite its bare name, this mapper converts the StoragePasswordComplexityPolicy
            // enum.
            WriteElementString(@"StoragePasswordComplexityPolicy", @"", Write6_Item(((global::Dordalor.Client.Rest.StoragePasswordComplexityPolicy)(o.StoragePasswordComplexityPolicy))));
            // The nested complexity object is passed with isNullable false, so when it is null no
            // StoragePasswordComplexity element is written at all.
            Write9_StoragePasswordComplexity(@"StoragePasswordComplexity", @"", ((global::Dordalor.Client.Rest.StoragePasswordComplexity)(o.StoragePasswordComplexity)), false, false);
            WriteElementString(@"OwnerEmailAddress", @"", ((string)(o.OwnerEmailAddress)));
            WriteElementString(@"OwnerFirstName", @"", ((string)(o.OwnerFirstName)));
            WriteElementString(@"OwnerLastName", @"", ((string)(o.OwnerLastName)));
            WriteElementStringRaw(@"OwnerId", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.OwnerId))));
            WriteElementStringRaw(@"OwnerCompanyId", @"", System.Xml.XmlConvert.ToString(((System.Guid)(o.OwnerCompanyId))));
            WriteElementString(@"OwnerCompanyName", @"", ((string)(o.OwnerCompanyName)));
            WriteElementString(@"StoragePasswordPolicy", @"", Write10_StoragePasswordPolicy(((global::Dordalor.Client.Rest.StoragePasswordPolicy)(o.StoragePasswordPolicy))));
            WriteElementString(@"ShareLinkExpirationPolicy", @"", Write11_ShareLinkExpirationPolicy(((global::Dordalor.Client.Rest.ShareLinkExpirationPolicy)(o.ShareLinkExpirationPolicy))));
            // The day count is an int and is written as plain invariant digits, with no range
            // check here.
            WriteElementStringRaw(@"ShareLinkExpireInDays", @"", System.Xml.XmlConvert.ToString(((int)(o.ShareLinkExpireInDays))));
            // SFSCreationPolicy accepts only Unknown, NotAllowed and Allowed; anything else
            // throws.
            WriteElementString(@"SFSCreationPolicy", @"", Write12_SFSCreationPolicy(((global::Dordalor.Client.Rest.SFSCreationPolicy)(o.SFSCreationPolicy))));
            WriteElementStringRaw(@"IsIrmEnabled", @"", System.Xml.XmlConvert.ToString(((bool)(o.IsIrmEnabled))));
            // A null SyncpointSize produces a nil element; a value such as 0 is written as "0", so
            // zero and unknown remain distinguishable.
            if ((o.SyncpointSize != null)) {
                WriteNullableStringLiteralRaw(@"SyncpointSize", @"", System.Xml.XmlConvert.ToString(((long)(o.@SyncpointSize))));
            }
            else {
                WriteNullTagLiteral(@"SyncpointSize", @"");
            }
            // A null VirtualPath is omitted like the other strings.
            WriteElementString(@"VirtualPath", @"", ((string)(o.VirtualPath)));
            WriteElementStringRaw(@"ImplicitlyMapped", @"", System.Xml.XmlConvert.ToString(((bool)(o.ImplicitlyMapped))));
            WriteElementStringRaw(@"RegionalOrchestrationLayerId", @"", System.Xml.XmlConvert.ToString(((long)(o.RegionalOrchestrationLayerId))));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Maps SFSCreationPolicy to its member name, throwing on unnamed values.
        /// </summary>
        private string Write12_SFSCreationPolicy(global::Dordalor.Client.Rest.SFSCreationPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.SFSCreationPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.SFSCreationPolicy.NotAllowed: s = @"NotAllowed"; break;
                case global::Dordalor.Client.Rest.SFSCreationPolicy.Allowed: s = @"Allowed"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.SFSCreationPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Maps ShareLinkExpirationPolicy to its member name, throwing on unnamed values.
        /// </summary>
        private string Write11_ShareLinkExpirationPolicy(global::Dordalor.Client.Rest.ShareLinkExpirationPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.ShareLinkExpirationPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.ShareLinkExpirationPolicy.Enabled: s = @"Enabled"; break;
                case global::Dordalor.Client.Rest.ShareLinkExpirationPolicy.Disabled: s = @"Disabled"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.ShareLinkExpirationPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Maps StoragePasswordPolicy to its member name, throwing on unnamed values.
        /// </summary>
        private string Write10_StoragePasswordPolicy(global::Dordalor.Client.Rest.StoragePasswordPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.StoragePasswordPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.StoragePasswordPolicy.Disabled: s = @"Disabled"; break;
                case global::Dordalor.Client.Rest.StoragePasswordPolicy.Enabled: s = @"Enabled"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.StoragePasswordPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Writes the nested password complexity settings; with isNullable false from its only
        /// caller, a null object is simply left out.
        /// </summary>
        private void Write9_StoragePasswordComplexity(string n, string ns, global::Dordalor.Client.Rest.StoragePasswordComplexity o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Dordalor.Client.Rest.StoragePasswordComplexity))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) WriteXsiType(@"StoragePasswordComplexity", @"");
            // Options is a flags value, so its mapper can return several names separated by
            // spaces.
            WriteElementString(@"Options", @"", Write7_PasswordComplexityOptions(((global::Dordalor.Client.Rest.PasswordComplexityOptions)(o.Options))));
            WriteElementStringRaw(@"MinimumLength", @"", System.Xml.XmlConvert.ToString(((int)(o.MinimumLength))));
            // A null MaximumLength means no upper bound is set and is written as a nil element;
            // MinimumLength is always a number.
            if ((o.MaximumLength != null)) {
                WriteNullableStringLiteralRaw(@"MaximumLength", @"", System.Xml.XmlConvert.ToString(((int)(o.@MaximumLength))));
            }
            else {
                WriteNullTagLiteral(@"MaximumLength", @"");
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Maps PasswordComplexityOptions, which is used as bit flags: single named values match a
        /// case directly, and combinations fall through to the flag decoder.
        /// </summary>
        private string Write7_PasswordComplexityOptions(global::Dordalor.Client.Rest.PasswordComplexityOptions v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.Number: s = @"Number"; break;
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.Lower: s = @"Lower"; break;
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.Upper: s = @"Upper"; break;
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.SpecialCharacter: s = @"SpecialCharacter"; break;
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.NumberOrSpecialCharacter: s = @"NumberOrSpecialCharacter"; break;
                case global::Dordalor.Client.Rest.PasswordComplexityOptions.NotDictionaryWord: s = @"NotDictionaryWord"; break;
                // FromEnum lists the name of each non-zero bit present in the value, separated by
                // spaces, e.g. 5 = 1|4 gives "Number Upper" and 24 = 8|16 gives "SpecialCharacter
                // NumberOrSpecialCharacter"; bits outside the table make it throw.
                default: s = FromEnum(((int)(v)), new string[] {
                            @"Unknown",
                            @"Number",
                            @"Lower",
                            @"Upper",
                            @"SpecialCharacter",
                            @"NumberOrSpecialCharacter",
                            @"NotDictionaryWord"}, new long[] {
                            0L,
                            1L,
                            2L,
                            4L,
                            8L,
                            16L,
                            32L}, @"Dordalor.Client.Rest.PasswordComplexityOptions"); break;
            }
            return s;
        }
        
        /// <summary>
        /// Maps StoragePasswordComplexityPolicy to Unknown, Disabled or Enabled, throwing on any
        /// other value.
        /// </summary>
        private string Write6_Item(global::Dordalor.Client.Rest.StoragePasswordComplexityPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.StoragePasswordComplexityPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.StoragePasswordComplexityPolicy.Disabled: s = @"Disabled"; break;
                case global::Dordalor.Client.Rest.StoragePasswordComplexityPolicy.Enabled: s = @"Enabled"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.StoragePasswordComplexityPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Maps ShareLinkPolicy to one of its five names; unlike the options flags, combined values
        /// are not decoded and throw.
        /// </summary>
        private string Write5_ShareLinkPolicy(global::Dordalor.Client.Rest.ShareLinkPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.ShareLinkPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.ShareLinkPolicy.DisallowAll: s = @"DisallowAll"; break;
                case global::Dordalor.Client.Rest.ShareLinkPolicy.InternalOnly: s = @"InternalOnly"; break;
                case global::Dordalor.Client.Rest.ShareLinkPolicy.AllowAll: s = @"AllowAll"; break;
                case global::Dordalor.Client.Rest.ShareLinkPolicy.IntendedOnly: s = @"IntendedOnly"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.ShareLinkPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Maps SharedFolderResharingPolicy to one of its four names, throwing on any other value.
        /// </summary>
        private string Write4_SharedFolderResharingPolicy(global::Dordalor.Client.Rest.SharedFolderResharingPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.SharedFolderResharingPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.SharedFolderResharingPolicy.DisallowAll: s = @"DisallowAll"; break;
                case global::Dordalor.Client.Rest.SharedFolderResharingPolicy.ExternalEditorOnly: s = @"ExternalEditorOnly"; break;
                case global::Dordalor.Client.Rest.SharedFolderResharingPolicy.AllowAll: s = @"AllowAll"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.SharedFolderResharingPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Maps RemoteWipeSyncpointPolicy to Unknown, Disabled or Enabled, throwing on any other
        /// value.
        /// </summary>
        private string Write3_RemoteWipeSyncpointPolicy(global::Dordalor.Client.Rest.RemoteWipeSyncpointPolicy v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Unknown: s = @"Unknown"; break;
                case global::Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Disabled: s = @"Disabled"; break;
                case global::Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Enabled: s = @"Enabled"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.RemoteWipeSyncpointPolicy");
            }
            return s;
        }
        
        /// <summary>
        /// Maps SharingPermission to its member name; shared by the Permission and
        /// EffectivePermission elements.
        /// </summary>
        private string Write2_SharingPermission(global::Dordalor.Client.Rest.SharingPermission v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.SharingPermission.None: s = @"None"; break;
                case global::Dordalor.Client.Rest.SharingPermission.ReadWrite: s = @"ReadWrite"; break;
                case global::Dordalor.Client.Rest.SharingPermission.Contributor: s = @"Contributor"; break;
                case global::Dordalor.Client.Rest.SharingPermission.ReadOnly: s = @"ReadOnly"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.SharingPermission");
            }
            return s;
        }
        
        /// <summary>
        /// Maps SyncPointType to its member name; there is no Unknown member here, so every value
        /// outside the six named ones throws.
        /// </summary>
        private string Write1_SyncPointType(global::Dordalor.Client.Rest.SyncPointType v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Rest.SyncPointType.MyDocuments: s = @"MyDocuments"; break;
                case global::Dordalor.Client.Rest.SyncPointType.MyMusic: s = @"MyMusic"; break;
                case global::Dordalor.Client.Rest.SyncPointType.MyPictures: s = @"MyPictures"; break;
                case global::Dordalor.Client.Rest.SyncPointType.Desktop: s = @"Desktop"; break;
                case global::Dordalor.Client.Rest.SyncPointType.Favorites: s = @"Favorites"; break;
                case global::Dordalor.Client.Rest.SyncPointType.Custom: s = @"Custom"; break;
                default: throw CreateInvalidEnumValueException(((long)(v)).ToString(System.Globalization.CultureInfo.InvariantCulture), @"Dordalor.Client.Rest.SyncPointType");
            }
            return s;
        }
        
        /// <summary>
        /// The base class requires this override; no read or write callbacks are registered, since
        /// every type here is written by the explicit methods above.
        /// </summary>
        protected override void InitCallbacks() {
        }
    }
}
