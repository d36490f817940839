/*
 * Holds a file lock request (a duration, the latest known file version id and a triggering action)
 * and reads it from or writes it to XML. The reader constructor and WriteTo use the same
 * FileLockRequestElements names, so the output of WriteTo contains every element the constructor
 * maps. Equals and GetHashCode both cover all three properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest {
    [DataContract(Namespace = "")]
    public class FileLockRequest : RestEntity {
        [DataMember(Order = 0)]
        public int DurationSeconds { get; set; }

        [DataMember(Order = 1)]
        public long LatestKnownFileVersionId { get; set; }

        [DataMember(Order = 2)]
        public FileLockTriggeringAction TriggeringAction { get; set; }

        public FileLockRequest():base(null) { }

        public FileLockRequest(XmlReader xmlReader) : base(xmlReader) {
            // ReadObject receives a map from each element name to the action that reads it.
            // LatestKnownFileVersionId is read as a long to match its 64-bit property.
            // TriggeringAction gets Unknown as its fallback enum value.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>() {
                {BClientConstants.FileLockRequestElements.DurationSeconds, () => DurationSeconds = xmlReader.ReadElementContentAsInt()},
                {BClientConstants.FileLockRequestElements.LatestKnownFileVersionId, () => LatestKnownFileVersionId = xmlReader.ReadElementContentAsLong()},
                {BClientConstants.FileLockRequestElements.TriggeringAction, () =>  TriggeringAction = XmlObjectReader.ReadElementContentAsEnum(xmlReader, FileLockTriggeringAction.Unknown)}
            });
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "") {
            // A null or empty elementName selects FilelockrequestElement as the wrapper. The using
            // block scopes the three child writes inside that wrapper.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? BClientConstants.FilelockrequestElement : elementName)) {
                XmlObjectWriter.WriteElement(xmlWriter, BClientConstants.FileLockRequestElements.DurationSeconds, DurationSeconds);
                XmlObjectWriter.WriteElement(xmlWriter, BClientConstants.FileLockRequestElements.LatestKnownFileVersionId, LatestKnownFileVersionId);
                XmlObjectWriter.WriteElement(xmlWriter, BClientConstants.FileLockRequestElements.TriggeringAction, TriggeringAction.ToString());
            }
        }

        public override bool Equals(object obj) {
            var otherFileLockRequest = obj as FileLockRequest;
            // The as cast yields null for a null argument or one that is not a FileLockRequest,
            // and in that case Equals returns false.
            return otherFileLockRequest != null && DurationSeconds == otherFileLockRequest.DurationSeconds && LatestKnownFileVersionId == otherFileLockRequest.LatestKnownFileVersionId && TriggeringAction == otherFileLockRequest.TriggeringAction;
        }

        public override int GetHashCode() {
            return new {
                DurationSeconds, LatestKnownFileVersionId, TriggeringAction
            }.GetHashCode();
        }
    }
}
