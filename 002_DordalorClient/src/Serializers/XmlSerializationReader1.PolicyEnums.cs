/*
 * Converts XML text into the client policy types of the Rest namespace. It has string-to-enum
 * switches, a flags parser backed by a cached name-to-value table, and three element readers that
 * build AdminPasswordComplexity, AdminIpRestriction and ClientUnhandledError objects. The element
 * readers share one pattern: optionally check xsi:type and xsi:nil, report stray attributes
 * through UnknownNode, then loop over child elements in any order and fill each property at most
 * once. Enum text found inside a reader goes to the matching converter, as Read51 does with
 * Read18. Each reader expects the XmlReader on its element's start tag and leaves it after the
 * matching end tag.
 */
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Serializers {
    public partial class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {
        /// <summary>
        /// Matches the text exactly and case-sensitively. Anything outside the four listed names,
        /// such as "strict" in lower case or a null string, falls to default and yields Unknown
        /// instead of throwing, so an unrecognized value never stops deserialization.
        /// </summary>
        Dordalor.Client.Rest.EnforceClientMemberActiveDirectoryPolicy Read58_Item(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.EnforceClientMemberActiveDirectoryPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.EnforceClientMemberActiveDirectoryPolicy.Disabled;
                case @"Liberal": return Dordalor.Client.Rest.EnforceClientMemberActiveDirectoryPolicy.Liberal;
                case @"Strict": return Dordalor.Client.Rest.EnforceClientMemberActiveDirectoryPolicy.Strict;
                default: return Dordalor.Client.Rest.EnforceClientMemberActiveDirectoryPolicy.Unknown;
            }
        }
        /// <summary>
        /// Uses the same exact-match pattern with three names. Because unmatched text also maps to
        /// Unknown, callers cannot tell a literal "Unknown" from an unrecognized value.
        /// </summary>
        Dordalor.Client.Rest.RemoteWipeEndpointPolicy Read57_RemoteWipeEndpointPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RemoteWipeEndpointPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RemoteWipeEndpointPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RemoteWipeEndpointPolicy.Enabled;
                default: return Dordalor.Client.Rest.RemoteWipeEndpointPolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts the same Unknown/Disabled/Enabled trio as the endpoint variant but returns a
        /// separate enum type, so the two cannot be swapped.
        /// </summary>
        Dordalor.Client.Rest.RemoteWipeUsersPolicy Read56_RemoteWipeUsersPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RemoteWipeUsersPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RemoteWipeUsersPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RemoteWipeUsersPolicy.Enabled;
                default: return Dordalor.Client.Rest.RemoteWipeUsersPolicy.Unknown;
            }
        }
        /// <summary>
        /// The only non-disabled name accepted here is "All": the text "Enabled", which most
        /// sibling converters take, falls through to Unknown.
        /// </summary>
        Dordalor.Client.Rest.BranchingPolicy Read55_BranchingPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.BranchingPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.BranchingPolicy.Disabled;
                case @"All": return Dordalor.Client.Rest.BranchingPolicy.All;
                default: return Dordalor.Client.Rest.BranchingPolicy.Unknown;
            }
        }
        /// <summary>
        /// Uses the three-name pattern; any other text, including null, gives Unknown.
        /// </summary>
        Dordalor.Client.Rest.RssNewsFeedPolicy Read54_RssNewsFeedPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RssNewsFeedPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RssNewsFeedPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RssNewsFeedPolicy.Enabled;
                default: return Dordalor.Client.Rest.RssNewsFeedPolicy.Unknown;
            }
        }
        /// <summary>
        /// Uses the three-name pattern; unmatched text gives Unknown rather than an exception.
        /// </summary>
        Dordalor.Client.Rest.RestrictWebsiteAccessPolicy Read53_RestrictWebsiteAccessPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RestrictWebsiteAccessPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RestrictWebsiteAccessPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RestrictWebsiteAccessPolicy.Enabled;
                default: return Dordalor.Client.Rest.RestrictWebsiteAccessPolicy.Unknown;
            }
        }
        /// <summary>
        /// Uses the three-name pattern; unmatched text gives Unknown rather than an exception.
        /// </summary>
        Dordalor.Client.Rest.RestrictMobileAccessPolicy Read52_RestrictMobileAccessPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RestrictMobileAccessPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RestrictMobileAccessPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RestrictMobileAccessPolicy.Enabled;
                default: return Dordalor.Client.Rest.RestrictMobileAccessPolicy.Unknown;
            }
        }
        /// <summary>
        /// Builds an AdminPasswordComplexity from the current element. It returns null for an
        /// xsi:nil element when isNullable is true, and throws when checkType is true and xsi:type
        /// names any other type.
        /// </summary>
        Dordalor.Client.Rest.AdminPasswordComplexity Read51_AdminPasswordComplexity(bool isNullable, bool checkType) {
            // xsi:type is fetched before ReadNull, because a nil element is consumed by ReadNull
            // and its attributes are gone afterwards.
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
                // The empty branch means "accepted": either no xsi:type was given or it names
                // exactly this type in the expected namespace. Names are compared by reference,
                // which works because the reader's name table atomizes them.
                if (xsiType == null || ((object)((object)xsiType.Name) == (object)((object)id122_AdminPasswordComplexity) && (object)((object)xsiType.Namespace) == (object)((object)id2_Item))) {
                }
                else
                    throw CreateUnknownTypeException(xsiType);
            }
            // A nil element yields null only after the type check, so a nil element carrying a
            // foreign xsi:type still throws.
            if (isNull) return null;
            Dordalor.Client.Rest.AdminPasswordComplexity o = new Dordalor.Client.Rest.AdminPasswordComplexity();
            // Holds one flag per child property: index 0 for the options, 1 for the minimum length
            // and 2 for the maximum length. A repeated element after the first no longer matches
            // and is sent to UnknownNode instead of overwriting the value.
            bool[] paramsRead = new bool[3];
            // The type maps no attributes, so every attribute except namespace declarations is
            // reported as unknown.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o);
                }
            }
            // Returns from the last attribute to the element itself so that IsEmptyElement and
            // ReadStartElement see the element node.
            Reader.MoveToElement();
            // A self-closing element has no children and no end tag; skipping it returns an object
            // with default property values.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // The iteration counter and the snapshot of ReaderCount let CheckReaderCount detect a
            // pass that did not advance the reader.
            int whileIterations1 = 0;
            int readerCount1 = ReaderCount;
            // Stops at this element's end tag or at the end of input; children may arrive in any
            // order.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Reference equality on LocalName and NamespaceURI relies on atomized strings,
                    // so an element in another namespace with the same local name does not match.
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id175_AdminPasswordComplexityOptions && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // The text is parsed as a flags list, so "Number Upper" becomes 1 | 4 = 5.
                        o.AdminPasswordComplexityOptions = Read18_PasswordComplexityOptions(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id176_Item && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // XmlConvert.ToInt32 throws FormatException for non-integer text and
                        // OverflowException outside the Int32 range, so bad input aborts the whole
                        // read.
                        o.AdminPasswordComplexityMinimumLength = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id177_Item && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Unlike the minimum, the maximum goes through a nullable-int helper
                        // called with isNullable true, so the property can stay unset.
                        o.AdminPasswordComplexityMaximumLength = Read19_NullableOfInt32(true);
                        paramsRead[2] = true;
                    }
                    else {
                        // Unexpected child elements, and repeats of ones already read, go to
                        // UnknownNode, which is given the list of expected names.
                        UnknownNode(o, ":AdminPasswordComplexityOptions, :AdminPasswordComplexityMinimumLength, :AdminPasswordComplexityMaximumLength");
                    }
                }
                else {
                    // Non-element content such as stray text is also passed to UnknownNode.
                    UnknownNode(o, ":AdminPasswordComplexityOptions, :AdminPasswordComplexityMinimumLength, :AdminPasswordComplexityMaximumLength");
                }
                // Skips whitespace and comments so the next loop check sees an element or the end
                // tag.
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations1, ref readerCount1);
            }
            // Consumes the closing tag, leaving the reader on the node after this element.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds the name-to-value table on first use and caches it for later calls. Every value
        /// is a distinct power of two except Unknown, so any combination of names yields a unique
        /// number.
        /// </summary>
        internal Hashtable PasswordComplexityOptionsValues {
            get {
                if (_PasswordComplexityOptionsValues == null) {
                    Hashtable h = new Hashtable();
                    // Unknown is 0, so listing it alongside other names adds nothing: "Unknown
                    // Lower" parses to 2.
                    h.Add(@"Unknown", ((long)0));
                    h.Add(@"Number", ((long)1));
                    h.Add(@"Lower", ((long)2));
                    h.Add(@"Upper", ((long)4));
                    h.Add(@"SpecialCharacter", ((long)8));
                    h.Add(@"NumberOrSpecialCharacter", ((long)16));
                    h.Add(@"NotDictionaryWord", ((long)32));
                    _PasswordComplexityOptionsValues = h;
                }
                return _PasswordComplexityOptionsValues;
            }
        }

        /// <summary>
        /// ToEnum splits the text on whitespace, looks up each name in the table and ORs the
        /// values; "Lower SpecialCharacter" gives 2 | 8 = 10. Unlike the switch converters, a name
        /// missing from the table makes ToEnum throw instead of mapping to Unknown.
        /// </summary>
        Dordalor.Client.Rest.PasswordComplexityOptions Read18_PasswordComplexityOptions(string s) {
            return (Dordalor.Client.Rest.PasswordComplexityOptions)System.Xml.Serialization.XmlSerializationReader.ToEnum(s, this.PasswordComplexityOptionsValues, @"global::Dordalor.Client.Rest.PasswordComplexityOptions");
        }

        /// <summary>
        /// This policy enum is separate from the flags read by Read18 and takes only the three-name
        /// pattern.
        /// </summary>
        Dordalor.Client.Rest.AdminPasswordComplexityPolicy Read50_AdminPasswordComplexityPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.AdminPasswordComplexityPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.AdminPasswordComplexityPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.AdminPasswordComplexityPolicy.Enabled;
                default: return Dordalor.Client.Rest.AdminPasswordComplexityPolicy.Unknown;
            }
        }
        /// <summary>
        /// Reads an AdminIpRestriction with the same nil, type and attribute handling as Read51 but
        /// only two child properties.
        /// </summary>
        Dordalor.Client.Rest.AdminIpRestriction Read49_AdminIpRestriction(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
                if (xsiType == null || ((object)((object)xsiType.Name) == (object)((object)id120_AdminIpRestriction) && (object)((object)xsiType.Namespace) == (object)((object)id2_Item))) {
                }
                else
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.AdminIpRestriction o = new Dordalor.Client.Rest.AdminIpRestriction();
            // Index 0 tracks AllowedIPs and index 1 tracks Message; a repeat of either goes to
            // UnknownNode.
            bool[] paramsRead = new bool[2];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o);
                }
            }
            Reader.MoveToElement();
            // A self-closing element returns the object with both strings left unset.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations1 = 0;
            int readerCount1 = ReaderCount;
            // Loops over children until the end tag or the end of input, in any order.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id178_AllowedIPs && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Stores the element text as-is; no address parsing or validation happens
                        // here.
                        o.AllowedIPs = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id179_Message && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.Message = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else {
                        // Anything other than the two expected children is reported with their
                        // names.
                        UnknownNode(o, ":AllowedIPs, :Message");
                    }
                }
                else {
                    UnknownNode(o, ":AllowedIPs, :Message");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations1, ref readerCount1);
            }
            // Consumes the closing tag of the restriction element.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Uses the three-name pattern; unmatched text gives Unknown.
        /// </summary>
        Dordalor.Client.Rest.AdminIpRestrictionPolicy Read48_AdminIpRestrictionPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.AdminIpRestrictionPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.AdminIpRestrictionPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.AdminIpRestrictionPolicy.Enabled;
                default: return Dordalor.Client.Rest.AdminIpRestrictionPolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts two folder layouts besides Unknown; any other text, case differences included,
        /// gives Unknown.
        /// </summary>
        Dordalor.Client.Rest.ReportExportOutputFolderPolicy Read47_ReportExportOutputFolderPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ReportExportOutputFolderPolicy.Unknown;
                case @"SingleVirtualFolder": return Dordalor.Client.Rest.ReportExportOutputFolderPolicy.SingleVirtualFolder;
                case @"SeparateVirtualFoldersByReportType": return Dordalor.Client.Rest.ReportExportOutputFolderPolicy.SeparateVirtualFoldersByReportType;
                default: return Dordalor.Client.Rest.ReportExportOutputFolderPolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts five names. "IntendedOnly" is valid here but falls to Unknown in the
        /// shared-folder and shareable-link converters.
        /// </summary>
        Dordalor.Client.Rest.ShareLinkPolicy Read14_ShareLinkPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareLinkPolicy.Unknown;
                case @"DisallowAll": return Dordalor.Client.Rest.ShareLinkPolicy.DisallowAll;
                case @"InternalOnly": return Dordalor.Client.Rest.ShareLinkPolicy.InternalOnly;
                case @"AllowAll": return Dordalor.Client.Rest.ShareLinkPolicy.AllowAll;
                case @"IntendedOnly": return Dordalor.Client.Rest.ShareLinkPolicy.IntendedOnly;
                default: return Dordalor.Client.Rest.ShareLinkPolicy.Unknown;
            }
        }
        /// <summary>
        /// The order of the cases does not matter in a switch; only the exact text decides the
        /// result.
        /// </summary>
        Dordalor.Client.Rest.ShareLinkExpirationPolicy Read15_ShareLinkExpirationPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Unknown;
                case @"Enabled": return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Enabled;
                case @"Disabled": return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Disabled;
                default: return Dordalor.Client.Rest.ShareLinkExpirationPolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts "Default" and "Complex", a single choice unlike the combinable flags parsed by
        /// Read18.
        /// </summary>
        Dordalor.Client.Rest.ShareLinkPasswordComplexity Read46_ShareLinkPasswordComplexity(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareLinkPasswordComplexity.Unknown;
                case @"Default": return Dordalor.Client.Rest.ShareLinkPasswordComplexity.Default;
                case @"Complex": return Dordalor.Client.Rest.ShareLinkPasswordComplexity.Complex;
                default: return Dordalor.Client.Rest.ShareLinkPasswordComplexity.Unknown;
            }
        }
        /// <summary>
        /// Uses the three-name pattern; unmatched text gives Unknown.
        /// </summary>
        Dordalor.Client.Rest.ShareLinkPasswordProtectedPolicy Read35_Item(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareLinkPasswordProtectedPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.ShareLinkPasswordProtectedPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.ShareLinkPasswordProtectedPolicy.Enabled;
                default: return Dordalor.Client.Rest.ShareLinkPasswordProtectedPolicy.Unknown;
            }
        }
        /// <summary>
        /// Uses the three-name pattern; unmatched text gives Unknown.
        /// </summary>
        Dordalor.Client.Rest.RemoteWipeSyncpointPolicy Read12_RemoteWipeSyncpointPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Unknown;
                case @"Disabled": return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Disabled;
                case @"Enabled": return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Enabled;
                default: return Dordalor.Client.Rest.RemoteWipeSyncpointPolicy.Unknown;
            }
        }
        /// <summary>
        /// "Included" and "Ignored" are the only meaningful values; anything else gives Unknown.
        /// </summary>
        Dordalor.Client.Rest.IncludeOwnerInFolderNamePolicy Read45_IncludeOwnerInFolderNamePolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.IncludeOwnerInFolderNamePolicy.Unknown;
                case @"Included": return Dordalor.Client.Rest.IncludeOwnerInFolderNamePolicy.Included;
                case @"Ignored": return Dordalor.Client.Rest.IncludeOwnerInFolderNamePolicy.Ignored;
                default: return Dordalor.Client.Rest.IncludeOwnerInFolderNamePolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts three sharing levels; "IntendedOnly" is not among them and would give Unknown.
        /// </summary>
        Dordalor.Client.Rest.SharedFolderPolicy Read44_SharedFolderPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.SharedFolderPolicy.Unknown;
                case @"DisallowAll": return Dordalor.Client.Rest.SharedFolderPolicy.DisallowAll;
                case @"InternalOnly": return Dordalor.Client.Rest.SharedFolderPolicy.InternalOnly;
                case @"AllowAll": return Dordalor.Client.Rest.SharedFolderPolicy.AllowAll;
                default: return Dordalor.Client.Rest.SharedFolderPolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts three machine-coverage names plus Unknown, with exact case.
        /// </summary>
        Dordalor.Client.Rest.ClientPreconfiguredPolicy Read43_ClientPreconfiguredPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ClientPreconfiguredPolicy.Unknown;
                case @"AllMachinesArePreconfigured": return Dordalor.Client.Rest.ClientPreconfiguredPolicy.AllMachinesArePreconfigured;
                case @"NoMachinesArePreconfigured": return Dordalor.Client.Rest.ClientPreconfiguredPolicy.NoMachinesArePreconfigured;
                case @"SomeMachinesArePreconfigured": return Dordalor.Client.Rest.ClientPreconfiguredPolicy.SomeMachinesArePreconfigured;
                default: return Dordalor.Client.Rest.ClientPreconfiguredPolicy.Unknown;
            }
        }
        /// <summary>
        /// Accepts the same three levels as the shared-folder converter but returns its own enum
        /// type.
        /// </summary>
        Dordalor.Client.Rest.ShareableLinkPolicy Read42_ShareableLinkPolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ShareableLinkPolicy.Unknown;
                case @"DisallowAll": return Dordalor.Client.Rest.ShareableLinkPolicy.DisallowAll;
                case @"InternalOnly": return Dordalor.Client.Rest.ShareableLinkPolicy.InternalOnly;
                case @"AllowAll": return Dordalor.Client.Rest.ShareableLinkPolicy.AllowAll;
                default: return Dordalor.Client.Rest.ShareableLinkPolicy.Unknown;
            }
        }
        /// <summary>
        /// "None" is a real value distinct from Unknown, so missing or unmatched text does not mean
        /// updates are off.
        /// </summary>
        Dordalor.Client.Rest.ClientAutoUpdatePolicy Read41_ClientAutoUpdatePolicy(string s) {
            switch (s) {
                case @"Unknown": return Dordalor.Client.Rest.ClientAutoUpdatePolicy.Unknown;
                case @"None": return Dordalor.Client.Rest.ClientAutoUpdatePolicy.None;
                case @"CriticalOnly": return Dordalor.Client.Rest.ClientAutoUpdatePolicy.CriticalOnly;
                case @"All": return Dordalor.Client.Rest.ClientAutoUpdatePolicy.All;
                default: return Dordalor.Client.Rest.ClientAutoUpdatePolicy.Unknown;
            }
        }
        /// <summary>
        /// Reads a ClientUnhandledError whose six children are all stored as raw strings, following
        /// the same nil, type and attribute handling as Read51.
        /// </summary>
        Dordalor.Client.Rest.ClientUnhandledError Read40_ClientUnhandledError(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
                if (xsiType == null || ((object)((object)xsiType.Name) == (object)((object)id26_ClientUnhandledError) && (object)((object)xsiType.Namespace) == (object)((object)id2_Item))) {
                }
                else
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.ClientUnhandledError o = new Dordalor.Client.Rest.ClientUnhandledError();
            // Indexes 0 to 5 follow SystemName, SystemVersion, ClientVersion, Token, ErrorSubject
            // and ErrorDetails; each is filled at most once.
            bool[] paramsRead = new bool[6];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o);
                }
            }
            Reader.MoveToElement();
            // A self-closing element yields an object with all six strings unset.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations1 = 0;
            int readerCount1 = ReaderCount;
            // Children may come in any order; the loop ends at the end tag or the end of input.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)Reader.LocalName == (object)id180_SystemName && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.SystemName = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id181_SystemVersion && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.SystemVersion = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id182_ClientVersion && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ClientVersion = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if (!paramsRead[3] && ((object)Reader.LocalName == (object)id9_Token && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        // Token is read as plain text like the other fields, with no decoding.
                        o.Token = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if (!paramsRead[4] && ((object)Reader.LocalName == (object)id183_ErrorSubject && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ErrorSubject = Reader.ReadElementString();
                        paramsRead[4] = true;
                    }
                    else if (!paramsRead[5] && ((object)Reader.LocalName == (object)id184_ErrorDetails && (object)Reader.NamespaceURI == (object)id2_Item)) {
                        o.ErrorDetails = Reader.ReadElementString();
                        paramsRead[5] = true;
                    }
                    else {
                        // An unexpected or repeated child element is reported together with the
                        // six expected names.
                        UnknownNode(o, ":SystemName, :SystemVersion, :ClientVersion, :Token, :ErrorSubject, :ErrorDetails");
                    }
                }
                else {
                    // Non-element content inside the error element goes to UnknownNode as well.
                    UnknownNode(o, ":SystemName, :SystemVersion, :ClientVersion, :Token, :ErrorSubject, :ErrorDetails");
                }
                Reader.MoveToContent();
                // Checks that this pass moved the reader before looping again.
                CheckReaderCount(ref whileIterations1, ref readerCount1);
            }
            // Consumes the closing tag and returns the filled object.
            ReadEndElement();
            return o;
        }
    }
}
