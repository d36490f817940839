/*
 * Turns XML input into client objects. Each public ReadNN method moves the shared Reader to the
 * root element, checks its local name and namespace against the cached idN strings by reference,
 * and then does one of two things: it hands a single-object root to a per-type routine such as
 * Read2_Machine, or it collects the repeated children of an ArrayOf root into a typed array. Array
 * roots follow one pattern: an xsi:nil root gives null, a self-closing root gives a zero-length
 * array, and otherwise items are appended through EnsureArrayIndex and trimmed with ShrinkArray. A
 * root element with the wrong name or namespace throws, while a non-element where the root should
 * be goes to UnknownNode and the method returns null. All methods share one Reader, so each call
 * consumes the root it parses.
 */
namespace Dordalor.Client.Serializers {
    using System;
    using System.Xml.Serialization;
    
    
    ///<remarks/>
    public partial class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {
        private System.Collections.Hashtable _PasswordComplexityOptionsValues;
        
        /// <summary>
        /// Name strings like this one are compared with Reader.LocalName by object reference, not
        /// by content. Each must therefore be the very instance the reader's name table hands back.
        /// An equal but separate string never matches, and the root is then rejected with an
        /// exception. This field is the root name accepted by Read100_ArrayOfUser.
        /// </summary>
        private string id5_ArrayOfUser;
        
        private string id198_LastDownloadDateUtc;
        
        private string id171_WatermarkName;
        
        private string id121_AdminPasswordComplexityPolicy;
        
        private string id126_BranchingPolicy;
        
        private string id94_ActiveBytes;
        
        private string id260_Duration;
        
        private string id80_PolicySet;
        
        /// <summary>
        /// Root name for Read108_ArrayOfFile; the children of that root must instead match
        /// id18_File.
        /// </summary>
        private string id17_ArrayOfFile;
        
        private string id201_Filename;
        
        private string id123_RestrictMobileAccessPolicy;
        
        private string id54_LastName;
        
        private string id131_IrmPolicy;
        
        private string id58_int;
        
        private string id243_EffectivePermission;
        
        private string id75_FilteredTotal;
        
        private string id168_Enabled;
        
        private string id251_MinimumLength;
        
        private string id130_Item;
        
        private string id104_Confirmed;
        
        private string id88_HeartBeatInterval;
        
        private string id164_ScreenCapturePermission;
        
        private string id257_Interval;
        
        private string id55_Password;
        
        private string id50_RevisionAge;
        
        private string id220_Version;
        
        private string id166_OfflineAccessPermission;
        
        private string id69_Phone1;
        
        private string id202_Hash;
        
        private string id250_Options;
        
        private string id184_ErrorDetails;
        
        /// <summary>
        /// Matched in two places: as the root name in Read99_User and as the item name inside
        /// Read100_ArrayOfUser.
        /// </summary>
        private string id4_User;
        
        private string id225_IrmRmsOption;
        
        private string id41_GroupSearchResult;
        
        private string id49_Length;
        
        private string id167_IrmOfflineAccessPermission;
        
        private string id185_SyncPointId;
        
        private string id224_Default;
        
        /// <summary>
        /// Root name for Read109_ArrayOfFolder; its items are matched against id20_Folder.
        /// </summary>
        private string id19_ArrayOfFolder;
        
        private string id136_Item;
        
        private string id165_WatermarkPermission;
        
        private string id247_Item;
        
        private string id144_Item;
        
        private string id97_PreviousVersionBytes;
        
        private string id44_SyncpointId;
        
        private string id199_LastDownloadIpAddress;
        
        private string id246_StoragePasswordPolicy;
        
        private string id143_Item;
        
        private string id163_PrintPermission;
        
        private string id155_RolePermissionsList;
        
        private string id182_ClientVersion;
        
        private string id239_PathToRoot;
        
        private string id102_StorageCapacityInBytes;
        
        private string id145_Item;
        
