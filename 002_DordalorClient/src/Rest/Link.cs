using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public partial class Link : RestEntity
    {
        /// <summary>
        /// A share link: where it points, how it is protected and who used it. Token, the URLs and
        /// Message are plain strings with no checks on read.
        /// </summary>
        [DataMember(Order = 0)]
        public string Token;

        [DataMember(Order = 1)]
        public long SyncPointId;

        [DataMember(Order = 2)]
        public string VirtualPath;

        [DataMember(Order = 3)]
        public string LandingPageUrl;

        [DataMember(Order = 4)]
        public string DownloadUrl;

        [DataMember(Order = 5)]
        public ShareLinkPolicy ShareLinkPolicy;

        [DataMember(Order = 6)]
        public ShareLinkPasswordProtectedPolicy PasswordProtectPolicy;

        /// <summary>
        /// Held as a SecureString rather than a string. It is read with
        /// ReadElementContentAsReadonlySecureString and written through the SecureString overload
        /// of WriteElement.
        /// </summary>
        [DataMember(Order = 7)]
        public SecureString Password;

        [DataMember(Order = 8)]
        public string Message;

        [DataMember(Order = 9)]
        public File File;

        /// <summary>
        /// Parsed by XmlReader from the element text. This class does not change its Kind.
        /// </summary>
        [DataMember(Order = 10)]
        public DateTime SharedDateUtc;

        [DataMember(Order = 11)]
        public int NumDownloads;

        [DataMember(Order = 12)]
        public User[] Users;

        [DataMember(Order = 13)]
        public Group[] Groups;

        /// <summary>
        /// The field shares its name with its type. In the reader, new LinkUsage(r) still names the
        /// type, because C# allows only a type after new.
        /// </summary>
        [DataMember(Order = 14)]
        public LinkUsage[] LinkUsage;

        [DataMember(Order = 15)]
        public ShareLinkExpirationPolicy LinkExpirationPolicy;

        /// <summary>
        /// A count of days, read and written as given with no range check. Nothing here ties it to
        /// LinkExpirationPolicy.
        /// </summary>
        [DataMember(Order = 16)]
        public int LinkExpireInDays;

        [DataMember(Order = 17)]
        public bool IsIrmProtected;

        [DataMember(Order = 18)]
        public IrmRoleType IrmRoleType;

        [DataMember(Order = 19)]
        public ShareLinkType ShareType;

        [DataMember(Order = 20)]
        public LinkPermissionType LinkPermissionType;

        [DataMember(Order = 21)]
        public ShareResourceType ShareResourceType;

        /// <summary>
        /// For building a link in code; the base gets no reader.
        /// </summary>
        public Link()
            : base(null)
        {
        }

        public Link(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each handler consumes its own element. Users, Groups and LinkUsage expect items
            // named "User", "Group" and "LinkUsage". Absent elements keep their defaults: null
            // references, zero counts, false flags, the enums' zero values and DateTime.MinValue.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Token", () => Token = xmlReader.ReadElementContentAsString()},
                {"SyncPointId", () => SyncPointId = xmlReader.ReadElementContentAsLong()},
                {"VirtualPath", () => VirtualPath = xmlReader.ReadElementContentAsString()},
                {"LandingPageUrl", () => LandingPageUrl = xmlReader.ReadElementContentAsString()},
                {"DownloadUrl", () => DownloadUrl = xmlReader.ReadElementContentAsString()},
                {"ShareLinkPolicy", () => ShareLinkPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkPolicy>()},
                {"PasswordProtectPolicy", () => PasswordProtectPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkPasswordProtectedPolicy>()},
                {"Password", () => Password = xmlReader.ReadElementContentAsReadonlySecureString()},
                {"Message", () => Message = xmlReader.ReadElementContentAsString()},
                {"File", () => File = new File(xmlReader)},
                {"SharedDateUtc", () => SharedDateUtc = xmlReader.ReadElementContentAsDateTime()},
                {"NumDownloads", () => NumDownloads = xmlReader.ReadElementContentAsInt()},
                {"Users", () => Users = ReadEntities(xmlReader, "User", r => new User(r))},
                {"Groups", () => Groups = ReadEntities(xmlReader, "Group", r => new Group(r))},
                {"LinkUsage", () => LinkUsage = ReadEntities(xmlReader, "LinkUsage", r => new LinkUsage(r))},
                {"LinkExpirationPolicy", () => LinkExpirationPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkExpirationPolicy>()},
                {"LinkExpireInDays", () => LinkExpireInDays = xmlReader.ReadElementContentAsInt()},
                {"IsIrmProtected", () => IsIrmProtected = xmlReader.ReadElementContentAsBoolean()},
                {"IrmRoleType", () => IrmRoleType = xmlReader.ReadElementContentAsEnum<IrmRoleType>()},
                {"ShareType", () => ShareType = xmlReader.ReadElementContentAsEnum<ShareLinkType>()},
                {"LinkPermissionType", () => LinkPermissionType = xmlReader.ReadElementContentAsEnum<LinkPermissionType>()},
                {"ShareResourceType", () => ShareResourceType = xmlReader.ReadElementContentAsEnum<ShareResourceType>()},
            });
        }

        public static Link[] ReadLinks(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Link", reader => new Link(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Link" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Token", Token);
                XmlObjectWriter.WriteElement(xmlWriter, "SyncPointId", SyncPointId);
                XmlObjectWriter.WriteElement(xmlWriter, "VirtualPath", VirtualPath);
                XmlObjectWriter.WriteElement(xmlWriter, "LandingPageUrl", LandingPageUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "DownloadUrl", DownloadUrl);
                // Enums go out by member name, so renaming an enum member changes the XML text the
                // reader must parse.
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPolicy", ShareLinkPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "PasswordProtectPolicy", PasswordProtectPolicy.ToString());
                // Written whether or not Password is set.
                XmlObjectWriter.WriteElement(xmlWriter, "Password", Password);
                XmlObjectWriter.WriteElement(xmlWriter, "Message", Message);
                File?.WriteTo(xmlWriter, "File");
                XmlObjectWriter.WriteElement(xmlWriter, "SharedDateUtc", SharedDateUtc);
                XmlObjectWriter.WriteElement(xmlWriter, "NumDownloads", NumDownloads);
                // Null arrays and a null File are skipped. Every enum, count and date is always
                // written, even at its default.
                if (Users != null) xmlWriter.WriteElementsArray(Users, "Users");
                if (Groups != null) xmlWriter.WriteElementsArray(Groups, "Groups");
                if (LinkUsage != null) xmlWriter.WriteElementsArray(LinkUsage, "LinkUsage");
                XmlObjectWriter.WriteElement(xmlWriter, "LinkExpirationPolicy", LinkExpirationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "LinkExpireInDays", LinkExpireInDays);
                XmlObjectWriter.WriteElement(xmlWriter, "IsIrmProtected", IsIrmProtected);
                XmlObjectWriter.WriteElement(xmlWriter, "IrmRoleType", IrmRoleType.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareType", ShareType.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "LinkPermissionType", LinkPermissionType.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareResourceType", ShareResourceType.ToString());
            }
        }
    }
}
