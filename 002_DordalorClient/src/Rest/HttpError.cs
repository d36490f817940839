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
    /// <summary>
    /// The body of an error reply: why the service refused a request, as a code and a text.
    /// </summary>
    [DataContract(Namespace = "")]
    public partial class HttpError : RestEntity
    {
        /// <summary>
        /// Written by name through ToString, so renaming an ErrorReasonCode member changes the text
        /// sent.
        /// </summary>
        [DataMember(Order = 0)]
        public ErrorReasonCode ErrorReasonCode;

        [DataMember(Order = 1)]
        public string ErrorReasonDescription;

        /// <summary>
        /// For building an error in code; the base gets no reader.
        /// </summary>
        public HttpError()
            : base(null)
        {
        }

        public HttpError(XmlReader xmlReader)
            : base(xmlReader)
        {
            // An absent ErrorReasonCode element leaves the enum's zero value, and an absent
            // description stays null.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"ErrorReasonCode", () => ErrorReasonCode = xmlReader.ReadElementContentAsEnum<ErrorReasonCode>()},
                {"ErrorReasonDescription", () => ErrorReasonDescription = xmlReader.ReadElementContentAsString()},
            });
        }

        public static HttpError[] ReadHttpErrors(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "HttpError", reader => new HttpError(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "HttpError" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "ErrorReasonCode", ErrorReasonCode.ToString());
                // The description is written even when null.
                XmlObjectWriter.WriteElement(xmlWriter, "ErrorReasonDescription", ErrorReasonDescription);
            }
        }
    }
}
