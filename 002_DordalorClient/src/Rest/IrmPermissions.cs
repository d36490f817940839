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
    public partial class IrmPermissions : RestEntity
    {
        /// <summary>
        /// One slot per action, and any slot may be null. Watermark and offline access use their
        /// own types because they carry extra fields.
        /// </summary>
        [DataMember(Order = 0)]
        public IrmPermission ViewPermission;

        [DataMember(Order = 1)]
        public IrmPermission EditPermission;

        [DataMember(Order = 2)]
        public IrmPermission CopyPermission;

        [DataMember(Order = 3)]
        public IrmPermission PrintPermission;

        [DataMember(Order = 4)]
        public IrmPermission ScreenCapturePermission;

        [DataMember(Order = 5)]
        public IrmWatermarkPermission WatermarkPermission;

        [DataMember(Order = 6)]
        public IrmOfflineAccessPermission OfflineAccessPermission;

        /// <summary>
        /// For building a set in code; the base gets no reader.
        /// </summary>
        public IrmPermissions()
            : base(null)
        {
        }

        public IrmPermissions(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each permission is parsed by its own constructor from the named element. These names
            // must match the ones in WriteTo, or a set will not survive a round trip.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"ViewPermission", () => ViewPermission = new IrmPermission(xmlReader)},
                {"EditPermission", () => EditPermission = new IrmPermission(xmlReader)},
                {"CopyPermission", () => CopyPermission = new IrmPermission(xmlReader)},
                {"PrintPermission", () => PrintPermission = new IrmPermission(xmlReader)},
                {"ScreenCapturePermission", () => ScreenCapturePermission = new IrmPermission(xmlReader)},
                {"WatermarkPermission", () => WatermarkPermission = new IrmWatermarkPermission(xmlReader)},
                {"OfflineAccessPermission", () => OfflineAccessPermission = new IrmOfflineAccessPermission(xmlReader)},
            });
        }

        /// <summary>
        /// The method name differs from the class name, but it still reads items named
        /// "IrmPermissions".
        /// </summary>
        public static IrmPermissions[] ReadIrmPermissionSets(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "IrmPermissions", reader => new IrmPermissions(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "IrmPermissions" : elementName))
            {
                // Null slots are skipped, so the receiver sees them as absent, not as an
                // IrmPermission with Enabled false.
                ViewPermission?.WriteTo(xmlWriter, "ViewPermission");
                EditPermission?.WriteTo(xmlWriter, "EditPermission");
                CopyPermission?.WriteTo(xmlWriter, "CopyPermission");
                PrintPermission?.WriteTo(xmlWriter, "PrintPermission");
                ScreenCapturePermission?.WriteTo(xmlWriter, "ScreenCapturePermission");
                WatermarkPermission?.WriteTo(xmlWriter, "WatermarkPermission");
                OfflineAccessPermission?.WriteTo(xmlWriter, "OfflineAccessPermission");
            }
        }
    }
}