        private string id189_PasswordProtectPolicy;
        
        private string id173_CountryName;
        
        private string id71_Phone3;
        
        private string id162_CopyPermission;
        
        private string id78_MembersCount;
        
        /// <summary>
        /// Used both as the root name in Read104_SyncPoint and as the item name in
        /// Read105_ArrayOfSyncPoint. Changing it therefore affects both readers.
        /// </summary>
        private string id11_SyncPoint;
        
        private string id36_EventServer;
        
        private string id252_MaximumLength;
        
        private string id91_Users;
        
        private string id259_MappedSyncpointStatus;
        
        private string id181_SystemVersion;
        
        private string id53_FirstName;
        
        private string id40_GroupSearchFilter;
        
        /// <summary>
        /// Item name checked inside Read106_ArrayOfStorageEndpoint; children with any other name
        /// are skipped rather than read.
        /// </summary>
        private string id14_StorageEndpoint;
        
        private string id72_Storage;
        
        private string id59_AccountType;
        
        private string id150_Extension;
        
        private string id87_RestEndpointUrl;
        
        private string id21_ArrayOfEvent;
        
        private string id74_UnfiteredTotal;
        
        private string id204_LastWriteTimeUtc;
        
        private string id70_Phone2;
        
        private string id216_CompanyId;
        
        private string id48_Action;
        
        private string id100_QuotaOwnership;
        
        private string id248_StoragePasswordComplexity;
        
        private string id45_Id;
        
        /// <summary>
        /// Root name accepted by Read103_Status; any other element name there makes that method
        /// throw.
        /// </summary>
        private string id10_Status;
        
        private string id217_Active;
        
        private string id138_Item;
        
        /// <summary>
        /// Root name for Read105_ArrayOfSyncPoint, distinct from the item name id11_SyncPoint.
        /// </summary>
        private string id12_ArrayOfSyncPoint;
        
        private string id23_ArrayOfLink;
        
        private string id141_Item;
        
        /// <summary>
        /// Root name accepted by Read97_ArrayOfMachine; the children of that root must match
        /// id3_Machine instead.
        /// </summary>
        private string id1_ArrayOfMachine;
        
        private string id65_City;
        
        private string id42_ArrayOfFileVersion;
        
        private string id149_DesktopShareLinkFlowPolicy;
        
        private string id62_Address1;
        
        private string id129_Item;
        
        /// <summary>
        /// Root name for Read102_ArrayOfToken; its items are matched against id9_Token.
        /// </summary>
        private string id8_ArrayOfToken;
        
        private string id99_UserId;
        
        private string id135_BandwidthRestrictionPolicy;
        
        private string id93_Bearer;
        
        private string id196_IsIrmProtected;
        
        private string id186_VirtualPath;
        
        private string id119_AdminIpRestrictionPolicy;
        
        private string id83_Value;
        
        private string id191_NumDownloads;
        
        private string id85_Email;
        
        private string id68_CountryId;
        
        private string id193_LinkUsage;
        
        private string id148_Item;
        
        private string id30_Group;
        
        private string id187_LandingPageUrl;
        
        private string id66_State;
        
        private string id205_SyncPriority;
        
        private string id241_SyncpointSize;
        
        private string id125_RssNewsFeedPolicy;
        
        private string id22_Event;
        
        private string id47_DataSourceName;
        
        private string id27_Policy;
        
        private string id212_EventDate;
        
        private string id110_IncludeOwnerInFolderNamePolicy;
        
        private string id120_AdminIpRestriction;
        
        private string id108_ClientPreconfiguredPolicy;
        
        private string id86_WebSocketEndpointUrl;
        
        private string id43_FileVersion;
        
        private string id209_FolderId;
        
        private string id235_Mapping;
        
        private string id34_ArrayOfString;
        
        /// <summary>
        /// Item name inside Read107_ArrayOfGlobalFile; each match is read by Read34_GlobalFile.
        /// </summary>
        private string id16_GlobalFile;
        
