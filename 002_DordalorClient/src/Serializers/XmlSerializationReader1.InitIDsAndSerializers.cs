/*
 * Registers the element and type names this XML reader works with in its reader's name table, and
 * defines small serializer classes that route each root collection type to one fixed write method
 * and one fixed read method. InitIDs keeps the string that NameTable.Add returns for each name in
 * an id field, so the same instances can be reused for name checks against this Reader. The base
 * XmlSerializationReader calls InitIDs during its own initialization, after its XmlReader is
 * assigned, because InitIDs reads Reader.NameTable. Each serializer class first checks the root
 * element name in CanDeserialize. It then casts the reader or writer it is handed to
 * XmlSerializationReader1 or XmlSerializationWriter1 and calls a single method on it.
 */
namespace Dordalor.Client.Serializers {
	public partial class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {
		
		/// <summary>
		/// Fills every id field by adding its name to Reader.NameTable and keeping the returned
		/// string. XmlNameTable.Add returns one shared instance per distinct string, so a name read
		/// through the same table can be checked with a reference comparison against a field such
		/// as id4_User instead of a character-by-character compare. The order of the calls has no
		/// effect: adding a name that is already present returns the stored instance. If Reader is
		/// null, the first Add throws NullReferenceException and no field is set.
		/// </summary>
		protected override void InitIDs() {
			id5_ArrayOfUser = Reader.NameTable.Add("ArrayOfUser");
			id198_LastDownloadDateUtc = Reader.NameTable.Add("LastDownloadDateUtc");
			id171_WatermarkName = Reader.NameTable.Add("WatermarkName");
			id121_AdminPasswordComplexityPolicy = Reader.NameTable.Add("AdminPasswordComplexityPolicy");
			id126_BranchingPolicy = Reader.NameTable.Add("BranchingPolicy");
			id94_ActiveBytes = Reader.NameTable.Add("ActiveBytes");
			id260_Duration = Reader.NameTable.Add("Duration");
			id80_PolicySet = Reader.NameTable.Add("PolicySet");
			id17_ArrayOfFile = Reader.NameTable.Add("ArrayOfFile");
			id201_Filename = Reader.NameTable.Add("Filename");
			id123_RestrictMobileAccessPolicy = Reader.NameTable.Add("RestrictMobileAccessPolicy");
			id54_LastName = Reader.NameTable.Add("LastName");
			id131_IrmPolicy = Reader.NameTable.Add("IrmPolicy");
			// Lowercase "int" here and "string" in id35_string are stored like any other name.
			// Matching is case-sensitive, so they never match "Int" or "String".
			id58_int = Reader.NameTable.Add("int");
			id243_EffectivePermission = Reader.NameTable.Add("EffectivePermission");
			id75_FilteredTotal = Reader.NameTable.Add("FilteredTotal");
			id168_Enabled = Reader.NameTable.Add("Enabled");
			id251_MinimumLength = Reader.NameTable.Add("MinimumLength");
			// Several fields end in _Item instead of spelling the name they hold; for example,
			// this one holds "EnforceClientMemberActiveDirectoryPolicyDomains". To find the field
			// for a given name, search for the string literal, not the field name.
			id130_Item = Reader.NameTable.Add("EnforceClientMemberActiveDirectoryPolicyDomains");
			id104_Confirmed = Reader.NameTable.Add("Confirmed");
			id88_HeartBeatInterval = Reader.NameTable.Add("HeartBeatInterval");
			id164_ScreenCapturePermission = Reader.NameTable.Add("ScreenCapturePermission");
			id257_Interval = Reader.NameTable.Add("Interval");
			id55_Password = Reader.NameTable.Add("Password");
			id50_RevisionAge = Reader.NameTable.Add("RevisionAge");
			id220_Version = Reader.NameTable.Add("Version");
			id166_OfflineAccessPermission = Reader.NameTable.Add("OfflineAccessPermission");
			id69_Phone1 = Reader.NameTable.Add("Phone1");
			id202_Hash = Reader.NameTable.Add("Hash");
			id250_Options = Reader.NameTable.Add("Options");
			id184_ErrorDetails = Reader.NameTable.Add("ErrorDetails");
			id4_User = Reader.NameTable.Add("User");
			id225_IrmRmsOption = Reader.NameTable.Add("IrmRmsOption");
			id41_GroupSearchResult = Reader.NameTable.Add("GroupSearchResult");
			id49_Length = Reader.NameTable.Add("Length");
			id167_IrmOfflineAccessPermission = Reader.NameTable.Add("IrmOfflineAccessPermission");
			id185_SyncPointId = Reader.NameTable.Add("SyncPointId");
			id224_Default = Reader.NameTable.Add("Default");
			id19_ArrayOfFolder = Reader.NameTable.Add("ArrayOfFolder");
			id136_Item = Reader.NameTable.Add("BandwidthRestrictionUploadPolicy");
			id165_WatermarkPermission = Reader.NameTable.Add("WatermarkPermission");
			id247_Item = Reader.NameTable.Add("StoragePasswordComplexityPolicy");
			id144_Item = Reader.NameTable.Add("SilentOnboardDefaultLocationPolicy");
			id97_PreviousVersionBytes = Reader.NameTable.Add("PreviousVersionBytes");
			// "SyncpointId" here and "SyncPointId" in id185_SyncPointId differ only in letter
			// case, yet they become two separate atoms. An element spelled one way never compares
			// equal to the other field.
			id44_SyncpointId = Reader.NameTable.Add("SyncpointId");
			id199_LastDownloadIpAddress = Reader.NameTable.Add("LastDownloadIpAddress");
			id246_StoragePasswordPolicy = Reader.NameTable.Add("StoragePasswordPolicy");
			id143_Item = Reader.NameTable.Add("SilentOnboardDisplayTutorialScreensPolicy");
			id163_PrintPermission = Reader.NameTable.Add("PrintPermission");
			id155_RolePermissionsList = Reader.NameTable.Add("RolePermissionsList");
			id182_ClientVersion = Reader.NameTable.Add("ClientVersion");
			id239_PathToRoot = Reader.NameTable.Add("PathToRoot");
			id102_StorageCapacityInBytes = Reader.NameTable.Add("StorageCapacityInBytes");
			id145_Item = Reader.NameTable.Add("SilentOnboardWinDefaultLocationPolicy");
			id189_PasswordProtectPolicy = Reader.NameTable.Add("PasswordProtectPolicy");
			id173_CountryName = Reader.NameTable.Add("CountryName");
			id71_Phone3 = Reader.NameTable.Add("Phone3");
			id162_CopyPermission = Reader.NameTable.Add("CopyPermission");
			id78_MembersCount = Reader.NameTable.Add("MembersCount");
			id11_SyncPoint = Reader.NameTable.Add("SyncPoint");
			id36_EventServer = Reader.NameTable.Add("EventServer");
			id252_MaximumLength = Reader.NameTable.Add("MaximumLength");
			id91_Users = Reader.NameTable.Add("Users");
			id259_MappedSyncpointStatus = Reader.NameTable.Add("MappedSyncpointStatus");
			id181_SystemVersion = Reader.NameTable.Add("SystemVersion");
			id53_FirstName = Reader.NameTable.Add("FirstName");
			id40_GroupSearchFilter = Reader.NameTable.Add("GroupSearchFilter");
			id14_StorageEndpoint = Reader.NameTable.Add("StorageEndpoint");
			id72_Storage = Reader.NameTable.Add("Storage");
			id59_AccountType = Reader.NameTable.Add("AccountType");
			id150_Extension = Reader.NameTable.Add("Extension");
			id87_RestEndpointUrl = Reader.NameTable.Add("RestEndpointUrl");
			id21_ArrayOfEvent = Reader.NameTable.Add("ArrayOfEvent");
			id74_UnfiteredTotal = Reader.NameTable.Add("UnfiteredTotal");
			id204_LastWriteTimeUtc = Reader.NameTable.Add("LastWriteTimeUtc");
			id70_Phone2 = Reader.NameTable.Add("Phone2");
			id216_CompanyId = Reader.NameTable.Add("CompanyId");
			id48_Action = Reader.NameTable.Add("Action");
			id100_QuotaOwnership = Reader.NameTable.Add("QuotaOwnership");
			id248_StoragePasswordComplexity = Reader.NameTable.Add("StoragePasswordComplexity");
			id45_Id = Reader.NameTable.Add("Id");
			id10_Status = Reader.NameTable.Add("Status");
			id217_Active = Reader.NameTable.Add("Active");
			id138_Item = Reader.NameTable.Add("BandwidthRestrictionDownloadPolicy");
			id12_ArrayOfSyncPoint = Reader.NameTable.Add("ArrayOfSyncPoint");
			id23_ArrayOfLink = Reader.NameTable.Add("ArrayOfLink");
			id141_Item = Reader.NameTable.Add("SilentOnboardDisplayMachineScreenPolicy");
			id1_ArrayOfMachine = Reader.NameTable.Add("ArrayOfMachine");
			id65_City = Reader.NameTable.Add("City");
			id42_ArrayOfFileVersion = Reader.NameTable.Add("ArrayOfFileVersion");
			id149_DesktopShareLinkFlowPolicy = Reader.NameTable.Add("DesktopShareLinkFlowPolicy");
			id62_Address1 = Reader.NameTable.Add("Address1");
			id129_Item = Reader.NameTable.Add("EnforceClientMemberActiveDirectoryPolicy");
			id8_ArrayOfToken = Reader.NameTable.Add("ArrayOfToken");
			id99_UserId = Reader.NameTable.Add("UserId");
			id135_BandwidthRestrictionPolicy = Reader.NameTable.Add("BandwidthRestrictionPolicy");
			id93_Bearer = Reader.NameTable.Add("Bearer");
			id196_IsIrmProtected = Reader.NameTable.Add("IsIrmProtected");
			id186_VirtualPath = Reader.NameTable.Add("VirtualPath");
			id119_AdminIpRestrictionPolicy = Reader.NameTable.Add("AdminIpRestrictionPolicy");
			id83_Value = Reader.NameTable.Add("Value");
			id191_NumDownloads = Reader.NameTable.Add("NumDownloads");
			id85_Email = Reader.NameTable.Add("Email");
			id68_CountryId = Reader.NameTable.Add("CountryId");
			id193_LinkUsage = Reader.NameTable.Add("LinkUsage");
			id148_Item = Reader.NameTable.Add("SilentOnboardMacDefaultLocationValue");
			id30_Group = Reader.NameTable.Add("Group");
			id187_LandingPageUrl = Reader.NameTable.Add("LandingPageUrl");
			id66_State = Reader.NameTable.Add("State");
			id205_SyncPriority = Reader.NameTable.Add("SyncPriority");
			id241_SyncpointSize = Reader.NameTable.Add("SyncpointSize");
			id125_RssNewsFeedPolicy = Reader.NameTable.Add("RssNewsFeedPolicy");
			id22_Event = Reader.NameTable.Add("Event");
			id47_DataSourceName = Reader.NameTable.Add("DataSourceName");
			id27_Policy = Reader.NameTable.Add("Policy");
			id212_EventDate = Reader.NameTable.Add("EventDate");
			id110_IncludeOwnerInFolderNamePolicy = Reader.NameTable.Add("IncludeOwnerInFolderNamePolicy");
			id120_AdminIpRestriction = Reader.NameTable.Add("AdminIpRestriction");
			id108_ClientPreconfiguredPolicy = Reader.NameTable.Add("ClientPreconfiguredPolicy");
			id86_WebSocketEndpointUrl = Reader.NameTable.Add("WebSocketEndpointUrl");
			id43_FileVersion = Reader.NameTable.Add("FileVersion");
			id209_FolderId = Reader.NameTable.Add("FolderId");
			id235_Mapping = Reader.NameTable.Add("Mapping");
			id34_ArrayOfString = Reader.NameTable.Add("ArrayOfString");
			id16_GlobalFile = Reader.NameTable.Add("GlobalFile");
			id176_Item = Reader.NameTable.Add("AdminPasswordComplexityMinimumLength");
			id64_Address3 = Reader.NameTable.Add("Address3");
			id101_QuotaAllocationType = Reader.NameTable.Add("QuotaAllocationType");
			id203_CreationTimeUtc = Reader.NameTable.Add("CreationTimeUtc");
			id180_SystemName = Reader.NameTable.Add("SystemName");
			id254_Model = Reader.NameTable.Add("Model");
			id76_Entities = Reader.NameTable.Add("Entities");
			id240_LastEvent = Reader.NameTable.Add("LastEvent");
			id160_ViewPermission = Reader.NameTable.Add("ViewPermission");
			id132_FileExclusionPolicy = Reader.NameTable.Add("FileExclusionPolicy");
			id245_ResharingPolicy = Reader.NameTable.Add("ResharingPolicy");
			id142_Item = Reader.NameTable.Add("SilentOnboardDisplayCustomFolderScreenPolicy");
			id118_ReportExportOutputFolderPolicy = Reader.NameTable.Add("ReportExportOutputFolderPolicy");
			id98_DeletedBytes = Reader.NameTable.Add("DeletedBytes");
			id172_IrmPermission = Reader.NameTable.Add("IrmPermission");
			// "ID" here and "Id" in id45_Id are likewise distinct entries. A reference check
			// against id45_Id fails for an element named <ID>, so each spelling needs its own
			// field.
			id84_ID = Reader.NameTable.Add("ID");
			id46_UserName = Reader.NameTable.Add("UserName");
			id227_Url = Reader.NameTable.Add("Url");
			id157_RoleType = Reader.NameTable.Add("RoleType");
			id28_RemoteWipeEndpointConfirmation = Reader.NameTable.Add("RemoteWipeEndpointConfirmation");
			id177_Item = Reader.NameTable.Add("AdminPasswordComplexityMaximumLength");
			id161_EditPermission = Reader.NameTable.Add("EditPermission");
			id256_Download = Reader.NameTable.Add("Download");
			id223_UserStoragePasswordStatus = Reader.NameTable.Add("UserStoragePasswordStatus");
			id236_RemoteWipe = Reader.NameTable.Add("RemoteWipe");
			id169_DurationInDays = Reader.NameTable.Add("DurationInDays");
			id159_IrmPermissions = Reader.NameTable.Add("IrmPermissions");
			id197_IrmRoleType = Reader.NameTable.Add("IrmRoleType");
			id222_RequiresStorageAuthentication = Reader.NameTable.Add("RequiresStorageAuthentication");
			id57_Roles = Reader.NameTable.Add("Roles");
			id229_Mapped = Reader.NameTable.Add("Mapped");
			id127_RemoteWipeUsersPolicy = Reader.NameTable.Add("RemoteWipeUsersPolicy");
			id32_Quota = Reader.NameTable.Add("Quota");
			id92_HomeRolId = Reader.NameTable.Add("HomeRolId");
			id213_Files = Reader.NameTable.Add("Files");
			id73_Seats = Reader.NameTable.Add("Seats");
			id96_StorageEndpointId = Reader.NameTable.Add("StorageEndpointId");
			id77_GroupResult = Reader.NameTable.Add("GroupResult");
			id114_ShareLinkPasswordLength = Reader.NameTable.Add("ShareLinkPasswordLength");
			id2_Item = Reader.NameTable.Add("");
			id79_SharedFoldersCount = Reader.NameTable.Add("SharedFoldersCount");
			id258_RemoteWipeSyncpoints = Reader.NameTable.Add("RemoteWipeSyncpoints");
			id9_Token = Reader.NameTable.Add("Token");
			id175_AdminPasswordComplexityOptions = Reader.NameTable.Add("AdminPasswordComplexityOptions");
			id37_UserSuggestResult = Reader.NameTable.Add("UserSuggestResult");
			id152_GeoRestrictionPolicy = Reader.NameTable.Add("GeoRestrictionPolicy");
			id95_AvailableBytes = Reader.NameTable.Add("AvailableBytes");
			id170_IrmWatermarkPermission = Reader.NameTable.Add("IrmWatermarkPermission");
			id24_Link = Reader.NameTable.Add("Link");
			id231_DownloadEnabled = Reader.NameTable.Add("DownloadEnabled");
			id249_SFSCreationPolicy = Reader.NameTable.Add("SFSCreationPolicy");
			id140_SilentOnboardPolicy = Reader.NameTable.Add("SilentOnboardPolicy");
			id117_ShareLinkPolicy = Reader.NameTable.Add("ShareLinkPolicy");
			id13_ArrayOfStorageEndpoint = Reader.NameTable.Add("ArrayOfStorageEndpoint");
			id56_Disabled = Reader.NameTable.Add("Disabled");
			id7_Company = Reader.NameTable.Add("Company");
			id107_ShareableLinkPolicy = Reader.NameTable.Add("ShareableLinkPolicy");
			id153_GeoRestrictionCountryList = Reader.NameTable.Add("GeoRestrictionCountryList");
			id192_Groups = Reader.NameTable.Add("Groups");
			id139_Item = Reader.NameTable.Add("BandwidthRestrictionDownloadSize");
			id137_BandwidthRestrictionUploadSize = Reader.NameTable.Add("BandwidthRestrictionUploadSize");
			id105_MachineId = Reader.NameTable.Add("MachineId");
			id244_SyncPointPolicy = Reader.NameTable.Add("SyncPointPolicy");
			id51_DateAddedUtc = Reader.NameTable.Add("DateAddedUtc");
			id67_ZipCode = Reader.NameTable.Add("ZipCode");
			id35_string = Reader.NameTable.Add("string");
			id261_TransferableToken = Reader.NameTable.Add("TransferableToken");
			id190_SharedDateUtc = Reader.NameTable.Add("SharedDateUtc");
			id60_Name = Reader.NameTable.Add("Name");
			id156_IrmRolePermissions = Reader.NameTable.Add("IrmRolePermissions");
			id253_UploadEnabled = Reader.NameTable.Add("UploadEnabled");
			id242_EventServerId = Reader.NameTable.Add("EventServerId");
			id128_RemoteWipeEndpointPolicy = Reader.NameTable.Add("RemoteWipeEndpointPolicy");
			id151_SecureSendPolicy = Reader.NameTable.Add("SecureSendPolicy");
			id112_Item = Reader.NameTable.Add("ShareLinkPasswordProtectedPolicy");
			id89_RolUserPIIs = Reader.NameTable.Add("RolUserPIIs");
			id25_ArrayOfClientUnhandledError = Reader.NameTable.Add("ArrayOfClientUnhandledError");
			id211_Type = Reader.NameTable.Add("Type");
			id194_LinkExpirationPolicy = Reader.NameTable.Add("LinkExpirationPolicy");
			id61_Owner = Reader.NameTable.Add("Owner");
			id15_ArrayOfGlobalFile = Reader.NameTable.Add("ArrayOfGlobalFile");
			id133_ExclusionTypes = Reader.NameTable.Add("ExclusionTypes");
			id29_ArrayOfGroup = Reader.NameTable.Add("ArrayOfGroup");
			id228_RootFolderId = Reader.NameTable.Add("RootFolderId");
			id188_DownloadUrl = Reader.NameTable.Add("DownloadUrl");
			id195_LinkExpireInDays = Reader.NameTable.Add("LinkExpireInDays");
			id103_Members = Reader.NameTable.Add("Members");
			id214_Folders = Reader.NameTable.Add("Folders");
			id238_Children = Reader.NameTable.Add("Children");
			id219_StorageEndpointUrl = Reader.NameTable.Add("StorageEndpointUrl");
			id3_Machine = Reader.NameTable.Add("Machine");
			id234_Mappings = Reader.NameTable.Add("Mappings");
			id154_Country = Reader.NameTable.Add("Country");
			id206_LatestVersionId = Reader.NameTable.Add("LatestVersionId");
			id233_Permission = Reader.NameTable.Add("Permission");
			id147_Item = Reader.NameTable.Add("SilentOnboardMacDefaultLocationPolicy");
			// "Syncpoint" and "SyncPoint" (id11_SyncPoint) are separate atoms for the same reason.
			// Keep each literal exactly as the XML element spells it.
			id255_Syncpoint = Reader.NameTable.Add("Syncpoint");
			id18_File = Reader.NameTable.Add("File");
			id215_Description = Reader.NameTable.Add("Description");
			id106_ClientAutoUpdatePolicy = Reader.NameTable.Add("ClientAutoUpdatePolicy");
			id230_Path = Reader.NameTable.Add("Path");
			id237_Parent = Reader.NameTable.Add("Parent");
			id178_AllowedIPs = Reader.NameTable.Add("AllowedIPs");
			id116_ShareLinkExpireInDays = Reader.NameTable.Add("ShareLinkExpireInDays");
			id208_ThumbnailUrl = Reader.NameTable.Add("ThumbnailUrl");
			id134_FileExclusionType = Reader.NameTable.Add("FileExclusionType");
			id111_RemoteWipeSyncpointPolicy = Reader.NameTable.Add("RemoteWipeSyncpointPolicy");
			id210_ClientVersionId = Reader.NameTable.Add("ClientVersionId");
			id232_Shared = Reader.NameTable.Add("Shared");
			id207_Stored = Reader.NameTable.Add("Stored");
			id109_SharedFolderPolicy = Reader.NameTable.Add("SharedFolderPolicy");
			id124_RestrictWebsiteAccessPolicy = Reader.NameTable.Add("RestrictWebsiteAccessPolicy");
			id63_Address2 = Reader.NameTable.Add("Address2");
			id52_EmailAddress = Reader.NameTable.Add("EmailAddress");
			id200_FileId = Reader.NameTable.Add("FileId");
			id81_GroupGuid = Reader.NameTable.Add("GroupGuid");
			id146_Item = Reader.NameTable.Add("SilentOnboardWinDefaultLocationValue");
			id158_Permissions = Reader.NameTable.Add("Permissions");
			id122_AdminPasswordComplexity = Reader.NameTable.Add("AdminPasswordComplexity");
			id31_ArrayOfQuota = Reader.NameTable.Add("ArrayOfQuota");
			id33_PII = Reader.NameTable.Add("PII");
			id6_ArrayOfCompany = Reader.NameTable.Add("ArrayOfCompany");
			id221_SizeGb = Reader.NameTable.Add("SizeGb");
			id39_ArrayOfGroupSearchFilter = Reader.NameTable.Add("ArrayOfGroupSearchFilter");
			id179_Message = Reader.NameTable.Add("Message");
			id20_Folder = Reader.NameTable.Add("Folder");
			id226_ProtocolVersion = Reader.NameTable.Add("ProtocolVersion");
			id113_ShareLinkPasswordComplexity = Reader.NameTable.Add("ShareLinkPasswordComplexity");
			id174_ISO2 = Reader.NameTable.Add("ISO2");
			id115_ShareLinkExpirationPolicy = Reader.NameTable.Add("ShareLinkExpirationPolicy");
			id90_RolUserPII = Reader.NameTable.Add("RolUserPII");
			id82_Option = Reader.NameTable.Add("Option");
			id183_ErrorSubject = Reader.NameTable.Add("ErrorSubject");
			id26_ClientUnhandledError = Reader.NameTable.Add("ClientUnhandledError");
			id38_ArrayOfUserSuggestResult = Reader.NameTable.Add("ArrayOfUserSuggestResult");
			// Every field assigned above is set only here, so a new name added elsewhere stays
			// null until an Add call for it is placed in this method.
			id218_Urls = Reader.NameTable.Add("Urls");
		}
	}
	
