using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Sync.Serialized {
	/// <summary>
	/// Every serializer below casts the reader and writer to XmlSerializationReader1 and
	/// XmlSerializationWriter1, so these two factories must keep returning those types or the casts
	/// throw.
	/// </summary>
	public abstract class XmlSerializer1: XmlSerializer {
		protected override XmlSerializationReader CreateReader() {
			return new XmlSerializationReader1();
		}

		protected override XmlSerializationWriter CreateWriter() {
			return new XmlSerializationWriter1();
		}
	}

	public sealed class ArrayOfSyncPointSerializer: XmlSerializer1 {

		public override bool CanDeserialize(XmlReader xmlReader) {
			// Matches only a root element with this exact local name in the empty namespace; the
			// same list under any namespace is refused.
			return xmlReader.IsStartElement("ArrayOfSyncPoint", "");
		}

		protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write21_ArrayOfSyncPoint(objectToSerialize);
		}

		protected override object Deserialize(XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read23_ArrayOfSyncPoint();
		}
	}
	public sealed class ArrayOfStorageEndpointSerializer: XmlSerializer1 {

		public override bool CanDeserialize(XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfStorageEndpoint", "");
		}

		protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write22_ArrayOfStorageEndpoint(objectToSerialize);
		}

		protected override object Deserialize(XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read24_ArrayOfStorageEndpoint();
		}
	}
	public sealed class ArrayOfRegionalOrchestrationLayerSerializer: XmlSerializer1 {

		public override bool CanDeserialize(XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfRegionalOrchestrationLayer", "");
		}

		/// <summary>
		/// The read and write method names carry different numbers (Write23 here, Read25 below);
		/// each must match its entry in WriteMethods or ReadMethods, not the other.
		/// </summary>
		protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write23_Item(objectToSerialize);
		}

		protected override object Deserialize(XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read25_Item();
		}
	}
	public sealed class ArrayOfQuotaSerializer: XmlSerializer1 {

		public override bool CanDeserialize(XmlReader xmlReader) {
			return xmlReader.IsStartElement("ArrayOfQuota", "");
		}

		protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer) {
			((XmlSerializationWriter1)writer).Write24_ArrayOfQuota(objectToSerialize);
		}

		protected override object Deserialize(XmlSerializationReader reader) {
			return ((XmlSerializationReader1)reader).Read26_ArrayOfQuota();
		}
	}

	/// <summary>
	/// Supports exactly four array types. The key strings, such as "…SyncPoint[]::", must be
	/// identical across ReadMethods, WriteMethods and TypedSerializers, and the types must agree
	/// with CanSerialize and GetSerializer.
	/// </summary>
	public class XmlSerializerContract: global::System.Xml.Serialization.XmlSerializerImplementation {
		private Hashtable readMethods = null;
		public override XmlSerializationReader Reader {
			// Hands out a new reader on each get, so no reader state is shared between calls.
			get { return new XmlSerializationReader1(); }
		}

		private Hashtable writeMethods = null;
		public override XmlSerializationWriter Writer {
			get { return new XmlSerializationWriter1(); }
		}
		public override Hashtable ReadMethods {
			get {
				if (readMethods == null) {
					// Keys are the array type's full name followed by "::" with nothing after it,
					// which stands for the empty namespace used in CanDeserialize.
					Hashtable _tmpschisDordalor_Client_Sync_Exchange_SyncPointExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_SyncPointExternalizableArray[@"Dordalor.Client.Sync.Serialized.SyncPoint[]::"] = "Read23_ArrayOfSyncPoint";

					Hashtable _tmpschisDordalor_Client_Sync_Exchange_StorageEndpointExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_StorageEndpointExternalizableArray[@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::"] = "Read24_ArrayOfStorageEndpoint";

					Hashtable _tmpschisDordalor_Client_Sync_Exchange_RegionalOrchestrationLayerExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_RegionalOrchestrationLayerExternalizableArray[@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::"] = "Read25_Item";

					Hashtable _tmpschisDordalor_Client_Sync_Exchange_QuotaExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_QuotaExternalizableArray[@"Dordalor.Client.Sync.Serialized.Quota[]::"] = "Read26_ArrayOfQuota";


					Hashtable _tmp = new Hashtable();
					_tmp[@"Dordalor.Client.Sync.Serialized.SyncPoint[]::"] = _tmpschisDordalor_Client_Sync_Exchange_SyncPointExternalizableArray[@"Dordalor.Client.Sync.Serialized.SyncPoint[]::"];
					_tmp[@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::"] = _tmpschisDordalor_Client_Sync_Exchange_StorageEndpointExternalizableArray[@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::"];
					_tmp[@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::"] = _tmpschisDordalor_Client_Sync_Exchange_RegionalOrchestrationLayerExternalizableArray[@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::"];
					_tmp[@"Dordalor.Client.Sync.Serialized.Quota[]::"] = _tmpschisDordalor_Client_Sync_Exchange_QuotaExternalizableArray[@"Dordalor.Client.Sync.Serialized.Quota[]::"];
					// There is no lock, so concurrent first calls may each build a table. Each
					// table holds the same entries, so whichever one is kept gives the same
					// lookups.
					if (readMethods == null) readMethods = _tmp;
				}
				return readMethods;
			}
		}
		public override Hashtable WriteMethods {
			get {
				if (writeMethods == null) {
					Hashtable _tmpschisDordalor_Client_Sync_Exchange_SyncPointExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_SyncPointExternalizableArray[@"Dordalor.Client.Sync.Serialized.SyncPoint[]::"] = "Write21_ArrayOfSyncPoint";

					Hashtable _tmpschisDordalor_Client_Sync_Exchange_StorageEndpointExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_StorageEndpointExternalizableArray[@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::"] = "Write22_ArrayOfStorageEndpoint";

					Hashtable _tmpschisDordalor_Client_Sync_Exchange_RegionalOrchestrationLayerExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_RegionalOrchestrationLayerExternalizableArray[@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::"] = "Write23_Item";

					Hashtable _tmpschisDordalor_Client_Sync_Exchange_QuotaExternalizableArray = new Hashtable();
					_tmpschisDordalor_Client_Sync_Exchange_QuotaExternalizableArray[@"Dordalor.Client.Sync.Serialized.Quota[]::"] = "Write24_ArrayOfQuota";


					Hashtable _tmp = new Hashtable();
					_tmp[@"Dordalor.Client.Sync.Serialized.SyncPoint[]::"] = _tmpschisDordalor_Client_Sync_Exchange_SyncPointExternalizableArray[@"Dordalor.Client.Sync.Serialized.SyncPoint[]::"];
					_tmp[@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::"] = _tmpschisDordalor_Client_Sync_Exchange_StorageEndpointExternalizableArray[@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::"];
					_tmp[@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::"] = _tmpschisDordalor_Client_Sync_Exchange_RegionalOrchestrationLayerExternalizableArray[@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::"];
					_tmp[@"Dordalor.Client.Sync.Serialized.Quota[]::"] = _tmpschisDordalor_Client_Sync_Exchange_QuotaExternalizableArray[@"Dordalor.Client.Sync.Serialized.Quota[]::"];
					if (writeMethods == null) writeMethods = _tmp;
				}
				return writeMethods;
			}
		}

		private Hashtable typedSerializers = null;
		public override Hashtable TypedSerializers {
			get {
				if (typedSerializers == null) {
					Hashtable _tmp = new Hashtable();
					// Hashtable.Add throws on a duplicate key, so each type may be listed only
					// once. The order of entries has no effect on lookups.
					_tmp.Add(@"Dordalor.Client.Sync.Serialized.RegionalOrchestrationLayer[]::", new ArrayOfRegionalOrchestrationLayerSerializer());
					_tmp.Add(@"Dordalor.Client.Sync.Serialized.Quota[]::", new ArrayOfQuotaSerializer());
					_tmp.Add(@"Dordalor.Client.Sync.Serialized.SyncPoint[]::", new ArrayOfSyncPointSerializer());
					_tmp.Add(@"Dordalor.Client.Sync.Serialized.StorageEndpoint[]::", new ArrayOfStorageEndpointSerializer());
					if (typedSerializers == null) typedSerializers = _tmp;
				}
				return typedSerializers;
			}
		}

		/// <summary>
		/// Uses exact type equality, so List&lt;T&gt;, other collections and arrays of derived
		/// element types all return false.
		/// </summary>
		public override Boolean CanSerialize(System.Type type) {
			if (type == typeof(SyncPoint[])) return true;
			if (type == typeof(StorageEndpoint[])) return true;
			if (type == typeof(RegionalOrchestrationLayer[])) return true;
			if (type == typeof(Quota[])) return true;
			return false;
		}

		/// <summary>
		/// Builds a new serializer on every call. Returns null for any type that CanSerialize
		/// rejects, so the two methods must list the same types.
		/// </summary>
		public override XmlSerializer GetSerializer(System.Type type) {
			if (type == typeof(SyncPoint[])) return new ArrayOfSyncPointSerializer();
			if (type == typeof(StorageEndpoint[])) return new ArrayOfStorageEndpointSerializer();
			if (type == typeof(RegionalOrchestrationLayer[])) return new ArrayOfRegionalOrchestrationLayerSerializer();
			if (type == typeof(Quota[])) return new ArrayOfQuotaSerializer();
			return null;
		}
	}
}