        private string id176_Item;
        
        private string id64_Address3;
        
        private string id101_QuotaAllocationType;
        
        private string id203_CreationTimeUtc;
        
        private string id180_SystemName;
        
        private string id254_Model;
        
        private string id76_Entities;
        
        private string id240_LastEvent;
        
        private string id160_ViewPermission;
        
        private string id132_FileExclusionPolicy;
        
        private string id245_ResharingPolicy;
        
        private string id142_Item;
        
        private string id118_ReportExportOutputFolderPolicy;
        
        private string id98_DeletedBytes;
        
        private string id172_IrmPermission;
        
        private string id84_ID;
        
        private string id46_UserName;
        
        private string id227_Url;
        
        private string id157_RoleType;
        
        private string id28_RemoteWipeEndpointConfirmation;
        
        private string id177_Item;
        
        private string id161_EditPermission;
        
        private string id256_Download;
        
        private string id223_UserStoragePasswordStatus;
        
        private string id236_RemoteWipe;
        
        private string id169_DurationInDays;
        
        private string id159_IrmPermissions;
        
        private string id197_IrmRoleType;
        
        private string id222_RequiresStorageAuthentication;
        
        private string id57_Roles;
        
        private string id229_Mapped;
        
        private string id127_RemoteWipeUsersPolicy;
        
        private string id32_Quota;
        
        private string id92_HomeRolId;
        
        private string id213_Files;
        
        private string id73_Seats;
        
        private string id96_StorageEndpointId;
        
        private string id77_GroupResult;
        
        private string id114_ShareLinkPasswordLength;
        
        /// <summary>
        /// The namespace that every root and every array item is checked against. Like the names,
        /// it is compared with Reader.NamespaceURI by reference. An element with the right local
        /// name but a different namespace is treated as unknown: it throws at the root and is
        /// skipped inside an array.
        /// </summary>
        private string id2_Item;
        
        private string id79_SharedFoldersCount;
        
        private string id258_RemoteWipeSyncpoints;
        
        /// <summary>
        /// Item name inside Read102_ArrayOfToken; each matching child is passed to Read7_Token.
        /// </summary>
        private string id9_Token;
        
        private string id175_AdminPasswordComplexityOptions;
        
        private string id37_UserSuggestResult;
        
        private string id152_GeoRestrictionPolicy;
        
        private string id95_AvailableBytes;
        
        private string id170_IrmWatermarkPermission;
        
        private string id24_Link;
        
        private string id231_DownloadEnabled;
        
        private string id249_SFSCreationPolicy;
        
        private string id140_SilentOnboardPolicy;
        
        private string id117_ShareLinkPolicy;
        
        /// <summary>
        /// Root name for Read106_ArrayOfStorageEndpoint; its items are matched against
        /// id14_StorageEndpoint.
        /// </summary>
        private string id13_ArrayOfStorageEndpoint;
        
        private string id56_Disabled;
        
        /// <summary>
        /// Item name inside Read101_ArrayOfCompany; each matching child is read by Read4_Company.
        /// </summary>
        private string id7_Company;
        
        private string id107_ShareableLinkPolicy;
        
        private string id153_GeoRestrictionCountryList;
        
        private string id192_Groups;
        
        private string id139_Item;
        
        private string id137_BandwidthRestrictionUploadSize;
        
        private string id105_MachineId;
        
        private string id244_SyncPointPolicy;
        
        private string id51_DateAddedUtc;
        
        private string id67_ZipCode;
        
        private string id35_string;
        
        private string id261_TransferableToken;
        
        private string id190_SharedDateUtc;
        
        private string id60_Name;
        
        private string id156_IrmRolePermissions;
        
        private string id253_UploadEnabled;
        
        private string id242_EventServerId;
        
        private string id128_RemoteWipeEndpointPolicy;
        
