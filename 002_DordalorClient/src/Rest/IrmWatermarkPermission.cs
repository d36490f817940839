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
    public partial class IrmWatermarkPermission : RestEntity
    {
        /// <summary>
        /// The same Enabled flag as IrmPermission, plus a watermark name. The two are separate
        /// types.
        /// </summary>
        [DataMember(Order = 0)]
        public bool Enabled;

        /// <summary>
        /// Plain text. Nothing ties it to Enabled, so it may be set while Enabled is false.
        /// </summary>
        [DataMember(Order = 1)]
        public string WatermarkName;

        public IrmWatermarkPermission()
            : base(null)
        {
        }

        /// <summary>
        /// Missing elements leave Enabled false and WatermarkName null.
        /// </summary>
        public IrmWatermarkPermission(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Enabled", () => Enabled = xmlReader.ReadElementContentAsBoolean()},
                {"WatermarkName", () => WatermarkName = xmlReader.ReadElementContentAsString()},
            });
        }

        public static IrmWatermarkPermission[] ReadIrmWatermarkPermissions(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "IrmWatermarkPermission", reader => new IrmWatermarkPermission(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "IrmWatermarkPermission" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Enabled", Enabled);
                // Written even when null.
                XmlObjectWriter.WriteElement(xmlWriter, "WatermarkName", WatermarkName);
            }
        }
    }
}
