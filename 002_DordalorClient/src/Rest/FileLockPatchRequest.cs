/*
 * Holds the fields of a file lock patch request and converts them to and from XML, with value
 * equality over the same fields. The XmlReader constructor fills the properties from child
 * elements. WriteTo emits them in the same order as the DataMember Order values, inside one
 * wrapping element. Equals and GetHashCode both cover UpdateDurationSeconds, DurationSeconds and
 * TriggeringAction, so the two stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest {
    [DataContract(Namespace = "")]
    public class FileLockPatchRequest : RestEntity {

        [DataMember(Order = 0)]
        public bool UpdateDurationSeconds { get; set; }

        [DataMember(Order = 1)]
        public int DurationSeconds { get; set; }

        [DataMember(Order = 2)]
        public FileLockTriggeringAction TriggeringAction { get; set; }

        public FileLockPatchRequest() : base(null) {}

        public FileLockPatchRequest(XmlReader xmlReader) : base(xmlReader) {
            // Each dictionary key is a child element name, and its action reads that element's
            // content into the matching property. Nothing else in this constructor sets these
            // properties, so a property whose element is never read keeps its default value
            // (false, 0 or the enum's default). The enum reader is given
            // FileLockTriggeringAction.Unknown as its fallback.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>() {
                {BClientConstants.FilelockPatchRequestElements.UpdateDurationSeconds, () => UpdateDurationSeconds = xmlReader.ReadElementContentAsBoolean()},
                {BClientConstants.FilelockPatchRequestElements.DurationSeconds, () => DurationSeconds = xmlReader.ReadElementContentAsInt()},
                {BClientConstants.FilelockPatchRequestElements.TriggeringAction, () => TriggeringAction = XmlObjectReader.ReadElementContentAsEnum(xmlReader, FileLockTriggeringAction.Unknown)}
            });
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "") {
            // A null or empty elementName falls back to FilelockpatchrequestElement, so the same
            // object can also be nested under a caller-chosen tag.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? BClientConstants.FilelockpatchrequestElement : elementName)) {
                // The flag is written even when false, so the output always carries both
                // UpdateDurationSeconds and DurationSeconds.
                XmlObjectWriter.WriteElement(xmlWriter, BClientConstants.FilelockPatchRequestElements.UpdateDurationSeconds, UpdateDurationSeconds);
                XmlObjectWriter.WriteElement(xmlWriter, BClientConstants.FilelockPatchRequestElements.DurationSeconds, DurationSeconds);
                // The enum goes out as its member name through ToString; for example, Unknown
                // becomes the text Unknown.
                XmlObjectWriter.WriteElement(xmlWriter, BClientConstants.FilelockPatchRequestElements.TriggeringAction, TriggeringAction.ToString());
            }
        }

        public override bool Equals(object obj) {
            var otherRequest = obj as FileLockPatchRequest;
            return otherRequest != null && UpdateDurationSeconds == otherRequest.UpdateDurationSeconds && DurationSeconds == otherRequest.DurationSeconds &&
                   TriggeringAction == otherRequest.TriggeringAction;
        }

        /// <summary>
        /// The anonymous type's hash combines exactly the three properties that Equals compares, so
        /// equal requests produce equal hashes.
        /// </summary>
        public override int GetHashCode() {
            return new {
                UpdateDurationSeconds, DurationSeconds, TriggeringAction
            }.GetHashCode();
        }
    }
}
