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
    public partial class Participant : RestEntity
    {
        /// <summary>
        /// User, Group and Inviter are nested entities; each is written only when non-null, so a
        /// round trip keeps a missing one null.
        /// </summary>
        [DataMember(Order = 0)]
        public User User;

        [DataMember(Order = 1)]
        public Group Group;

        [DataMember(Order = 2)]
        public User Inviter;

        /// <summary>
        /// Enum members are written as their names through ToString, so renaming a member changes
        /// what is sent and what must be read back.
        /// </summary>
        [DataMember(Order = 3)]
        public SharingPermission Permission;

        [DataMember(Order = 4)]
        public bool Mapped;

        [DataMember(Order = 5)]
        public string SharingInviteNote;

        [DataMember(Order = 6)]
        public bool IsOwner;

        /// <summary>
        /// Nullable so an absent element stays distinct from false; WriteTo omits the element when
        /// there is no value.
        /// </summary>
        [DataMember(Order = 7)]
        public bool? ResharingAllowed;

        [DataMember(Order = 8)]
        public SyncPointParticipantResharingPolicy ParticipantResharingPolicy;

        /// <summary>
        /// Items are read under "OriginalPermission"; a null array writes no element at all.
        /// </summary>
        [DataMember(Order = 9)]
        public OriginalPermission[] OriginalPermissions;

        [DataMember(Order = 10)]
        public bool IsExplicit;

        public Participant()
            : base(null)
        {
        }

        public Participant(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Fields are assigned only inside these actions, so a field whose action does not run
            // keeps its default: false for the bools, the default enum value, null for references.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"User", () => User = new User(xmlReader)},
                {"Group", () => Group = new Group(xmlReader)},
                {"Inviter", () => Inviter = new User(xmlReader)},
                {"Permission", () => Permission = xmlReader.ReadElementContentAsEnum<SharingPermission>()},
                {"Mapped", () => Mapped = xmlReader.ReadElementContentAsBoolean()},
                {"SharingInviteNote", () => SharingInviteNote = xmlReader.ReadElementContentAsString()},
                {"IsOwner", () => IsOwner = xmlReader.ReadElementContentAsBoolean()},
                {"ResharingAllowed", () => ResharingAllowed = xmlReader.ReadElementContentAsNullableBool()},
                {"ParticipantResharingPolicy", () => ParticipantResharingPolicy = xmlReader.ReadElementContentAsEnum<SyncPointParticipantResharingPolicy>()},
                {"OriginalPermissions", () => OriginalPermissions = ReadEntities(xmlReader, "OriginalPermission", r => new OriginalPermission(r))},
                {"IsExplicit", () => IsExplicit = xmlReader.ReadElementContentAsBoolean()},
            });
        }

        public static Participant[] ReadParticipants(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Participant", reader => new Participant(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // An empty elementName falls back to "Participant"; a caller nesting it under another
            // element passes that name instead.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Participant" : elementName))
            {
                User?.WriteTo(xmlWriter, "User");
                Group?.WriteTo(xmlWriter, "Group");
                Inviter?.WriteTo(xmlWriter, "Inviter");
                XmlObjectWriter.WriteElement(xmlWriter, "Permission", Permission.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "Mapped", Mapped);
                XmlObjectWriter.WriteElement(xmlWriter, "SharingInviteNote", SharingInviteNote);
                XmlObjectWriter.WriteElement(xmlWriter, "IsOwner", IsOwner);
                if (ResharingAllowed.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "ResharingAllowed", ResharingAllowed.Value);
                XmlObjectWriter.WriteElement(xmlWriter, "ParticipantResharingPolicy", ParticipantResharingPolicy.ToString());
                if (OriginalPermissions != null) xmlWriter.WriteElementsArray(OriginalPermissions, "OriginalPermissions");
                XmlObjectWriter.WriteElement(xmlWriter, "IsExplicit", IsExplicit);
            }
        }
    }
}
