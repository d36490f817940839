/*
 * Defines REST payload entities for syncpoint tag settings, file locks, lock delete requests and
 * lock owner apps, plus a plain holder for a syncpoint listing. Each RestEntity subclass has a
 * parameterless constructor for building values in code and an XmlReader constructor. That
 * constructor hands ReadObject a map from each child element name to the action that parses it.
 * Nested entities such as TagSettings or OwnerUser are read by constructing their own types from
 * the same reader. WriteTo mirrors this: it opens one element and writes each child inside it. The
 * DataMember attributes carry the order used by data contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Dordalor.Client.Serializers;
using IoDir = System.IO.Directory;
using IoPath = System.IO.Path;
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [XmlRoot(Namespace = "")]
    [DataContract(Namespace = "")]
    public partial class SyncpointExtendedMetadataSettings : RestEntity
    {
        /// <summary>
        /// Stays null unless it is set in code or read from a TagSettingsElementName child.
        /// EmitDefaultValue = true keeps a null value in data contract output.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = true)]
        public SyncPointTagSettings TagSettings { get; set; }

        public SyncpointExtendedMetadataSettings()
            : base(null)
        {
        }

        /// <summary>
        /// The base constructor receives the reader before ReadObject walks the children. The
        /// lambda captures that same reader, so the nested SyncPointTagSettings consumes its
        /// element from the reader's current position.
        /// </summary>
        public SyncpointExtendedMetadataSettings(XmlReader reader)
            : base(reader)
        {
            XmlObjectReader.ReadObject(reader, new Dictionary<string, Action>
            {
                {TagSettingsElementName, () => TagSettings = new SyncPointTagSettings(reader)},
            });
        }
        
        /// <summary>
        /// Falls back to a fixed element name when elementName is null or empty. The element is
        /// closed when the using block disposes, so the child must be written inside the block.
        /// </summary>
        public override void WriteTo(XmlWriter xmlWriter, string elementName)
        {            
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "danmark" : elementName))
            {

                // A null TagSettings is skipped, so its element is omitted from the output.
                // The reader constructor leaves it null when the element is absent.
                TagSettings?.WriteTo(xmlWriter, TagSettingsElementName);
            }
        }
    }

    /// <summary>
    /// Immutable pair returned for a syncpoint listing. The constructor stores the array reference
    /// as given, without copying it or checking for null.
    /// </summary>
    public class SyncPointsResult
    {
        /// <summary>
        /// An array of all Syncpoints found on the client at the time the request was made.
        /// </summary>
        public SyncPoint[] SyncPoints { get; }

        /// <summary>
        /// An opaque token based on when the last Syncpoint was added to the list.
        /// </summary>
        /// <remarks>
        /// This will always be populated, even in iteration 1 of a scan. In iteration 2+ of the scan where
        /// a NOT-MODIFIED response is returned, it will be null.
        /// </remarks>
        public string MetaDataToken { get; }

        public SyncPointsResult(SyncPoint[] syncPoints, string metaDataToken)
        {
            SyncPoints = syncPoints;
            MetaDataToken = metaDataToken;
        }
    }

    [XmlRoot(Namespace = "")]
    [DataContract(Namespace = "")]
    public partial class SyncPointTagSettings : RestEntity
    {
        [DataMember(Order = 1, EmitDefaultValue = true)]
        public Boolean CanView { get; set; }
        [DataMember(Order = 2, EmitDefaultValue = true)]
        public Boolean CanAdd { get; set; }
        [DataMember(Order = 3, EmitDefaultValue = true)]
        public Boolean CanRemove { get; set; }
        [DataMember(Order = 4, EmitDefaultValue = true)]
        public Boolean ExtendedMetadataEnabled { get; set; }

        public SyncPointTagSettings()
            : base(null)
        {
        }

        /// <summary>
        /// Each flag is read with ReadElementContentAsBoolean, which accepts XML Schema booleans
        /// such as true, false, 1 and 0 and throws on other text. A flag whose element is absent
        /// stays false.
        /// </summary>
        public SyncPointTagSettings(XmlReader reader)
            : base(reader)
        {
            XmlObjectReader.ReadObject(reader, new Dictionary<string, Action>
            {
                {CanViewElementName, () => CanView = reader.ReadElementContentAsBoolean()},
                {CanAddElementName, () => CanAdd = reader.ReadElementContentAsBoolean()},
                {CanRemoveElementName, () => CanRemove = reader.ReadElementContentAsBoolean()},
                {ExtendedMetadataEnabledElementName, () => ExtendedMetadataEnabled = reader.ReadElementContentAsBoolean()},
            });
        }

        /// <summary>
        /// Writes all four flags every time, in the same order as their DataMember Order values. A
        /// fixed default element name is used when none is given.
        /// </summary>
        public override void WriteTo(XmlWriter xmlWriter, string elementName)
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "armenia" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, CanViewElementName, CanView);
                XmlObjectWriter.WriteElement(xmlWriter, CanAddElementName, CanAdd);
                XmlObjectWriter.WriteElement(xmlWriter, CanRemoveElementName, CanRemove);
                XmlObjectWriter.WriteElement(xmlWriter, ExtendedMetadataEnabledElementName, ExtendedMetadataEnabled);
            }
        }
    }

    [DataContract(Namespace = "")]
    public partial class FileLock : RestEntity
    {
        /// <summary>
        /// The trailing comment marks this value as UTC. The reader fills it with
        /// ReadElementContentAsDateTime, and nothing in this class converts its Kind.
        /// </summary>
        [DataMember(Order = 0)]
        public DateTime StartDateUtc; // UTC

        [DataMember(Order = 1)]
        public DateTime ExpiresAtUtc; // UTC
        
        [DataMember(Order = 2)]
        public User OwnerUser;
        
        [DataMember(Order = 3)]
        public Machine OwnerDevice;
        
        [DataMember(Order = 4)]
        public FileLockOwnerApp OwnerApp;

        public FileLock() : base(null)
        {
        }

        /// <summary>
        /// Dates are parsed from XML dateTime text. The owner user, device and app are built from
        /// nested elements and stay null when those elements are missing.
        /// </summary>
        public FileLock(XmlReader xmlReader) : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                { StartDateUtcElementName, () => StartDateUtc = xmlReader.ReadElementContentAsDateTime() },
                { ExpiresAtUtcElementName, () => ExpiresAtUtc = xmlReader.ReadElementContentAsDateTime() },
                { OwnerUserElementName, () => OwnerUser = new User(xmlReader) },
                { OwnerDeviceElementName, () => OwnerDevice = new Machine(xmlReader) },
                { OwnerAppElementName, () => OwnerApp = new FileLockOwnerApp(xmlReader) },
            });
        }

        /// <summary>
        /// elementName defaults to an empty string, which selects the fixed lock element name. Both
        /// dates are always written, while a null owner is skipped, so its element is absent from
        /// the output.
        /// </summary>
        public override void WriteTo(
            XmlWriter xmlWriter
            , string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "lock" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, StartDateUtcElementName, StartDateUtc);
                XmlObjectWriter.WriteElement(xmlWriter, ExpiresAtUtcElementName, ExpiresAtUtc);
                OwnerUser?.WriteTo(xmlWriter, OwnerUserElementName);
                OwnerDevice?.WriteTo(xmlWriter, OwnerDeviceElementName);
                OwnerApp?.WriteTo(xmlWriter, OwnerAppElementName);
            }
        }

        /// <summary>
        /// Value equality over all five members. The static object.Equals calls treat two null
        /// owners as equal and otherwise defer to the owner types' own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FileLock;
            return other != null &&
                   StartDateUtc == other.StartDateUtc &&
                   ExpiresAtUtc == other.ExpiresAtUtc &&
                   Equals(OwnerUser, other.OwnerUser) &&
                   Equals(OwnerDevice, other.OwnerDevice) &&
                   Equals(OwnerApp, other.OwnerApp);
        }

        /// <summary>
        /// Hashes an anonymous object built from the same five members as Equals compares. Its
        /// generated GetHashCode combines each member's hash and tolerates null members.
        /// </summary>
        public override int GetHashCode()
        {
            return new
            {
                StartDateUtc,
                ExpiresAtUtc,
                OwnerUser,
                OwnerDevice,
                OwnerApp,
            }.GetHashCode();
        }
    }

    [DataContract(Namespace = "")]
    public partial class FileLockDeleteRequest : RestEntity
    {
        [DataMember(Order = 0)]
        public FileLockTriggeringAction TriggeringAction { get; set; }

        public FileLockDeleteRequest() : base(null)
        {
        }

        /// <summary>
        /// FileLockTriggeringAction.Unknown is passed to ReadElementContentAsEnum as the default
        /// value for the triggering action.
        /// </summary>
        public FileLockDeleteRequest(XmlReader xmlReader) : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                { TriggeringActionElementName, () => TriggeringAction = XmlObjectReader.ReadElementContentAsEnum(xmlReader, FileLockTriggeringAction.Unknown) },
            });
        }

        /// <summary>
        /// The action is written as its enum member name via ToString, so a value named Unknown is
        /// sent as the text Unknown.
        /// </summary>
        public override void WriteTo(
            XmlWriter xmlWriter
            , string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "filelockdeleterequest" : elementName))
            {
                XmlObjectWriter.WriteElement(
                    xmlWriter
                    , TriggeringActionElementName
                    , TriggeringAction.ToString());
            }
        }

        /// <summary>
        /// Both equality and the hash code depend only on TriggeringAction.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FileLockDeleteRequest;
            return other != null &&
                   TriggeringAction == other.TriggeringAction;
        }

        public override int GetHashCode()
        {
            return TriggeringAction.GetHashCode();
        }
    }

    public partial class FileLockOwnerApp : RestEntity
    {
        /// <summary>
        /// EmitDefaultValue = false makes data contract serialization drop this member when Id is
        /// Guid.Empty. WriteTo below writes the Id element whatever its value.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public Guid Id;
        
        [DataMember(Order = 1)]
        public String Name;
        
        public FileLockOwnerApp() : base(null)
        {
        }

        /// <summary>
        /// Id is read through ReadElementContentAsGuid and Name as raw element text. If their
        /// elements are absent, Id stays Guid.Empty and Name stays null.
        /// </summary>
        public FileLockOwnerApp(XmlReader xmlReader) : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                { IdElementName, () => Id = XmlObjectReader.ReadElementContentAsGuid(xmlReader) },
                { NameElementName, () => Name = xmlReader.ReadElementContentAsString()},
            });
        }

        public override void WriteTo(
            XmlWriter xmlWriter
            , string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "app" : elementName))
            {                
                XmlObjectWriter.WriteElement(xmlWriter, IdElementName, Id);                
                XmlObjectWriter.WriteElement(xmlWriter, NameElementName, Name);
            }            
        }

        /// <summary>
        /// Compares Id, and compares Name with ordinal string equality, under which two null names
        /// are equal. The hash uses the same pair.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FileLockOwnerApp;
            return other != null &&
                   Id == other.Id &&
                   Name == other.Name;
        }

        public override int GetHashCode()
        {
            return new
            {
                Id,
                Name,
            }.GetHashCode();
        }
    }
}
