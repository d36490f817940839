/*
 * Holds scanning settings: an on/off flag, whether all file extensions and all file sizes are
 * scanned, a list of extensions and a maximum size. The reading constructor parses each known
 * child element into its field and hands the extension list to FileExtension.ReadFileExtensions.
 * WriteTo writes the fields back in the same order under a wrapper element.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Resources;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    public class PolicySettings : RestEntity
    {
        [DataMember(EmitDefaultValue = true, Order = 0)] 
        public bool Enabled;

        [DataMember(EmitDefaultValue = true, Order = 1)] 
        public bool ScanAllFileExtensions;

        [DataMember(EmitDefaultValue = false, Order = 2)] 
        public FileExtension[] FileExtensions;

        [DataMember(EmitDefaultValue = true, Order = 3)] 
        public bool ScanAllFileSizes;

        [DataMember(EmitDefaultValue = false, Order = 4)] 
        public long MaxFileSize;

        public PolicySettings() : base(null)
        {
        }

        /// <summary>
        /// Fields whose elements are absent keep their defaults of false, null or 0. Malformed
        /// boolean or number text makes the XmlReader content methods throw.
        /// </summary>
        public PolicySettings(XmlReader reader)
            :base (reader)
        {
            XmlObjectReader.ReadObject(
                reader,
                new Dictionary<string, Action>
                {
                    {StringTable.EnabledElement(), () => Enabled = reader.ReadElementContentAsBoolean()},
                    {StringTable.ScanAllFileExtensionsElement(), () => ScanAllFileExtensions = reader.ReadElementContentAsBoolean()},
                    {StringTable.FileExtensionsElement(), () => FileExtensions = FileExtension.ReadFileExtensions(reader)},
                    {StringTable.ScanAllFileSizesElement(), () => ScanAllFileSizes = reader.ReadElementContentAsBoolean()},
                    {StringTable.MaxFileSizeElement(), () => MaxFileSize = reader.ReadElementContentAsLong()}
                });
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // Without an elementName, the wrapper is named "PolicySettings" literally, not through
            // StringTable.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "PolicySettings" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, StringTable.EnabledElement(), Enabled);
                XmlObjectWriter.WriteElement(xmlWriter, StringTable.ScanAllFileExtensionsElement(), ScanAllFileExtensions);
                // Only the extension list is optional here. The booleans and MaxFileSize are
                // always written, including a MaxFileSize of 0, whatever the EmitDefaultValue
                // settings say.
                if (FileExtensions != null)
                    xmlWriter.WriteElementsArray(FileExtensions, StringTable.FileExtensionsElement());
                XmlObjectWriter.WriteElement(xmlWriter, StringTable.ScanAllFileSizesElement(), ScanAllFileSizes);
                XmlObjectWriter.WriteElement(xmlWriter, StringTable.MaxFileSizeElement(), MaxFileSize);
            }
        }
    }
}
