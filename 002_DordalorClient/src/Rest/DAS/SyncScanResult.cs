/*
 * Data entity holding a scan result type and a DAS type, serialized to XML as two child elements
 * whose text is the enum name. Reading maps each element name to an enum parse with a fallback
 * value, and ReadSyncScanResults builds an array through the RestEntity base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    [DataContract(Namespace = "")]
    public partial class SyncScanResult : RestEntity
    {
        #region Fields

        /// <summary>
        /// Because EmitDefaultValue is true, both fields stay in DataContract output even when they
        /// hold their default values.
        /// </summary>
        [DataMember(EmitDefaultValue = true, Order = 1)]
        public DasScanResultType DasScanResultType;

        [DataMember(EmitDefaultValue = true, Order = 3)]
        public DasType DasTypeId;

        #endregion

        #region Constructors

        public SyncScanResult() : base(null)
        {
        }

        public SyncScanResult(XmlReader reader) : base(reader)
        {
            XmlObjectReader.ReadObject(reader, new Dictionary<string, Action>
            {
                {WcfDasScanResultTypeName, () =>
                {
                    // The second argument is the fallback handed to the enum reader: NotApplicable
                    // here, and Unknown for the DAS type below.
                    DasScanResultType = XmlObjectReader.ReadElementContentAsEnum<DasScanResultType>(reader, DasScanResultType.NotApplicable);
                }},
                {WcfDasTypeIdName, () =>
                {
                    DasTypeId = XmlObjectReader.ReadElementContentAsEnum<DasType>(reader, DasType.Unknown);
                }}
            });
        }

        #endregion

        #region Methods

        public override void WriteTo(XmlWriter writer, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(
                writer, string.IsNullOrEmpty(elementName) ? WcfSyncScanResultName : elementName))
            {
                // Both enums are written by name through ToString, matching the name-based enum
                // read in the constructor. For example, DasType.Unknown is written as the text
                // Unknown.
                XmlObjectWriter.WriteElement(writer, WcfDasScanResultTypeName, DasScanResultType.ToString());
                XmlObjectWriter.WriteElement(writer, WcfDasTypeIdName, DasTypeId.ToString());
            }
        }

        public static SyncScanResult[] ReadSyncScanResults(XmlReader reader)
        {
            return ReadEntities(reader, WcfSyncScanResultName, r => new SyncScanResult(r));
        }

        #endregion
    }
}