	/// <summary>
	/// Binds the "ArrayOfGlobalFile" root to Write104_ArrayOfGlobalFile and
	/// Read107_ArrayOfGlobalFile. The class is sealed and declares no fields, so one instance
	/// carries no per-call state of its own. The numbers in the write and read method names differ,
	/// so in this and every class below the pairing is fixed by name and cannot be inferred from
	/// matching numbers.
	/// </summary>
	public sealed class ArrayOfGlobalFileSerializer : XmlSerializer1 {
		
		/// <summary>
		/// IsStartElement first moves to content, skipping whitespace, comments and processing
		/// instructions, and then tests for a start element with local name "ArrayOfGlobalFile" in
		/// the given namespace. For a document whose root is &lt;ArrayOfFile&gt; it returns false.
		/// Because of the move to content, the reader may be left further along than before the
		/// call.
		/// </summary>
		public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfGlobalFile", "");
		}
		
		/// <summary>
		/// A direct cast is used, so a writer of any other type throws InvalidCastException before
		/// anything is written. objectToSerialize is passed on still typed as object, and no type
		/// check happens here.
		/// </summary>
		protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write104_ArrayOfGlobalFile(objectToSerialize);
		}
		
		/// <summary>
		/// Returns whatever Read107_ArrayOfGlobalFile builds, boxed as object. A reader that is not
		/// an XmlSerializationReader1 throws InvalidCastException at the cast.
		/// </summary>
		protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read107_ArrayOfGlobalFile();
		}
	}
	
	/// <summary>
	/// Same shape as ArrayOfGlobalFileSerializer, bound to the "ArrayOfFile" root,
	/// Write105_ArrayOfFile and Read108_ArrayOfFile.
	/// </summary>
	public sealed class ArrayOfFileSerializer : XmlSerializer1 {
		
		/// <summary>
		/// The literal here holds the same text as id17_ArrayOfFile in InitIDs, but the two are
		/// separate strings, so renaming the root means editing both.
		/// </summary>
		public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfFile", "");
		}
		
		/// <summary>
		/// Only the cast writer's Write105_ArrayOfFile is called; an incompatible writer type fails
		/// at the cast before any output.
		/// </summary>
		protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write105_ArrayOfFile(objectToSerialize);
		}
		
		/// <summary>
		/// Casts the reader and returns the result of Read108_ArrayOfFile unchanged.
		/// </summary>
		protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read108_ArrayOfFile();
		}
	}
	
	/// <summary>
	/// Same shape again, for the "ArrayOfFolder" root, with Write106_ArrayOfFolder and
	/// Read109_ArrayOfFolder.
	/// </summary>
	public sealed class ArrayOfFolderSerializer : XmlSerializer1 {
		
		/// <summary>
		/// Returns true only when the first content node is an &lt;ArrayOfFolder&gt; start element
		/// in the given namespace; any other root, or no element at all, gives false.
		/// </summary>
		public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfFolder", "");
		}
		
		/// <summary>
		/// Forwards to Write106_ArrayOfFolder through a direct cast, which throws on a writer of
		/// another type.
		/// </summary>
		protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write106_ArrayOfFolder(objectToSerialize);
		}
		
		/// <summary>
		/// Returns the object built by Read109_ArrayOfFolder after casting the reader.
		/// </summary>
		protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read109_ArrayOfFolder();
		}
	}
	
	/// <summary>
	/// Same shape, for the "ArrayOfEvent" root, paired with Write107_ArrayOfEvent and
	/// Read110_ArrayOfEvent.
	/// </summary>
	public sealed class ArrayOfEventSerializer : XmlSerializer1 {
		
		/// <summary>
		/// The name passed here must match id21_ArrayOfEvent's text for this check and the reader's
		/// own name table to agree on the root.
		/// </summary>
		public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfEvent", "");
		}
		
		/// <summary>
		/// Hands the object to Write107_ArrayOfEvent unchanged; the cast fails with
		/// InvalidCastException for any other writer type.
		/// </summary>
		protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write107_ArrayOfEvent(objectToSerialize);
		}
		
		/// <summary>
		/// Casts the reader and returns what Read110_ArrayOfEvent produces.
		/// </summary>
		protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read110_ArrayOfEvent();
		}
	}
	
	/// <summary>
	/// Same shape, for the "ArrayOfLink" root, using Write108_ArrayOfLink and Read111_ArrayOfLink.
	/// </summary>
	public sealed class ArrayOfLinkSerializer : XmlSerializer1 {
		
		/// <summary>
		/// Checks for an &lt;ArrayOfLink&gt; start element in the given namespace after moving past
		/// non-content nodes, so the reader's position can change.
		/// </summary>
		public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfLink", "");
		}
		
		/// <summary>
		/// Forwards to Write108_ArrayOfLink through a direct cast, with the object passed still
		/// typed as object.
		/// </summary>
		protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write108_ArrayOfLink(objectToSerialize);
		}
		
		/// <summary>
		/// Returns the result of Read111_ArrayOfLink after casting the reader to
		/// XmlSerializationReader1.
		/// </summary>
		protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read111_ArrayOfLink();
		}
	}
}
