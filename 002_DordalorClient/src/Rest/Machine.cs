/*
 * Maps a machine record to and from XML. The XmlReader constructor fills fields by element name
 * through XmlObjectReader, ReadMachines builds an array from a "Machines" collection through the
 * base ReadEntities, and WriteTo emits the record. Token and TokenExpiresInSeconds are read but
 * not written back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using Dordalor.Client.Helpers;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public class Machine : RestEntity
    {
        [DataMember(Order = 0, EmitDefaultValue = false)]
        public Guid Id;

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Name;

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string SystemName;

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string SystemVersion;

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string Model;

        /// <summary>
        /// Kept as a SecureString and filled by converting the element text when the XML is read.
        /// </summary>
        [DataMember(Order = 5, EmitDefaultValue = false)]
        public SecureString Token;

        [DataMember(Order = 9, EmitDefaultValue = false)]
        public long TokenExpiresInSeconds;

        public Machine()
            : base(null)
        {
        }

        /// <summary>
        /// Passes the reader to the base first, then reads this type's own child elements.
        /// </summary>
        public Machine(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each key is a child element name, and its action reads that element's content into
            // the matching field.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = XmlObjectReader.ReadElementContentAsGuid(xmlReader)},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"SystemName", () => SystemName = xmlReader.ReadElementContentAsString()},
                {"SystemVersion", () => SystemVersion = xmlReader.ReadElementContentAsString()},
                {"Model", () => Model = xmlReader.ReadElementContentAsString()},
                {"Token", () => Token = xmlReader.ReadElementContentAsString().ConvertStringToSecureString()},
                {"TokenExpiresInSeconds", () => TokenExpiresInSeconds = xmlReader.ReadElementContentAsLong()}
            });
        }

        /// <summary>
        /// Each entry of the "Machines" collection becomes a Machine built by the XmlReader
        /// constructor.
        /// </summary>
        public static Machine[] ReadMachines(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Machines", reader => new Machine(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // A null or empty elementName falls back to "Machines", so a single record written
            // with the default gets the collection's element name.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, String.IsNullOrEmpty(elementName) ? "Machines" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                XmlObjectWriter.WriteElement(xmlWriter, "SystemName", SystemName);
                XmlObjectWriter.WriteElement(xmlWriter, "SystemVersion", SystemVersion);
                XmlObjectWriter.WriteElement(xmlWriter, "Model", Model);
            }
        }

        public override bool Equals(object obj)
        {
            var item = obj as Machine;
            if (item == null)
                return false;

            // SecureString does not overload ==, so Token is compared by reference: two machines
            // holding the same token text in separately converted instances are not equal.
            return this.Id == item.Id && this.Name == item.Name && this.SystemName == item.SystemName
                      && this.SystemVersion == item.SystemVersion && this.Model == item.Model
                      && this.Token == item.Token && this.TokenExpiresInSeconds == item.TokenExpiresInSeconds;
        }

        public override int GetHashCode()
        {
            // The anonymous type combines all seven field hashes, matching the fields Equals
            // compares, including Token's reference-based hash.
            return new { this.Id, this.Name, this.SystemName, this.SystemVersion, this.Model, this.Token, this.TokenExpiresInSeconds }.GetHashCode();
        }
    }
}