        private string id151_SecureSendPolicy;
        
        private string id112_Item;
        
        private string id89_RolUserPIIs;
        
        private string id25_ArrayOfClientUnhandledError;
        
        private string id211_Type;
        
        private string id194_LinkExpirationPolicy;
        
        private string id61_Owner;
        
        /// <summary>
        /// Root name for Read107_ArrayOfGlobalFile; its children must match id16_GlobalFile.
        /// </summary>
        private string id15_ArrayOfGlobalFile;
        
        private string id133_ExclusionTypes;
        
        private string id29_ArrayOfGroup;
        
        private string id228_RootFolderId;
        
        private string id188_DownloadUrl;
        
        private string id195_LinkExpireInDays;
        
        private string id103_Members;
        
        private string id214_Folders;
        
        private string id238_Children;
        
        private string id219_StorageEndpointUrl;
        
        /// <summary>
        /// Used as the root name in Read98_Machine and as the item name inside
        /// Read97_ArrayOfMachine. Both places parse the element through Read2_Machine.
        /// </summary>
        private string id3_Machine;
        
        private string id234_Mappings;
        
        private string id154_Country;
        
        private string id206_LatestVersionId;
        
        private string id233_Permission;
        
        private string id147_Item;
        
        private string id255_Syncpoint;
        
        /// <summary>
        /// Item name inside Read108_ArrayOfFile; each matching child is passed to Read24_File.
        /// </summary>
        private string id18_File;
        
        private string id215_Description;
        
        private string id106_ClientAutoUpdatePolicy;
        
        private string id230_Path;
        
        private string id237_Parent;
        
        private string id178_AllowedIPs;
        
        private string id116_ShareLinkExpireInDays;
        
        private string id208_ThumbnailUrl;
        
        private string id134_FileExclusionType;
        
        private string id111_RemoteWipeSyncpointPolicy;
        
        private string id210_ClientVersionId;
        
        private string id232_Shared;
        
        private string id207_Stored;
        
        private string id109_SharedFolderPolicy;
        
        private string id124_RestrictWebsiteAccessPolicy;
        
        private string id63_Address2;
        
        private string id52_EmailAddress;
        
        private string id200_FileId;
        
        private string id81_GroupGuid;
        
        private string id146_Item;
        
        private string id158_Permissions;
        
        private string id122_AdminPasswordComplexity;
        
        private string id31_ArrayOfQuota;
        
        private string id33_PII;
        
        /// <summary>
        /// Root name for Read101_ArrayOfCompany; its children are matched against id7_Company.
        /// </summary>
        private string id6_ArrayOfCompany;
        
        private string id221_SizeGb;
        
        private string id39_ArrayOfGroupSearchFilter;
        
        private string id179_Message;
        
        /// <summary>
        /// Item name inside Read109_ArrayOfFolder; each matching child is read by Read26_Folder.
        /// </summary>
        private string id20_Folder;
        
        private string id226_ProtocolVersion;
        
        private string id113_ShareLinkPasswordComplexity;
        
        private string id174_ISO2;
        
        private string id115_ShareLinkExpirationPolicy;
        
        private string id90_RolUserPII;
        
        private string id82_Option;
        
        private string id183_ErrorSubject;
        
        private string id26_ClientUnhandledError;
        
        private string id38_ArrayOfUserSuggestResult;
        
        private string id218_Urls;
        
