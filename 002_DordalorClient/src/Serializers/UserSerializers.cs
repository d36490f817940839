/*
 * Maps ten root element names (Machine, User, Status, SyncPoint and several ArrayOf forms) to
 * matching reader and writer routines, so each payload can be turned to and from XML. Every
 * concrete serializer derives from XmlSerializer1, whose factory overrides give the base
 * XmlSerializer an XmlSerializationReader1 or XmlSerializationWriter1. On a public Serialize or
 * Deserialize call, the base class gets that object from the factory and passes it to the
 * protected override, which casts it back and calls one numbered method. Callers can use
 * CanDeserialize to check the root element and pick the right serializer before reading.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
namespace Dordalor.Client.Serializers
{
    /// <summary>
    /// The factory overrides return only the ...1 reader and writer types, so the casts in every
    /// subclass succeed for calls routed through the base XmlSerializer.
    /// </summary>
    public abstract class XmlSerializer1 : XmlSerializer
    {
        protected override XmlSerializationReader CreateReader()
        {
            // A new reader is built for each call, so this instance holds no reading state between
            // Deserialize runs.
            return new XmlSerializationReader1();
        }
        protected override XmlSerializationWriter CreateWriter()
        {
            return new XmlSerializationWriter1();
        }
    }

    public sealed class ArrayOfMachineSerializer : XmlSerializer1
    {

        /// <summary>
        /// IsStartElement first moves to content, skipping whitespace, comments and the XML
        /// declaration. It then matches the local name ArrayOfMachine in the empty namespace, so a
        /// root that carries an xmlns namespace returns false. The reader may stay advanced even
        /// when the result is false.
        /// </summary>
        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement(@"ArrayOfMachine", @"");
        }

        /// <summary>
        /// The cast depends on the writer coming from CreateWriter. A writer of any other type
        /// throws InvalidCastException before anything is written.
        /// </summary>
        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write94_ArrayOfMachine(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read97_ArrayOfMachine();
        }
    }

    public sealed class MachineSerializer : XmlSerializer1
    {

        /// <summary>
        /// The local name must match exactly, so an ArrayOfMachine root is rejected here even
        /// though it holds Machine items.
        /// </summary>
        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement(@"Machine", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write95_Machine(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            // The result is typed as Object, so the caller casts it to the expected type.
            return ((XmlSerializationReader1)reader).Read98_Machine();
        }
    }

    public sealed class UserSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement(@"User", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write96_User(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read99_User();
        }
    }

    public sealed class ArrayOfUserSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            // Name matching is case-sensitive, so a root named arrayofuser is rejected.
            return xmlReader.IsStartElement(@"ArrayOfUser", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write97_ArrayOfUser(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read100_ArrayOfUser();
        }
    }

    public sealed class ArrayOfCompanySerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement(@"ArrayOfCompany", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write98_ArrayOfCompany(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            // As with the other readers, a reader that did not come from CreateReader fails the
            // cast with InvalidCastException.
            return ((XmlSerializationReader1)reader).Read101_ArrayOfCompany();
        }
    }

    public sealed class ArrayOfTokenSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement(@"ArrayOfToken", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write99_ArrayOfToken(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read102_ArrayOfToken();
        }
    }

    public sealed class StatusSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            // Only the element name and namespace are checked here. Attributes and child content
            // are handled later by the reader's Status routine.
            return xmlReader.IsStartElement(@"Status", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write100_Status(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read103_Status();
        }
    }

    public sealed class SyncPointSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            // A SyncPoint root matches this serializer but not ArrayOfSyncPointSerializer, so
            // single items and lists need separate serializers.
            return xmlReader.IsStartElement(@"SyncPoint", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write101_SyncPoint(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read104_SyncPoint();
        }
    }

    public sealed class ArrayOfSyncPointSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement(@"ArrayOfSyncPoint", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write102_ArrayOfSyncPoint(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read105_ArrayOfSyncPoint();
        }
    }

    public sealed class ArrayOfStorageEndpointSerializer : XmlSerializer1
    {

        public override Boolean CanDeserialize(XmlReader xmlReader)
        {
            // With an empty namespace argument, elements in the default namespace are the only
            // ones accepted. A prefixed or namespaced ArrayOfStorageEndpoint root returns false.
            return xmlReader.IsStartElement(@"ArrayOfStorageEndpoint", @"");
        }

        protected override void Serialize(Object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write103_ArrayOfStorageEndpoint(objectToSerialize);
        }

        protected override Object Deserialize(XmlSerializationReader reader)
        {
            // This is the last of the ten pairs. Each Deserialize override calls a Read method
            // numbered three above its Write method, for example Read106 paired with Write103.
            return ((XmlSerializationReader1)reader).Read106_ArrayOfStorageEndpoint();
        }
    }
}