        ///<remarks/>
        public object Read97_ArrayOfMachine() {
            // The result starts as null, so the non-element path below returns null without
            // assigning anything.
            object o = null;
            // MoveToContent skips whitespace, comments and processing instructions. Markup like
            // that before the root is therefore passed over and not treated as an unknown node.
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // Both tests compare object references rather than string contents; see the note
                // on the name fields.
                if ((((object)(this.Reader.LocalName) == (object)this.id1_ArrayOfMachine) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    // a_0 is a growing buffer and ca_0 counts its filled slots. The buffer can be
                    // longer than ca_0, which is why the result is trimmed with ShrinkArray at the
                    // end.
                    Dordalor.Client.Rest.Machine[] a_0;
                    int ca_0;
                    // For an element marked xsi:nil, ReadNull returns true and consumes that
                    // element, so the else branch must not read it again.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        // A self-closing root has no end tag to match, so it is skipped whole and
                        // the buffer stays null. ShrinkArray below turns that null buffer into a
                        // zero-length array, not null.
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            // Steps past the start tag so the loop begins on the first child or on
                            // the closing tag.
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            // Loops until the array's closing tag, or until the input runs out
                            // (NodeType None), so truncated input ends the loop instead of
                            // spinning.
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only children with the Machine name in the expected
                                    // namespace become items. Anything else, including text
                                    // between items, goes to UnknownNode and is skipped, so the
                                    // item count can be lower than the number of child nodes.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id3_Machine) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        // EnsureArrayIndex returns the same buffer while index
                                        // ca_0 fits and a larger copy when it does not. For
                                        // instance, with a 32-slot buffer, the 33rd Machine (ca_0
                                        // = 32) forces a copy into a bigger array.
                                        a_0 = ((Dordalor.Client.Rest.Machine[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Machine))));
                                        // The post-increment stores at the old count and then
                                        // advances it, so after each item ca_0 equals the number
                                        // of items read.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.Machine)(this.Read2_Machine(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":Machine");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":Machine");
                                }
                                // Moves to the next content node after each child so the loop
                                // condition tests a real element or end tag.
                                this.Reader.MoveToContent();
                                // Lets the base class notice when iterations stop advancing the
                                // reader, instead of looping without end on malformed input.
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            // Consumes the closing tag of the array. This is reached only for
                            // non-empty roots, since the self-closing case was skipped above.
                            this.ReadEndElement();
                        }
                        // Trims to exactly ca_0 items with isNullable false. A null buffer from a
                        // self-closing root becomes an empty array, and, say, 3 items in a larger
                        // buffer become a 3-element array.
                        o = ((Dordalor.Client.Rest.Machine[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Machine), false)));
                    }
                    else {
                        // The nil case passes isNullable true, so the null buffer comes back as a
                        // null result. Callers thus see null for an xsi:nil root but an empty
                        // array for a self-closing one.
                        a_0 = null;
                        ca_0 = 0;
                        o = ((Dordalor.Client.Rest.Machine[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Machine), true)));
                    }
                }
                else {
                    // A root element with any other name or namespace is an error, not an unknown
                    // node, so the caller gets an exception rather than null.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // A non-element where the root should be is reported and skipped; the method then
                // returns the initial null.
                this.UnknownNode(null, ":ArrayOfMachine");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read98_Machine() {
            // Left unassigned on purpose, because every branch below either assigns it or throws.
            object o;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id3_Machine) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    // Delegates the element's attributes and content to Read2_Machine, the same
                    // routine used for items of Read97_ArrayOfMachine. This method only checks
                    // which root is present.
                    o = this.Read2_Machine(true, true);
                }
                else {
                    // A wrong element name throws, unlike the non-element case below, which only
                    // yields null.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // Non-element nodes are reported and skipped, and the caller gets null, matching
                // the behaviour of the array readers.
                this.UnknownNode(null, ":Machine");
                o = null;
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read99_User() {
            object o;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id4_User) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    // Uses Read6_User, the same routine as the items of Read100_ArrayOfUser, so a
                    // lone User root and a User inside an array are parsed identically.
                    o = this.Read6_User(true, true);
                }
                else {
                    // Any element other than User in the expected namespace is rejected with an
                    // exception.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // A non-element node leaves no User to read, so it is skipped and null is
                // returned.
                this.UnknownNode(null, ":User");
                o = null;
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read100_ArrayOfUser() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id5_ArrayOfUser) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.User[] a_0;
                    int ca_0;
                    // An xsi:nil root skips the collection loop entirely and ends in the null
                    // result below.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        // A self-closing root yields an empty User array, because the null buffer
                        // is later shrunk with isNullable false.
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            // Stops at the array's end tag or at end of input; elements with other
                            // names are skipped, not read.
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    if ((((object)(this.Reader.LocalName) == (object)this.id4_User) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        // Grows the buffer only when ca_0 reaches its length, so
                                        // most items are stored without copying.
                                        a_0 = ((Dordalor.Client.Rest.User[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.User))));
                                        // Stores the parsed User at index ca_0 and then increments
                                        // the count used for trimming.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.User)(this.Read6_User(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":User");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":User");
                                }
                                this.Reader.MoveToContent();
                                // Called once per pass so the base class can detect a loop that
                                // has stopped consuming input.
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // Returns exactly ca_0 Users. The buffer is never handed out untrimmed, so
                        // callers never see trailing null slots.
                        o = ((Dordalor.Client.Rest.User[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.User), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        // Passing true here is what makes xsi:nil produce null instead of an empty
                        // array.
                        o = ((Dordalor.Client.Rest.User[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.User), true)));
                    }
                }
                else {
                    // The root itself must be ArrayOfUser in the expected namespace; otherwise the
                    // caller gets an exception.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfUser");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read101_ArrayOfCompany() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id6_ArrayOfCompany) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.Company[] a_0;
                    int ca_0;
                    // Same three outcomes as the other array readers: null for xsi:nil, an empty
                    // array for a self-closing root, and the matching children otherwise.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // A child counts as an item only if both its name and its
                                    // namespace match. A Company element in a different namespace
                                    // is skipped through UnknownNode.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id7_Company) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        // The buffer may be reallocated here, so a_0 must be
                                        // reassigned before indexing into it.
                                        a_0 = ((Dordalor.Client.Rest.Company[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Company))));
                                        // Each Company is read in full by Read4_Company before the
                                        // loop looks at the next node.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.Company)(this.Read4_Company(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":Company");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":Company");
                                }
                                this.Reader.MoveToContent();
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // Trimming with isNullable false guarantees a non-null array for any root
                        // that was not nil.
                        o = ((Dordalor.Client.Rest.Company[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Company), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        o = ((Dordalor.Client.Rest.Company[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Company), true)));
                    }
                }
                else {
                    // A mismatched root throws, while mismatched children inside a valid root are
                    // only skipped.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfCompany");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read102_ArrayOfToken() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id8_ArrayOfToken) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.Token[] a_0;
                    int ca_0;
                    // The nil check happens before IsEmptyElement, so a self-closing root carrying
                    // xsi:nil gives null rather than an empty array.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Children must match the Token name; for example, a root
                                    // holding two Token elements and one other element produces a
                                    // two-element array.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id9_Token) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        // Reallocation through EnsureArrayIndex keeps earlier
                                        // Tokens, since the larger buffer is a copy of the old
                                        // one.
                                        a_0 = ((Dordalor.Client.Rest.Token[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Token))));
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.Token)(this.Read7_Token(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":Token");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":Token");
                                }
                                this.Reader.MoveToContent();
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            // Consumes the end tag so the reader stands after the whole array when
                            // the method returns.
                            this.ReadEndElement();
                        }
                        // The cast back to Token[] is valid because both EnsureArrayIndex and
                        // ShrinkArray are given the Token element type.
                        o = ((Dordalor.Client.Rest.Token[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Token), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        o = ((Dordalor.Client.Rest.Token[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Token), true)));
                    }
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfToken");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read103_Status() {
            object o;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id10_Status) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    // Read8_Status parses the element; the return value is whatever that routine
                    // produces for it.
                    o = this.Read8_Status(true, true);
                }
                else {
                    // Only a Status root in the expected namespace is accepted; any other element
                    // name ends in an exception.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // Reports the stray non-element and returns null so the caller can tell that no
                // Status was read.
                this.UnknownNode(null, ":Status");
                o = null;
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read104_SyncPoint() {
            object o;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id11_SyncPoint) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    // Read29_SyncPoint also reads each item of Read105_ArrayOfSyncPoint, so both
                    // entry points share one parsing rule.
                    o = this.Read29_SyncPoint(true, true);
                }
                else {
                    // A different root element is an error here, even if it would be a valid item
                    // elsewhere.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":SyncPoint");
                o = null;
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read105_ArrayOfSyncPoint() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id12_ArrayOfSyncPoint) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.SyncPoint[] a_0;
                    int ca_0;
                    // ReadNull consumes a nil root, which is why the nil branch below builds its
                    // result without touching the reader.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Each child is tested against the SyncPoint name again; the
                                    // same string also served as the root test in
                                    // Read104_SyncPoint.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id11_SyncPoint) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        a_0 = ((Dordalor.Client.Rest.SyncPoint[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.SyncPoint))));
                                        // Read29_SyncPoint consumes the whole child element, so
                                        // the loop resumes on the node after it.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.SyncPoint)(this.Read29_SyncPoint(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":SyncPoint");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":SyncPoint");
                                }
                                this.Reader.MoveToContent();
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // Trims to the count of SyncPoints actually stored; skipped children leave
                        // no gaps.
                        o = ((Dordalor.Client.Rest.SyncPoint[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.SyncPoint), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        // Same nil rule as the other arrays: a null result, not an empty array.
                        o = ((Dordalor.Client.Rest.SyncPoint[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.SyncPoint), true)));
                    }
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfSyncPoint");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read106_ArrayOfStorageEndpoint() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id13_ArrayOfStorageEndpoint) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    // The element type comes from the Storage sub-namespace; the same type must be
                    // passed to EnsureArrayIndex and ShrinkArray so the casts to StorageEndpoint[]
                    // succeed.
                    Dordalor.Client.Rest.Storage.StorageEndpoint[] a_0;
                    int ca_0;
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only StorageEndpoint children in the expected namespace
                                    // become items; other children are reported and skipped.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id14_StorageEndpoint) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        a_0 = ((Dordalor.Client.Rest.Storage.StorageEndpoint[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Storage.StorageEndpoint))));
                                        // Read33_StorageEndpoint reads each endpoint in full
                                        // before the loop continues.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.Storage.StorageEndpoint)(this.Read33_StorageEndpoint(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":StorageEndpoint");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":StorageEndpoint");
                                }
                                this.Reader.MoveToContent();
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // An ArrayOfStorageEndpoint root that was not nil always yields an array,
                        // possibly of length zero.
                        o = ((Dordalor.Client.Rest.Storage.StorageEndpoint[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Storage.StorageEndpoint), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        o = ((Dordalor.Client.Rest.Storage.StorageEndpoint[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Storage.StorageEndpoint), true)));
                    }
                }
                else {
                    // A wrong root name throws, while a non-element root position only gives null.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfStorageEndpoint");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read107_ArrayOfGlobalFile() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id15_ArrayOfGlobalFile) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.GlobalFile[] a_0;
                    int ca_0;
                    // A nil root goes to the else branch, which returns null without reading
                    // further.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // GlobalFile children in the expected namespace are kept; for
                                    // instance, three such children give a three-element array.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id16_GlobalFile) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        a_0 = ((Dordalor.Client.Rest.GlobalFile[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.GlobalFile))));
                                        // Read34_GlobalFile parses each item, and ca_0 advances
                                        // once per stored item.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.GlobalFile)(this.Read34_GlobalFile(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":GlobalFile");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":GlobalFile");
                                }
                                this.Reader.MoveToContent();
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // Shrinks the buffer to ca_0 GlobalFiles, or to an empty array when the
                        // root was self-closing.
                        o = ((Dordalor.Client.Rest.GlobalFile[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.GlobalFile), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        o = ((Dordalor.Client.Rest.GlobalFile[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.GlobalFile), true)));
                    }
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfGlobalFile");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read108_ArrayOfFile() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id17_ArrayOfFile) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.File[] a_0;
                    int ca_0;
                    // The nil branch returns null and the non-nil branch returns an array, so
                    // callers need to handle both.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Children are matched by the File name in the expected
                                    // namespace; any other child is skipped and adds no entry.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id18_File) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        // EnsureArrayIndex is called before every store, so index
                                        // ca_0 is always inside the buffer.
                                        a_0 = ((Dordalor.Client.Rest.File[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.File))));
                                        // Read24_File reads each matching child element in full.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.File)(this.Read24_File(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":File");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":File");
                                }
                                this.Reader.MoveToContent();
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // Trims to exactly the Files read, dropping unused buffer slots.
                        o = ((Dordalor.Client.Rest.File[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.File), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        o = ((Dordalor.Client.Rest.File[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.File), true)));
                    }
                }
                else {
                    // An element root with another name or namespace throws rather than being
                    // skipped.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, ":ArrayOfFile");
            }
            return ((object)(o));
        }
        
        ///<remarks/>
        public object Read109_ArrayOfFolder() {
            object o = null;
            this.Reader.MoveToContent();
            if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if ((((object)(this.Reader.LocalName) == (object)this.id19_ArrayOfFolder) 
                            && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                    Dordalor.Client.Rest.Folder[] a_0;
                    int ca_0;
                    // As in every array reader, xsi:nil is checked first and leads to a null
                    // result.
                    if ((this.ReadNull() == false)) {
                        a_0 = null;
                        ca_0 = 0;
                        // A self-closing root is skipped whole; the still-null buffer becomes an
                        // empty Folder array below.
                        if ((this.Reader.IsEmptyElement == true)) {
                            this.Reader.Skip();
                        }
                        else {
                            this.Reader.ReadStartElement();
                            this.Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = this.ReaderCount;
                            while (((this.Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                        && (this.Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                if ((this.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Folder children in the expected namespace are stored; other
                                    // nodes are reported and skipped.
                                    if ((((object)(this.Reader.LocalName) == (object)this.id20_Folder) 
                                                && ((object)(this.Reader.NamespaceURI) == (object)this.id2_Item))) {
                                        a_0 = ((Dordalor.Client.Rest.Folder[])(this.EnsureArrayIndex(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Folder))));
                                        // Read26_Folder reads each Folder, and the post-increment
                                        // keeps ca_0 equal to the number stored.
                                        a_0[ca_0++] = ((Dordalor.Client.Rest.Folder)(this.Read26_Folder(true, true)));
                                    }
                                    else {
                                        this.UnknownNode(null, ":Folder");
                                    }
                                }
                                else {
                                    this.UnknownNode(null, ":Folder");
                                }
                                this.Reader.MoveToContent();
                                // Checked once per pass so the loop cannot keep repeating without
                                // consuming input.
                                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            this.ReadEndElement();
                        }
                        // Returns a Folder array trimmed to ca_0 entries; for example, five Folder
                        // children give a five-element array.
                        o = ((Dordalor.Client.Rest.Folder[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Folder), false)));
                    }
                    else {
                        a_0 = null;
                        ca_0 = 0;
                        // A nil root produces null here, in contrast to the empty array from a
                        // self-closing root.
                        o = ((Dordalor.Client.Rest.Folder[])(this.ShrinkArray(((System.Array)(a_0)), ca_0, typeof(Dordalor.Client.Rest.Folder), true)));
                    }
                }
                else {
                    // A root element with the wrong name or namespace raises an exception.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // A non-element where the root should be is reported and skipped, and the method
                // returns null.
                this.UnknownNode(null, ":ArrayOfFolder");
            }
            return ((object)(o));
        }
    }
}
