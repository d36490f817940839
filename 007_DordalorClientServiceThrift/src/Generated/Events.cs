/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

using System.IO;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public partial class Events
  {
    /// <summary>
    /// This is the handler contract for the events service. Processor calls these members on the
    /// serving side, and Client implements them by sending each call over the wire. Every event
    /// takes an eventId first.
    /// </summary>
    public interface ISync
    {
      /// <summary>
      /// This is the only member with a return value. A null result cannot be carried back, and the
      /// calling side then gets a MissingResult exception.
      /// </summary>
      byte[] E_GetReconnectId();
      void E_EventsRunning(long eventId, byte[] reconnectId);
      void E_SyncPointAdded(long eventId, SyncPoint syncPoint);
      void E_SyncPointDeleted(long eventId, SyncPoint syncPoint);
      void E_SyncPointModified(long eventId, SyncPointModified syncPointModified);
      void E_SyncPointMapped(long eventId, SyncPoint syncPoint);
      void E_SyncPointUnMapped(long eventId, SyncPoint syncPoint);
      void E_SyncPointImplicitlyMapped(long eventId, SyncPoint syncPoint);
      void E_SyncPointImplicitlyUnMapped(long eventId, SyncPoint syncPoint);
      void E_PathsExcludedStateChanged(long eventId, List<string> paths);
      void E_ExclusionAdded(long eventId, Exclusion exclusion);
      void E_ExclusionsRemoved(long eventId, List<Exclusion> exclusions);
      void E_Quitting(long eventId);
      void E_ApplicationStateChanged(long eventId);
      void E_CredentialsExpired(long eventId);
      void E_MachineUnlinked(long eventId, InvalidMachineMessage invalidMachineMessage);
      void E_DisplayAdd(long eventId, string path);
      void E_DisplayShareFolder(long eventId, string path);
      void E_DisplaySharableLink(long eventId, string path);
      void E_DisplayExcludeFile(long eventId, string path);
      void E_DisplayCanNotExcludeDefaultSyncpointLocation(long eventId);
      void E_DisplayAlertMessage(long eventId, AlertMessage alertMessage);
      void E_FileDownloaded(long eventId, DownloadedFile downloadedFile);
      void E_FileDeleted(long eventId, DeletedFile deletedFile);
      void E_UpdateAvailable(long eventId, UpdateAvailable updateAvailable);
      void E_StorageEndpointTokenRequired(long eventId, StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage);
      void E_StorageEndpointCertificateRequired(long eventId, CertificateRequiredMessage message);
      void E_StorageEndpointCertificateNotFound(long eventId, CertificateRequiredMessage message);
      void E_MigrateNestedSyncPoints(long eventId, MigrateNestedSyncPoints migrateNestedSyncPoints);
      void E_IsOverQuota(long eventId, OverQuotaEventArgs overQuotaEventArgs);
      void E_UploadFailed(long eventId, UploadFailedEventArgs uploadFailedEventArgs);
      void E_SyncpointsOnExternalDrive(long eventId, List<SyncPoint> syncpointsOnExternalDrives);
      void E_UpgradeToPolicyExclusions(long eventId);
      void E_DisplayExcludedByAdminPolicy(long eventId);
      void E_DisplayManage(long eventId, string path);
      void E_DisplayIncludeFile(long eventId, IncludePathMessage message);
      void E_DisplayExcludeFolder(long eventId, string path);
      void E_DisplayIncludeFolder(long eventId, IncludePathMessage message);
      void E_DisplayHelpUrl(long eventId);
      void E_FileSystemItemStatesChanged(long eventId, List<FileSystemItemChangedEventArgs> itemChangedEventArgs);
      void E_ClientStarted(long eventId, ClientStartedMessage clientStartedMessage);
      void E_DisplayUI(long eventId);
      void E_DisplayCanNotFavorite(long eventId, CanNotFavoriteEventArgs canNotFavoriteEventArgs);
      void E_DisplayFavoriteLowFreeSpace(long eventId, string path);
      void E_DisplayNotPartOfASyncPoint(long eventId, string path);
      void E_BrowseSyncPointOnline(long eventId, BrowseSyncpointDetails browseSyncpointDetails);
      void E_DisplayDeleteSyncPointUI(long eventId, SyncPoint syncPoint);
      void E_UnMapSyncPointWithConfirmation(long eventId, SyncPoint syncPoint);
      void E_DisplayNotConnectedToNetwork(long eventId);
      void E_BandwidthProfileChanged(long eventId, BandwidthProfile bandwidthProfile);
      void E_OpenFileInOfficeOnline(long eventId, OpenFileInOfficeOnlineEventArgs args);
      void E_DisplayManageParticipants(long eventId, SyncPoint syncPoint);
      void E_FileLocked(long eventId, FileLockEventArgs fileLockEventArgs);
      void E_FileLockUpdated(long eventId, FileLockEventArgs fileLockEventArgs);
      void E_FileUnlocked(long eventId, FileLockEventArgs fileLockEventArgs);
      void E_FileUnlockRequested(long eventId, FileLockRequestEventArgs fileLockRequestEventArgs);
      void E_MachineTimeChanged(long eventId);
      void E_SystemSettingsChanged(long eventId, SystemSettingsChangedEventArgs systemSettingsChangedEventArgs);
    }

    /// <summary>
    /// Adds nothing to ISync. Client implements it, so a Client can stand wherever a handler is
    /// expected.
    /// </summary>
    public interface Iface : ISync
    {
    }

    /// <summary>
    /// Synchronous client: each call writes a request, flushes, then blocks reading the reply.
    /// Nothing here locks, and replies are paired with requests by order alone, so one instance
    /// must not serve two threads at once.
    /// </summary>
    public class Client : IDisposable, Iface
    {
      /// <summary>
      /// Single-protocol form: reads and writes share one protocol and its transport.
      /// </summary>
      public Client(TProtocol prot) : this(prot, prot)
      {
      }

      public Client(TProtocol iprot, TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      protected TProtocol iprot_;
      protected TProtocol oprot_;
      /// <summary>
      /// Pre-incremented on every send, so the first request carries 1. Past int.MaxValue
      /// (2147483647) it wraps to int.MinValue under the default unchecked arithmetic.
      /// </summary>
      protected int seqid_;

      public TProtocol InputProtocol { get { return iprot_; } }
      public TProtocol OutputProtocol { get { return oprot_; } }

      /// <summary>
      /// Closes both transports. When the Client was built from one protocol, the same transport
      /// receives both Close calls.
      /// </summary>
      public void Dispose()
      {
        iprot_.Transport.Close();
        oprot_.Transport.Close();
      }

      /// <summary>
      /// The only call with a result. It throws rather than return null when the reply carries no
      /// value.
      /// </summary>
      public byte[] E_GetReconnectId()
      {
        send_E_GetReconnectId();
        return recv_E_GetReconnectId();
      }

      /// <summary>
      /// The argument struct has no fields. The name and seqid in the message header are all the
      /// server uses to dispatch.
      /// </summary>
      public void send_E_GetReconnectId()
      {
        // The message name must equal the server's processMap_ key, or the server answers
        // UnknownMethod.
        oprot_.WriteMessageBegin(new TMessage("E_GetReconnectId", TMessageType.Call, ++seqid_));
        E_GetReconnectId_args __args = new E_GetReconnectId_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Without this flush the request could still sit in a buffered transport while recv waits
        // for a reply.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Handles the two frames the Processor sends back: an Exception message, which is rethrown
      /// here, or a Reply holding the result struct.
      /// </summary>
      public byte[] recv_E_GetReconnectId()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          // The exception body is read and the message closed before throwing, so the input stays
          // at a frame boundary for the next call.
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_GetReconnectId_result __result = new E_GetReconnectId_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // HasSuccess is raised only when field 0 arrives as a string. A zero-length array still
        // counts as a result.
        if (__result.HasSuccess) {
          return __result.Success;
        }
        // Reached when the reply lacked field 0, which is what the server writes when its handler
        // returned null.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "E_GetReconnectId failed: unknown result");
      }

      /// <summary>
      /// Like every void event here, this is a full round-trip. It returns only after the remote
      /// handler has finished and replied.
      /// </summary>
      public void E_EventsRunning(long eventId, byte[] reconnectId)
      {
        send_E_EventsRunning(eventId, reconnectId);
        recv_E_EventsRunning();
      }

      /// <summary>
      /// eventId is always sent. A null reconnectId leaves field 2 off, and the handler receives
      /// null.
      /// </summary>
      public void send_E_EventsRunning(long eventId, byte[] reconnectId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_EventsRunning", TMessageType.Call, ++seqid_));
        E_EventsRunning_args __args = new E_EventsRunning_args();
        __args.EventId = eventId;
        __args.ReconnectId = reconnectId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The empty result is read only to consume the reply frame. An exception frame is rethrown
      /// instead.
      /// </summary>
      public void recv_E_EventsRunning()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_EventsRunning_result __result = new E_EventsRunning_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Blocks until the handler replies. A handler failure surfaces here as TApplicationException
      /// with InternalError.
      /// </summary>
      public void E_SyncPointAdded(long eventId, SyncPoint syncPoint)
      {
        send_E_SyncPointAdded(eventId, syncPoint);
        recv_E_SyncPointAdded();
      }

      /// <summary>
      /// A null syncPoint is not rejected: field 2 is omitted, and the remote handler gets null.
      /// </summary>
      public void send_E_SyncPointAdded(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointAdded", TMessageType.Call, ++seqid_));
        E_SyncPointAdded_args __args = new E_SyncPointAdded_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The next frame is taken as this call's reply. Pairing relies on there being only one
      /// outstanding call at a time.
      /// </summary>
      public void recv_E_SyncPointAdded()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointAdded_result __result = new E_SyncPointAdded_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same round-trip as E_SyncPointAdded. The two differ only in message name and argument
      /// struct.
      /// </summary>
      public void E_SyncPointDeleted(long eventId, SyncPoint syncPoint)
      {
        send_E_SyncPointDeleted(eventId, syncPoint);
        recv_E_SyncPointDeleted();
      }

      /// <summary>
      /// The message name is the server's dispatch key and must match its processMap_ entry
      /// exactly, case included.
      /// </summary>
      public void send_E_SyncPointDeleted(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointDeleted", TMessageType.Call, ++seqid_));
        E_SyncPointDeleted_args __args = new E_SyncPointDeleted_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Exception frames are read completely before rethrowing, so the connection stays usable for
      /// the next event.
      /// </summary>
      public void recv_E_SyncPointDeleted()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointDeleted_result __result = new E_SyncPointDeleted_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries a SyncPointModified struct rather than a SyncPoint. On the wire it is still field
      /// 2.
      /// </summary>
      public void E_SyncPointModified(long eventId, SyncPointModified syncPointModified)
      {
        send_E_SyncPointModified(eventId, syncPointModified);
        recv_E_SyncPointModified();
      }

      /// <summary>
      /// A null syncPointModified goes out as an absent field 2 and reads back as null on the
      /// server.
      /// </summary>
      public void send_E_SyncPointModified(long eventId, SyncPointModified syncPointModified)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointModified", TMessageType.Call, ++seqid_));
        E_SyncPointModified_args __args = new E_SyncPointModified_args();
        __args.EventId = eventId;
        __args.SyncPointModified = syncPointModified;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Nothing is returned. Reading the result still drains any fields the reply might contain.
      /// </summary>
      public void recv_E_SyncPointModified()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointModified_result __result = new E_SyncPointModified_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Returns after the handler replies. Transport exceptions propagate unchanged to the caller.
      /// </summary>
      public void E_SyncPointMapped(long eventId, SyncPoint syncPoint)
      {
        send_E_SyncPointMapped(eventId, syncPoint);
        recv_E_SyncPointMapped();
      }

      /// <summary>
      /// Each send takes a new seqid, even when the reply for it later fails to arrive.
      /// </summary>
      public void send_E_SyncPointMapped(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointMapped", TMessageType.Call, ++seqid_));
        E_SyncPointMapped_args __args = new E_SyncPointMapped_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// An Exception frame becomes a thrown TApplicationException. A Reply frame is simply
      /// consumed.
      /// </summary>
      public void recv_E_SyncPointMapped()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointMapped_result __result = new E_SyncPointMapped_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same wire shape as E_SyncPointMapped: eventId is field 1 and syncPoint is field 2.
      /// </summary>
      public void E_SyncPointUnMapped(long eventId, SyncPoint syncPoint)
      {
        send_E_SyncPointUnMapped(eventId, syncPoint);
        recv_E_SyncPointUnMapped();
      }

      /// <summary>
      /// This flush hands the request to the server before recv starts waiting.
      /// </summary>
      public void send_E_SyncPointUnMapped(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointUnMapped", TMessageType.Call, ++seqid_));
        E_SyncPointUnMapped_args __args = new E_SyncPointUnMapped_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// If the connection drops while waiting, the transport's exception escapes from
      /// ReadMessageBegin.
      /// </summary>
      public void recv_E_SyncPointUnMapped()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointUnMapped_result __result = new E_SyncPointUnMapped_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same argument layout as the other SyncPoint events. Only the message name differs.
      /// </summary>
      public void E_SyncPointImplicitlyMapped(long eventId, SyncPoint syncPoint)
      {
        send_E_SyncPointImplicitlyMapped(eventId, syncPoint);
        recv_E_SyncPointImplicitlyMapped();
      }

      /// <summary>
      /// The SyncPoint is serialized at call time. Changes the caller makes to it afterwards are
      /// not sent.
      /// </summary>
      public void send_E_SyncPointImplicitlyMapped(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointImplicitlyMapped", TMessageType.Call, ++seqid_));
        E_SyncPointImplicitlyMapped_args __args = new E_SyncPointImplicitlyMapped_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty result. A normal return means the handler completed without throwing.
      /// </summary>
      public void recv_E_SyncPointImplicitlyMapped()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointImplicitlyMapped_result __result = new E_SyncPointImplicitlyMapped_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Blocking call: the caller's thread waits for the whole remote handler run.
      /// </summary>
      public void E_SyncPointImplicitlyUnMapped(long eventId, SyncPoint syncPoint)
      {
        send_E_SyncPointImplicitlyUnMapped(eventId, syncPoint);
        recv_E_SyncPointImplicitlyUnMapped();
      }

      /// <summary>
      /// A null syncPoint goes out as a missing field rather than raising an error here.
      /// </summary>
      public void send_E_SyncPointImplicitlyUnMapped(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncPointImplicitlyUnMapped", TMessageType.Call, ++seqid_));
        E_SyncPointImplicitlyUnMapped_args __args = new E_SyncPointImplicitlyUnMapped_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads exactly one reply frame, which leaves the input ready for the next call.
      /// </summary>
      public void recv_E_SyncPointImplicitlyUnMapped()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncPointImplicitlyUnMapped_result __result = new E_SyncPointImplicitlyUnMapped_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// The only string-list event. A null list and an empty list reach the handler differently.
      /// </summary>
      public void E_PathsExcludedStateChanged(long eventId, List<string> paths)
      {
        send_E_PathsExcludedStateChanged(eventId, paths);
        recv_E_PathsExcludedStateChanged();
      }

      /// <summary>
      /// A null paths omits field 2, so the handler gets null. An empty list is sent with count 0
      /// and arrives empty.
      /// </summary>
      public void send_E_PathsExcludedStateChanged(long eventId, List<string> paths)
      {
        oprot_.WriteMessageBegin(new TMessage("E_PathsExcludedStateChanged", TMessageType.Call, ++seqid_));
        E_PathsExcludedStateChanged_args __args = new E_PathsExcludedStateChanged_args();
        __args.EventId = eventId;
        __args.Paths = paths;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the empty reply. No per-path status comes back.
      /// </summary>
      public void recv_E_PathsExcludedStateChanged()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_PathsExcludedStateChanged_result __result = new E_PathsExcludedStateChanged_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// One Exclusion per call. E_ExclusionsRemoved carries a list instead.
      /// </summary>
      public void E_ExclusionAdded(long eventId, Exclusion exclusion)
      {
        send_E_ExclusionAdded(eventId, exclusion);
        recv_E_ExclusionAdded();
      }

      /// <summary>
      /// A null exclusion is sent as an absent field and reaches the handler as null.
      /// </summary>
      public void send_E_ExclusionAdded(long eventId, Exclusion exclusion)
      {
        oprot_.WriteMessageBegin(new TMessage("E_ExclusionAdded", TMessageType.Call, ++seqid_));
        E_ExclusionAdded_args __args = new E_ExclusionAdded_args();
        __args.EventId = eventId;
        __args.Exclusion = exclusion;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply carries no data; only success or an exception is reported.
      /// </summary>
      public void recv_E_ExclusionAdded()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_ExclusionAdded_result __result = new E_ExclusionAdded_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Sends the whole list in one frame. Every element must be non-null, because each one is
      /// written through its own Write.
      /// </summary>
      public void E_ExclusionsRemoved(long eventId, List<Exclusion> exclusions)
      {
        send_E_ExclusionsRemoved(eventId, exclusions);
        recv_E_ExclusionsRemoved();
      }

      /// <summary>
      /// A null exclusions leaves field 2 off. An empty list still sends field 2 with zero
      /// elements.
      /// </summary>
      public void send_E_ExclusionsRemoved(long eventId, List<Exclusion> exclusions)
      {
        oprot_.WriteMessageBegin(new TMessage("E_ExclusionsRemoved", TMessageType.Call, ++seqid_));
        E_ExclusionsRemoved_args __args = new E_ExclusionsRemoved_args();
        __args.EventId = eventId;
        __args.Exclusions = exclusions;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// No per-exclusion outcome comes back; the call completes or throws as a whole.
      /// </summary>
      public void recv_E_ExclusionsRemoved()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_ExclusionsRemoved_result __result = new E_ExclusionsRemoved_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event: the argument struct holds nothing else.
      /// </summary>
      public void E_Quitting(long eventId)
      {
        send_E_Quitting(eventId);
        recv_E_Quitting();
      }

      /// <summary>
      /// eventId is written unconditionally, so 0 is sent like any other value.
      /// </summary>
      public void send_E_Quitting(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_Quitting", TMessageType.Call, ++seqid_));
        E_Quitting_args __args = new E_Quitting_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Still waits for a reply, so the call does not return before the handler finishes.
      /// </summary>
      public void recv_E_Quitting()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_Quitting_result __result = new E_Quitting_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries no state of its own; only eventId goes out.
      /// </summary>
      public void E_ApplicationStateChanged(long eventId)
      {
        send_E_ApplicationStateChanged(eventId);
        recv_E_ApplicationStateChanged();
      }

      /// <summary>
      /// Only field 1 is written, and the server-side args struct has no other field to fill.
      /// </summary>
      public void send_E_ApplicationStateChanged(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_ApplicationStateChanged", TMessageType.Call, ++seqid_));
        E_ApplicationStateChanged_args __args = new E_ApplicationStateChanged_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The empty reply is consumed and exception frames are rethrown.
      /// </summary>
      public void recv_E_ApplicationStateChanged()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_ApplicationStateChanged_result __result = new E_ApplicationStateChanged_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only round-trip that blocks until the server acknowledges it.
      /// </summary>
      public void E_CredentialsExpired(long eventId)
      {
        send_E_CredentialsExpired(eventId);
        recv_E_CredentialsExpired();
      }

      /// <summary>
      /// One field, eventId, which is always present on the wire.
      /// </summary>
      public void send_E_CredentialsExpired(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_CredentialsExpired", TMessageType.Call, ++seqid_));
        E_CredentialsExpired_args __args = new E_CredentialsExpired_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns normally once the reply frame is consumed. A handler failure arrives as
      /// TApplicationException.
      /// </summary>
      public void recv_E_CredentialsExpired()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_CredentialsExpired_result __result = new E_CredentialsExpired_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Forwards an InvalidMachineMessage as field 2 alongside the eventId.
      /// </summary>
      public void E_MachineUnlinked(long eventId, InvalidMachineMessage invalidMachineMessage)
      {
        send_E_MachineUnlinked(eventId, invalidMachineMessage);
        recv_E_MachineUnlinked();
      }

      /// <summary>
      /// A null invalidMachineMessage leaves field 2 off, and the handler receives null.
      /// </summary>
      public void send_E_MachineUnlinked(long eventId, InvalidMachineMessage invalidMachineMessage)
      {
        oprot_.WriteMessageBegin(new TMessage("E_MachineUnlinked", TMessageType.Call, ++seqid_));
        E_MachineUnlinked_args __args = new E_MachineUnlinked_args();
        __args.EventId = eventId;
        __args.InvalidMachineMessage = invalidMachineMessage;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// No data comes back. The reply only confirms that the handler ran.
      /// </summary>
      public void recv_E_MachineUnlinked()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_MachineUnlinked_result __result = new E_MachineUnlinked_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Path-carrying event: the string goes as field 2 with the string wire type.
      /// </summary>
      public void E_DisplayAdd(long eventId, string path)
      {
        send_E_DisplayAdd(eventId, path);
        recv_E_DisplayAdd();
      }

      /// <summary>
      /// A null path is omitted, while an empty string is sent and arrives as an empty string.
      /// </summary>
      public void send_E_DisplayAdd(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayAdd", TMessageType.Call, ++seqid_));
        E_DisplayAdd_args __args = new E_DisplayAdd_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads and discards the empty result after checking for an exception frame.
      /// </summary>
      public void recv_E_DisplayAdd()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayAdd_result __result = new E_DisplayAdd_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same wire layout as E_DisplayAdd: eventId, then path.
      /// </summary>
      public void E_DisplayShareFolder(long eventId, string path)
      {
        send_E_DisplayShareFolder(eventId, path);
        recv_E_DisplayShareFolder();
      }

      /// <summary>
      /// path is written as given. Nothing here normalizes or checks it.
      /// </summary>
      public void send_E_DisplayShareFolder(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayShareFolder", TMessageType.Call, ++seqid_));
        E_DisplayShareFolder_args __args = new E_DisplayShareFolder_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// An Exception frame is rethrown after the frame is fully read.
      /// </summary>
      public void recv_E_DisplayShareFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayShareFolder_result __result = new E_DisplayShareFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Round-trip carrying a single path string.
      /// </summary>
      public void E_DisplaySharableLink(long eventId, string path)
      {
        send_E_DisplaySharableLink(eventId, path);
        recv_E_DisplaySharableLink();
      }

      /// <summary>
      /// A null path leaves field 2 absent and arrives as null.
      /// </summary>
      public void send_E_DisplaySharableLink(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplaySharableLink", TMessageType.Call, ++seqid_));
        E_DisplaySharableLink_args __args = new E_DisplaySharableLink_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply holds no result, so nothing is returned to the caller.
      /// </summary>
      public void recv_E_DisplaySharableLink()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplaySharableLink_result __result = new E_DisplaySharableLink_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Path event; it blocks until the remote side has handled it.
      /// </summary>
      public void E_DisplayExcludeFile(long eventId, string path)
      {
        send_E_DisplayExcludeFile(eventId, path);
        recv_E_DisplayExcludeFile();
      }

      /// <summary>
      /// eventId always goes out. path goes out only when non-null.
      /// </summary>
      public void send_E_DisplayExcludeFile(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayExcludeFile", TMessageType.Call, ++seqid_));
        E_DisplayExcludeFile_args __args = new E_DisplayExcludeFile_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the reply frame so that the next call reads from a clean boundary.
      /// </summary>
      public void recv_E_DisplayExcludeFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayExcludeFile_result __result = new E_DisplayExcludeFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event with a long name. The name string must still match the server's map key
      /// exactly.
      /// </summary>
      public void E_DisplayCanNotExcludeDefaultSyncpointLocation(long eventId)
      {
        send_E_DisplayCanNotExcludeDefaultSyncpointLocation(eventId);
        recv_E_DisplayCanNotExcludeDefaultSyncpointLocation();
      }

      /// <summary>
      /// The request body is just field 1.
      /// </summary>
      public void send_E_DisplayCanNotExcludeDefaultSyncpointLocation(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayCanNotExcludeDefaultSyncpointLocation", TMessageType.Call, ++seqid_));
        E_DisplayCanNotExcludeDefaultSyncpointLocation_args __args = new E_DisplayCanNotExcludeDefaultSyncpointLocation_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply; exception frames are rethrown.
      /// </summary>
      public void recv_E_DisplayCanNotExcludeDefaultSyncpointLocation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayCanNotExcludeDefaultSyncpointLocation_result __result = new E_DisplayCanNotExcludeDefaultSyncpointLocation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries an AlertMessage struct as field 2.
      /// </summary>
      public void E_DisplayAlertMessage(long eventId, AlertMessage alertMessage)
      {
        send_E_DisplayAlertMessage(eventId, alertMessage);
        recv_E_DisplayAlertMessage();
      }

      /// <summary>
      /// A null alertMessage is sent as an absent field rather than being rejected here.
      /// </summary>
      public void send_E_DisplayAlertMessage(long eventId, AlertMessage alertMessage)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayAlertMessage", TMessageType.Call, ++seqid_));
        E_DisplayAlertMessage_args __args = new E_DisplayAlertMessage_args();
        __args.EventId = eventId;
        __args.AlertMessage = alertMessage;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Nothing is returned. Success only means the handler did not throw.
      /// </summary>
      public void recv_E_DisplayAlertMessage()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayAlertMessage_result __result = new E_DisplayAlertMessage_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Forwards a DownloadedFile. Its own Write decides which of its four fields go on the wire.
      /// </summary>
      public void E_FileDownloaded(long eventId, DownloadedFile downloadedFile)
      {
        send_E_FileDownloaded(eventId, downloadedFile);
        recv_E_FileDownloaded();
      }

      /// <summary>
      /// Only DownloadedFile fields that are both assigned and non-null are written inside field 2.
      /// </summary>
      public void send_E_FileDownloaded(long eventId, DownloadedFile downloadedFile)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileDownloaded", TMessageType.Call, ++seqid_));
        E_FileDownloaded_args __args = new E_FileDownloaded_args();
        __args.EventId = eventId;
        __args.DownloadedFile = downloadedFile;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The empty result is drained and exception frames are rethrown.
      /// </summary>
      public void recv_E_FileDownloaded()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileDownloaded_result __result = new E_FileDownloaded_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Forwards a DeletedFile, whose Path and SyncPointId are written only if assigned.
      /// </summary>
      public void E_FileDeleted(long eventId, DeletedFile deletedFile)
      {
        send_E_FileDeleted(eventId, deletedFile);
        recv_E_FileDeleted();
      }

      /// <summary>
      /// A null deletedFile omits field 2 entirely, so the handler sees null rather than an empty
      /// struct.
      /// </summary>
      public void send_E_FileDeleted(long eventId, DeletedFile deletedFile)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileDeleted", TMessageType.Call, ++seqid_));
        E_FileDeleted_args __args = new E_FileDeleted_args();
        __args.EventId = eventId;
        __args.DeletedFile = deletedFile;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply confirms completion only.
      /// </summary>
      public void recv_E_FileDeleted()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileDeleted_result __result = new E_FileDeleted_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries an UpdateAvailable struct as field 2.
      /// </summary>
      public void E_UpdateAvailable(long eventId, UpdateAvailable updateAvailable)
      {
        send_E_UpdateAvailable(eventId, updateAvailable);
        recv_E_UpdateAvailable();
      }

      /// <summary>
      /// A null updateAvailable leaves field 2 off the request.
      /// </summary>
      public void send_E_UpdateAvailable(long eventId, UpdateAvailable updateAvailable)
      {
        oprot_.WriteMessageBegin(new TMessage("E_UpdateAvailable", TMessageType.Call, ++seqid_));
        E_UpdateAvailable_args __args = new E_UpdateAvailable_args();
        __args.EventId = eventId;
        __args.UpdateAvailable = updateAvailable;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads one reply frame. A dropped connection throws from the transport.
      /// </summary>
      public void recv_E_UpdateAvailable()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_UpdateAvailable_result __result = new E_UpdateAvailable_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries a StorageEndpointTokenRequiredMessage as field 2.
      /// </summary>
      public void E_StorageEndpointTokenRequired(long eventId, StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage)
      {
        send_E_StorageEndpointTokenRequired(eventId, storageEndpointTokenRequiredMessage);
        recv_E_StorageEndpointTokenRequired();
      }

      /// <summary>
      /// The message object is written at call time. A null message is omitted, not rejected.
      /// </summary>
      public void send_E_StorageEndpointTokenRequired(long eventId, StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage)
      {
        oprot_.WriteMessageBegin(new TMessage("E_StorageEndpointTokenRequired", TMessageType.Call, ++seqid_));
        E_StorageEndpointTokenRequired_args __args = new E_StorageEndpointTokenRequired_args();
        __args.EventId = eventId;
        __args.StorageEndpointTokenRequiredMessage = storageEndpointTokenRequiredMessage;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// No token or other data returns through this call; the reply is empty.
      /// </summary>
      public void recv_E_StorageEndpointTokenRequired()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_StorageEndpointTokenRequired_result __result = new E_StorageEndpointTokenRequired_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Shares CertificateRequiredMessage with E_StorageEndpointCertificateNotFound. Only the
      /// method name tells them apart.
      /// </summary>
      public void E_StorageEndpointCertificateRequired(long eventId, CertificateRequiredMessage message)
      {
        send_E_StorageEndpointCertificateRequired(eventId, message);
        recv_E_StorageEndpointCertificateRequired();
      }

      /// <summary>
      /// Argument field 2 holds the message, or is absent when message is null.
      /// </summary>
      public void send_E_StorageEndpointCertificateRequired(long eventId, CertificateRequiredMessage message)
      {
        oprot_.WriteMessageBegin(new TMessage("E_StorageEndpointCertificateRequired", TMessageType.Call, ++seqid_));
        E_StorageEndpointCertificateRequired_args __args = new E_StorageEndpointCertificateRequired_args();
        __args.EventId = eventId;
        __args.Message = message;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty result; a handler exception comes back as InternalError.
      /// </summary>
      public void recv_E_StorageEndpointCertificateRequired()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_StorageEndpointCertificateRequired_result __result = new E_StorageEndpointCertificateRequired_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same argument type as E_StorageEndpointCertificateRequired, dispatched under a different
      /// name.
      /// </summary>
      public void E_StorageEndpointCertificateNotFound(long eventId, CertificateRequiredMessage message)
      {
        send_E_StorageEndpointCertificateNotFound(eventId, message);
        recv_E_StorageEndpointCertificateNotFound();
      }

      /// <summary>
      /// A null message leaves field 2 absent on the wire.
      /// </summary>
      public void send_E_StorageEndpointCertificateNotFound(long eventId, CertificateRequiredMessage message)
      {
        oprot_.WriteMessageBegin(new TMessage("E_StorageEndpointCertificateNotFound", TMessageType.Call, ++seqid_));
        E_StorageEndpointCertificateNotFound_args __args = new E_StorageEndpointCertificateNotFound_args();
        __args.EventId = eventId;
        __args.Message = message;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply is consumed; nothing is returned.
      /// </summary>
      public void recv_E_StorageEndpointCertificateNotFound()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_StorageEndpointCertificateNotFound_result __result = new E_StorageEndpointCertificateNotFound_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries a MigrateNestedSyncPoints struct as field 2.
      /// </summary>
      public void E_MigrateNestedSyncPoints(long eventId, MigrateNestedSyncPoints migrateNestedSyncPoints)
      {
        send_E_MigrateNestedSyncPoints(eventId, migrateNestedSyncPoints);
        recv_E_MigrateNestedSyncPoints();
      }

      /// <summary>
      /// A null migrateNestedSyncPoints is sent as a missing field.
      /// </summary>
      public void send_E_MigrateNestedSyncPoints(long eventId, MigrateNestedSyncPoints migrateNestedSyncPoints)
      {
        oprot_.WriteMessageBegin(new TMessage("E_MigrateNestedSyncPoints", TMessageType.Call, ++seqid_));
        E_MigrateNestedSyncPoints_args __args = new E_MigrateNestedSyncPoints_args();
        __args.EventId = eventId;
        __args.MigrateNestedSyncPoints = migrateNestedSyncPoints;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the reply. Exception frames become a thrown TApplicationException.
      /// </summary>
      public void recv_E_MigrateNestedSyncPoints()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_MigrateNestedSyncPoints_result __result = new E_MigrateNestedSyncPoints_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries OverQuotaEventArgs as field 2.
      /// </summary>
      public void E_IsOverQuota(long eventId, OverQuotaEventArgs overQuotaEventArgs)
      {
        send_E_IsOverQuota(eventId, overQuotaEventArgs);
        recv_E_IsOverQuota();
      }

      /// <summary>
      /// A null overQuotaEventArgs omits field 2, and the handler receives null.
      /// </summary>
      public void send_E_IsOverQuota(long eventId, OverQuotaEventArgs overQuotaEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_IsOverQuota", TMessageType.Call, ++seqid_));
        E_IsOverQuota_args __args = new E_IsOverQuota_args();
        __args.EventId = eventId;
        __args.OverQuotaEventArgs = overQuotaEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The empty reply is drained; nothing is returned.
      /// </summary>
      public void recv_E_IsOverQuota()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_IsOverQuota_result __result = new E_IsOverQuota_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries UploadFailedEventArgs as field 2.
      /// </summary>
      public void E_UploadFailed(long eventId, UploadFailedEventArgs uploadFailedEventArgs)
      {
        send_E_UploadFailed(eventId, uploadFailedEventArgs);
        recv_E_UploadFailed();
      }

      /// <summary>
      /// A null uploadFailedEventArgs leaves field 2 off the request.
      /// </summary>
      public void send_E_UploadFailed(long eventId, UploadFailedEventArgs uploadFailedEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_UploadFailed", TMessageType.Call, ++seqid_));
        E_UploadFailed_args __args = new E_UploadFailed_args();
        __args.EventId = eventId;
        __args.UploadFailedEventArgs = uploadFailedEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Only success or failure of the handler is reported back.
      /// </summary>
      public void recv_E_UploadFailed()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_UploadFailed_result __result = new E_UploadFailed_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// List-of-SyncPoint event. Null and empty lists are distinct on the wire.
      /// </summary>
      public void E_SyncpointsOnExternalDrive(long eventId, List<SyncPoint> syncpointsOnExternalDrives)
      {
        send_E_SyncpointsOnExternalDrive(eventId, syncpointsOnExternalDrives);
        recv_E_SyncpointsOnExternalDrive();
      }

      /// <summary>
      /// A null list omits field 2. An empty list sends count 0. A null element would fail when its
      /// Write is called.
      /// </summary>
      public void send_E_SyncpointsOnExternalDrive(long eventId, List<SyncPoint> syncpointsOnExternalDrives)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SyncpointsOnExternalDrive", TMessageType.Call, ++seqid_));
        E_SyncpointsOnExternalDrive_args __args = new E_SyncpointsOnExternalDrive_args();
        __args.EventId = eventId;
        __args.SyncpointsOnExternalDrives = syncpointsOnExternalDrives;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply carries nothing per sync point.
      /// </summary>
      public void recv_E_SyncpointsOnExternalDrive()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SyncpointsOnExternalDrive_result __result = new E_SyncpointsOnExternalDrive_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event.
      /// </summary>
      public void E_UpgradeToPolicyExclusions(long eventId)
      {
        send_E_UpgradeToPolicyExclusions(eventId);
        recv_E_UpgradeToPolicyExclusions();
      }

      /// <summary>
      /// The request holds field 1 only, always written.
      /// </summary>
      public void send_E_UpgradeToPolicyExclusions(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_UpgradeToPolicyExclusions", TMessageType.Call, ++seqid_));
        E_UpgradeToPolicyExclusions_args __args = new E_UpgradeToPolicyExclusions_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply consumed; exception frames rethrown.
      /// </summary>
      public void recv_E_UpgradeToPolicyExclusions()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_UpgradeToPolicyExclusions_result __result = new E_UpgradeToPolicyExclusions_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event; it blocks until acknowledged.
      /// </summary>
      public void E_DisplayExcludedByAdminPolicy(long eventId)
      {
        send_E_DisplayExcludedByAdminPolicy(eventId);
        recv_E_DisplayExcludedByAdminPolicy();
      }

      /// <summary>
      /// Only eventId is sent.
      /// </summary>
      public void send_E_DisplayExcludedByAdminPolicy(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayExcludedByAdminPolicy", TMessageType.Call, ++seqid_));
        E_DisplayExcludedByAdminPolicy_args __args = new E_DisplayExcludedByAdminPolicy_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns once the empty reply frame has been read.
      /// </summary>
      public void recv_E_DisplayExcludedByAdminPolicy()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayExcludedByAdminPolicy_result __result = new E_DisplayExcludedByAdminPolicy_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Path event, with the same wire layout as the other Display path calls.
      /// </summary>
      public void E_DisplayManage(long eventId, string path)
      {
        send_E_DisplayManage(eventId, path);
        recv_E_DisplayManage();
      }

      /// <summary>
      /// A null path is omitted and reaches the handler as null.
      /// </summary>
      public void send_E_DisplayManage(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayManage", TMessageType.Call, ++seqid_));
        E_DisplayManage_args __args = new E_DisplayManage_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply is empty; a handler exception is rethrown here.
      /// </summary>
      public void recv_E_DisplayManage()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayManage_result __result = new E_DisplayManage_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Unlike E_DisplayExcludeFile, this sends an IncludePathMessage struct, not a bare path
      /// string.
      /// </summary>
      public void E_DisplayIncludeFile(long eventId, IncludePathMessage message)
      {
        send_E_DisplayIncludeFile(eventId, message);
        recv_E_DisplayIncludeFile();
      }

      /// <summary>
      /// A null message leaves field 2 absent.
      /// </summary>
      public void send_E_DisplayIncludeFile(long eventId, IncludePathMessage message)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayIncludeFile", TMessageType.Call, ++seqid_));
        E_DisplayIncludeFile_args __args = new E_DisplayIncludeFile_args();
        __args.EventId = eventId;
        __args.Message = message;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Nothing is returned after the reply is consumed.
      /// </summary>
      public void recv_E_DisplayIncludeFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayIncludeFile_result __result = new E_DisplayIncludeFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Bare path string, matching E_DisplayExcludeFile rather than its Include counterpart.
      /// </summary>
      public void E_DisplayExcludeFolder(long eventId, string path)
      {
        send_E_DisplayExcludeFolder(eventId, path);
        recv_E_DisplayExcludeFolder();
      }

      /// <summary>
      /// eventId is always sent; path only when non-null.
      /// </summary>
      public void send_E_DisplayExcludeFolder(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayExcludeFolder", TMessageType.Call, ++seqid_));
        E_DisplayExcludeFolder_args __args = new E_DisplayExcludeFolder_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply; exception frames rethrown.
      /// </summary>
      public void recv_E_DisplayExcludeFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayExcludeFolder_result __result = new E_DisplayExcludeFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Sends an IncludePathMessage struct, like E_DisplayIncludeFile.
      /// </summary>
      public void E_DisplayIncludeFolder(long eventId, IncludePathMessage message)
      {
        send_E_DisplayIncludeFolder(eventId, message);
        recv_E_DisplayIncludeFolder();
      }

      /// <summary>
      /// A null message is written as an absent field 2.
      /// </summary>
      public void send_E_DisplayIncludeFolder(long eventId, IncludePathMessage message)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayIncludeFolder", TMessageType.Call, ++seqid_));
        E_DisplayIncludeFolder_args __args = new E_DisplayIncludeFolder_args();
        __args.EventId = eventId;
        __args.Message = message;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads and discards the empty result.
      /// </summary>
      public void recv_E_DisplayIncludeFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayIncludeFolder_result __result = new E_DisplayIncludeFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event.
      /// </summary>
      public void E_DisplayHelpUrl(long eventId)
      {
        send_E_DisplayHelpUrl(eventId);
        recv_E_DisplayHelpUrl();
      }

      /// <summary>
      /// Field 1 only.
      /// </summary>
      public void send_E_DisplayHelpUrl(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayHelpUrl", TMessageType.Call, ++seqid_));
        E_DisplayHelpUrl_args __args = new E_DisplayHelpUrl_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns once the reply frame is read.
      /// </summary>
      public void recv_E_DisplayHelpUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayHelpUrl_result __result = new E_DisplayHelpUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// List-of-struct event. Each FileSystemItemChangedEventArgs is written in list order.
      /// </summary>
      public void E_FileSystemItemStatesChanged(long eventId, List<FileSystemItemChangedEventArgs> itemChangedEventArgs)
      {
        send_E_FileSystemItemStatesChanged(eventId, itemChangedEventArgs);
        recv_E_FileSystemItemStatesChanged();
      }

      /// <summary>
      /// A null list omits field 2. An empty list sends count 0. Every element must be non-null.
      /// </summary>
      public void send_E_FileSystemItemStatesChanged(long eventId, List<FileSystemItemChangedEventArgs> itemChangedEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileSystemItemStatesChanged", TMessageType.Call, ++seqid_));
        E_FileSystemItemStatesChanged_args __args = new E_FileSystemItemStatesChanged_args();
        __args.EventId = eventId;
        __args.ItemChangedEventArgs = itemChangedEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// No per-item status comes back from the handler.
      /// </summary>
      public void recv_E_FileSystemItemStatesChanged()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileSystemItemStatesChanged_result __result = new E_FileSystemItemStatesChanged_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries ClientStartedMessage as field 2.
      /// </summary>
      public void E_ClientStarted(long eventId, ClientStartedMessage clientStartedMessage)
      {
        send_E_ClientStarted(eventId, clientStartedMessage);
        recv_E_ClientStarted();
      }

      /// <summary>
      /// A null clientStartedMessage leaves field 2 off.
      /// </summary>
      public void send_E_ClientStarted(long eventId, ClientStartedMessage clientStartedMessage)
      {
        oprot_.WriteMessageBegin(new TMessage("E_ClientStarted", TMessageType.Call, ++seqid_));
        E_ClientStarted_args __args = new E_ClientStarted_args();
        __args.EventId = eventId;
        __args.ClientStartedMessage = clientStartedMessage;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply; a handler failure becomes TApplicationException.
      /// </summary>
      public void recv_E_ClientStarted()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_ClientStarted_result __result = new E_ClientStarted_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event; it blocks until the handler replies.
      /// </summary>
      public void E_DisplayUI(long eventId)
      {
        send_E_DisplayUI(eventId);
        recv_E_DisplayUI();
      }

      /// <summary>
      /// Field 1 only, written even when eventId is 0.
      /// </summary>
      public void send_E_DisplayUI(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayUI", TMessageType.Call, ++seqid_));
        E_DisplayUI_args __args = new E_DisplayUI_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Drains the empty reply.
      /// </summary>
      public void recv_E_DisplayUI()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayUI_result __result = new E_DisplayUI_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries CanNotFavoriteEventArgs as field 2.
      /// </summary>
      public void E_DisplayCanNotFavorite(long eventId, CanNotFavoriteEventArgs canNotFavoriteEventArgs)
      {
        send_E_DisplayCanNotFavorite(eventId, canNotFavoriteEventArgs);
        recv_E_DisplayCanNotFavorite();
      }

      /// <summary>
      /// A null canNotFavoriteEventArgs is sent as a missing field.
      /// </summary>
      public void send_E_DisplayCanNotFavorite(long eventId, CanNotFavoriteEventArgs canNotFavoriteEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayCanNotFavorite", TMessageType.Call, ++seqid_));
        E_DisplayCanNotFavorite_args __args = new E_DisplayCanNotFavorite_args();
        __args.EventId = eventId;
        __args.CanNotFavoriteEventArgs = canNotFavoriteEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Nothing is returned to the caller.
      /// </summary>
      public void recv_E_DisplayCanNotFavorite()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayCanNotFavorite_result __result = new E_DisplayCanNotFavorite_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Path event, with the same layout as the other Display path calls.
      /// </summary>
      public void E_DisplayFavoriteLowFreeSpace(long eventId, string path)
      {
        send_E_DisplayFavoriteLowFreeSpace(eventId, path);
        recv_E_DisplayFavoriteLowFreeSpace();
      }

      /// <summary>
      /// A null path is omitted; an empty string is still sent.
      /// </summary>
      public void send_E_DisplayFavoriteLowFreeSpace(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayFavoriteLowFreeSpace", TMessageType.Call, ++seqid_));
        E_DisplayFavoriteLowFreeSpace_args __args = new E_DisplayFavoriteLowFreeSpace_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply consumed; exceptions rethrown.
      /// </summary>
      public void recv_E_DisplayFavoriteLowFreeSpace()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayFavoriteLowFreeSpace_result __result = new E_DisplayFavoriteLowFreeSpace_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Path event.
      /// </summary>
      public void E_DisplayNotPartOfASyncPoint(long eventId, string path)
      {
        send_E_DisplayNotPartOfASyncPoint(eventId, path);
        recv_E_DisplayNotPartOfASyncPoint();
      }

      /// <summary>
      /// eventId always goes out; path only when non-null.
      /// </summary>
      public void send_E_DisplayNotPartOfASyncPoint(long eventId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayNotPartOfASyncPoint", TMessageType.Call, ++seqid_));
        E_DisplayNotPartOfASyncPoint_args __args = new E_DisplayNotPartOfASyncPoint_args();
        __args.EventId = eventId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the single reply frame.
      /// </summary>
      public void recv_E_DisplayNotPartOfASyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayNotPartOfASyncPoint_result __result = new E_DisplayNotPartOfASyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries BrowseSyncpointDetails as field 2.
      /// </summary>
      public void E_BrowseSyncPointOnline(long eventId, BrowseSyncpointDetails browseSyncpointDetails)
      {
        send_E_BrowseSyncPointOnline(eventId, browseSyncpointDetails);
        recv_E_BrowseSyncPointOnline();
      }

      /// <summary>
      /// A null browseSyncpointDetails leaves field 2 absent.
      /// </summary>
      public void send_E_BrowseSyncPointOnline(long eventId, BrowseSyncpointDetails browseSyncpointDetails)
      {
        oprot_.WriteMessageBegin(new TMessage("E_BrowseSyncPointOnline", TMessageType.Call, ++seqid_));
        E_BrowseSyncPointOnline_args __args = new E_BrowseSyncPointOnline_args();
        __args.EventId = eventId;
        __args.BrowseSyncpointDetails = browseSyncpointDetails;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply is empty; success only means the handler returned.
      /// </summary>
      public void recv_E_BrowseSyncPointOnline()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_BrowseSyncPointOnline_result __result = new E_BrowseSyncPointOnline_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// SyncPoint event, with the same argument layout as E_SyncPointAdded.
      /// </summary>
      public void E_DisplayDeleteSyncPointUI(long eventId, SyncPoint syncPoint)
      {
        send_E_DisplayDeleteSyncPointUI(eventId, syncPoint);
        recv_E_DisplayDeleteSyncPointUI();
      }

      /// <summary>
      /// A null syncPoint is omitted rather than rejected.
      /// </summary>
      public void send_E_DisplayDeleteSyncPointUI(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayDeleteSyncPointUI", TMessageType.Call, ++seqid_));
        E_DisplayDeleteSyncPointUI_args __args = new E_DisplayDeleteSyncPointUI_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Drains the empty reply.
      /// </summary>
      public void recv_E_DisplayDeleteSyncPointUI()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayDeleteSyncPointUI_result __result = new E_DisplayDeleteSyncPointUI_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// SyncPoint event. The wire shape matches the other SyncPoint calls.
      /// </summary>
      public void E_UnMapSyncPointWithConfirmation(long eventId, SyncPoint syncPoint)
      {
        send_E_UnMapSyncPointWithConfirmation(eventId, syncPoint);
        recv_E_UnMapSyncPointWithConfirmation();
      }

      /// <summary>
      /// A null syncPoint reaches the handler as null.
      /// </summary>
      public void send_E_UnMapSyncPointWithConfirmation(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_UnMapSyncPointWithConfirmation", TMessageType.Call, ++seqid_));
        E_UnMapSyncPointWithConfirmation_args __args = new E_UnMapSyncPointWithConfirmation_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Nothing comes back; exception frames are rethrown.
      /// </summary>
      public void recv_E_UnMapSyncPointWithConfirmation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_UnMapSyncPointWithConfirmation_result __result = new E_UnMapSyncPointWithConfirmation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event.
      /// </summary>
      public void E_DisplayNotConnectedToNetwork(long eventId)
      {
        send_E_DisplayNotConnectedToNetwork(eventId);
        recv_E_DisplayNotConnectedToNetwork();
      }

      /// <summary>
      /// Field 1 only.
      /// </summary>
      public void send_E_DisplayNotConnectedToNetwork(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayNotConnectedToNetwork", TMessageType.Call, ++seqid_));
        E_DisplayNotConnectedToNetwork_args __args = new E_DisplayNotConnectedToNetwork_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the reply frame.
      /// </summary>
      public void recv_E_DisplayNotConnectedToNetwork()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayNotConnectedToNetwork_result __result = new E_DisplayNotConnectedToNetwork_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries a BandwidthProfile struct as field 2.
      /// </summary>
      public void E_BandwidthProfileChanged(long eventId, BandwidthProfile bandwidthProfile)
      {
        send_E_BandwidthProfileChanged(eventId, bandwidthProfile);
        recv_E_BandwidthProfileChanged();
      }

      /// <summary>
      /// A null bandwidthProfile is written as a missing field 2.
      /// </summary>
      public void send_E_BandwidthProfileChanged(long eventId, BandwidthProfile bandwidthProfile)
      {
        oprot_.WriteMessageBegin(new TMessage("E_BandwidthProfileChanged", TMessageType.Call, ++seqid_));
        E_BandwidthProfileChanged_args __args = new E_BandwidthProfileChanged_args();
        __args.EventId = eventId;
        __args.BandwidthProfile = bandwidthProfile;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply; a handler exception is rethrown here.
      /// </summary>
      public void recv_E_BandwidthProfileChanged()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_BandwidthProfileChanged_result __result = new E_BandwidthProfileChanged_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries OpenFileInOfficeOnlineEventArgs. The argument struct names it Args, and on the
      /// wire it is field "args", ID 2.
      /// </summary>
      public void E_OpenFileInOfficeOnline(long eventId, OpenFileInOfficeOnlineEventArgs args)
      {
        send_E_OpenFileInOfficeOnline(eventId, args);
        recv_E_OpenFileInOfficeOnline();
      }

      /// <summary>
      /// A null args leaves field 2 off the request.
      /// </summary>
      public void send_E_OpenFileInOfficeOnline(long eventId, OpenFileInOfficeOnlineEventArgs args)
      {
        oprot_.WriteMessageBegin(new TMessage("E_OpenFileInOfficeOnline", TMessageType.Call, ++seqid_));
        E_OpenFileInOfficeOnline_args __args = new E_OpenFileInOfficeOnline_args();
        __args.EventId = eventId;
        __args.Args = args;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns once the empty reply is read.
      /// </summary>
      public void recv_E_OpenFileInOfficeOnline()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_OpenFileInOfficeOnline_result __result = new E_OpenFileInOfficeOnline_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// SyncPoint event.
      /// </summary>
      public void E_DisplayManageParticipants(long eventId, SyncPoint syncPoint)
      {
        send_E_DisplayManageParticipants(eventId, syncPoint);
        recv_E_DisplayManageParticipants();
      }

      /// <summary>
      /// A null syncPoint omits field 2.
      /// </summary>
      public void send_E_DisplayManageParticipants(long eventId, SyncPoint syncPoint)
      {
        oprot_.WriteMessageBegin(new TMessage("E_DisplayManageParticipants", TMessageType.Call, ++seqid_));
        E_DisplayManageParticipants_args __args = new E_DisplayManageParticipants_args();
        __args.EventId = eventId;
        __args.SyncPoint = syncPoint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Drains the empty reply.
      /// </summary>
      public void recv_E_DisplayManageParticipants()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_DisplayManageParticipants_result __result = new E_DisplayManageParticipants_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// FileLockEventArgs event. E_FileLockUpdated and E_FileUnlocked share this argument type.
      /// </summary>
      public void E_FileLocked(long eventId, FileLockEventArgs fileLockEventArgs)
      {
        send_E_FileLocked(eventId, fileLockEventArgs);
        recv_E_FileLocked();
      }

      /// <summary>
      /// A null fileLockEventArgs leaves field 2 absent.
      /// </summary>
      public void send_E_FileLocked(long eventId, FileLockEventArgs fileLockEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileLocked", TMessageType.Call, ++seqid_));
        E_FileLocked_args __args = new E_FileLocked_args();
        __args.EventId = eventId;
        __args.FileLockEventArgs = fileLockEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Nothing is returned.
      /// </summary>
      public void recv_E_FileLocked()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileLocked_result __result = new E_FileLocked_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same argument type as E_FileLocked, dispatched under its own name.
      /// </summary>
      public void E_FileLockUpdated(long eventId, FileLockEventArgs fileLockEventArgs)
      {
        send_E_FileLockUpdated(eventId, fileLockEventArgs);
        recv_E_FileLockUpdated();
      }

      /// <summary>
      /// Field 2 is written only when fileLockEventArgs is non-null.
      /// </summary>
      public void send_E_FileLockUpdated(long eventId, FileLockEventArgs fileLockEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileLockUpdated", TMessageType.Call, ++seqid_));
        E_FileLockUpdated_args __args = new E_FileLockUpdated_args();
        __args.EventId = eventId;
        __args.FileLockEventArgs = fileLockEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Empty reply; exceptions rethrown.
      /// </summary>
      public void recv_E_FileLockUpdated()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileLockUpdated_result __result = new E_FileLockUpdated_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Same FileLockEventArgs payload as E_FileLocked.
      /// </summary>
      public void E_FileUnlocked(long eventId, FileLockEventArgs fileLockEventArgs)
      {
        send_E_FileUnlocked(eventId, fileLockEventArgs);
        recv_E_FileUnlocked();
      }

      /// <summary>
      /// A null payload arrives at the handler as null.
      /// </summary>
      public void send_E_FileUnlocked(long eventId, FileLockEventArgs fileLockEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileUnlocked", TMessageType.Call, ++seqid_));
        E_FileUnlocked_args __args = new E_FileUnlocked_args();
        __args.EventId = eventId;
        __args.FileLockEventArgs = fileLockEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the reply frame.
      /// </summary>
      public void recv_E_FileUnlocked()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileUnlocked_result __result = new E_FileUnlocked_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Uses FileLockRequestEventArgs, a different struct from the other lock events.
      /// </summary>
      public void E_FileUnlockRequested(long eventId, FileLockRequestEventArgs fileLockRequestEventArgs)
      {
        send_E_FileUnlockRequested(eventId, fileLockRequestEventArgs);
        recv_E_FileUnlockRequested();
      }

      /// <summary>
      /// A null fileLockRequestEventArgs leaves field 2 absent.
      /// </summary>
      public void send_E_FileUnlockRequested(long eventId, FileLockRequestEventArgs fileLockRequestEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_FileUnlockRequested", TMessageType.Call, ++seqid_));
        E_FileUnlockRequested_args __args = new E_FileUnlockRequested_args();
        __args.EventId = eventId;
        __args.FileLockRequestEventArgs = fileLockRequestEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply is empty; handler failures come back as InternalError.
      /// </summary>
      public void recv_E_FileUnlockRequested()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_FileUnlockRequested_result __result = new E_FileUnlockRequested_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// eventId-only event.
      /// </summary>
      public void E_MachineTimeChanged(long eventId)
      {
        send_E_MachineTimeChanged(eventId);
        recv_E_MachineTimeChanged();
      }

      /// <summary>
      /// Field 1 only.
      /// </summary>
      public void send_E_MachineTimeChanged(long eventId)
      {
        oprot_.WriteMessageBegin(new TMessage("E_MachineTimeChanged", TMessageType.Call, ++seqid_));
        E_MachineTimeChanged_args __args = new E_MachineTimeChanged_args();
        __args.EventId = eventId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Drains the empty reply.
      /// </summary>
      public void recv_E_MachineTimeChanged()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_MachineTimeChanged_result __result = new E_MachineTimeChanged_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }

      /// <summary>
      /// Carries SystemSettingsChangedEventArgs as field 2.
      /// </summary>
      public void E_SystemSettingsChanged(long eventId, SystemSettingsChangedEventArgs systemSettingsChangedEventArgs)
      {
        send_E_SystemSettingsChanged(eventId, systemSettingsChangedEventArgs);
        recv_E_SystemSettingsChanged();
      }

      /// <summary>
      /// A null systemSettingsChangedEventArgs is sent as a missing field.
      /// </summary>
      public void send_E_SystemSettingsChanged(long eventId, SystemSettingsChangedEventArgs systemSettingsChangedEventArgs)
      {
        oprot_.WriteMessageBegin(new TMessage("E_SystemSettingsChanged", TMessageType.Call, ++seqid_));
        E_SystemSettingsChanged_args __args = new E_SystemSettingsChanged_args();
        __args.EventId = eventId;
        __args.SystemSettingsChangedEventArgs = systemSettingsChangedEventArgs;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns once the reply is consumed; exception frames are rethrown.
      /// </summary>
      public void recv_E_SystemSettingsChanged()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        E_SystemSettingsChanged_result __result = new E_SystemSettingsChanged_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }
    }

    /// <summary>
    /// Server-side dispatcher. Each Process call reads one message, looks its name up in
    /// processMap_, and runs the matching handler under the request's seqid.
    /// </summary>
    public class Processor : global::Thrift.TProcessor
    {
      /// <summary>
      /// Every method name the Client can send must be registered here. A missing entry makes the
      /// server reply UnknownMethod.
      /// </summary>
      public Processor(ISync iface)
      {
        iface_ = iface;
        // Lookups use Dictionary's default string comparer, which is ordinal and case-sensitive,
        // so names must match the Client's byte for byte.
        processMap_["E_GetReconnectId"] = E_GetReconnectId_Process;
        processMap_["E_EventsRunning"] = E_EventsRunning_Process;
        processMap_["E_SyncPointAdded"] = E_SyncPointAdded_Process;
        processMap_["E_SyncPointDeleted"] = E_SyncPointDeleted_Process;
        processMap_["E_SyncPointModified"] = E_SyncPointModified_Process;
        processMap_["E_SyncPointMapped"] = E_SyncPointMapped_Process;
        processMap_["E_SyncPointUnMapped"] = E_SyncPointUnMapped_Process;
        processMap_["E_SyncPointImplicitlyMapped"] = E_SyncPointImplicitlyMapped_Process;
        processMap_["E_SyncPointImplicitlyUnMapped"] = E_SyncPointImplicitlyUnMapped_Process;
        processMap_["E_PathsExcludedStateChanged"] = E_PathsExcludedStateChanged_Process;
        processMap_["E_ExclusionAdded"] = E_ExclusionAdded_Process;
        processMap_["E_ExclusionsRemoved"] = E_ExclusionsRemoved_Process;
        processMap_["E_Quitting"] = E_Quitting_Process;
        processMap_["E_ApplicationStateChanged"] = E_ApplicationStateChanged_Process;
        processMap_["E_CredentialsExpired"] = E_CredentialsExpired_Process;
        processMap_["E_MachineUnlinked"] = E_MachineUnlinked_Process;
        processMap_["E_DisplayAdd"] = E_DisplayAdd_Process;
        processMap_["E_DisplayShareFolder"] = E_DisplayShareFolder_Process;
        processMap_["E_DisplaySharableLink"] = E_DisplaySharableLink_Process;
        processMap_["E_DisplayExcludeFile"] = E_DisplayExcludeFile_Process;
        processMap_["E_DisplayCanNotExcludeDefaultSyncpointLocation"] = E_DisplayCanNotExcludeDefaultSyncpointLocation_Process;
        processMap_["E_DisplayAlertMessage"] = E_DisplayAlertMessage_Process;
        processMap_["E_FileDownloaded"] = E_FileDownloaded_Process;
        processMap_["E_FileDeleted"] = E_FileDeleted_Process;
        processMap_["E_UpdateAvailable"] = E_UpdateAvailable_Process;
        processMap_["E_StorageEndpointTokenRequired"] = E_StorageEndpointTokenRequired_Process;
        processMap_["E_StorageEndpointCertificateRequired"] = E_StorageEndpointCertificateRequired_Process;
        processMap_["E_StorageEndpointCertificateNotFound"] = E_StorageEndpointCertificateNotFound_Process;
        processMap_["E_MigrateNestedSyncPoints"] = E_MigrateNestedSyncPoints_Process;
        processMap_["E_IsOverQuota"] = E_IsOverQuota_Process;
        processMap_["E_UploadFailed"] = E_UploadFailed_Process;
        processMap_["E_SyncpointsOnExternalDrive"] = E_SyncpointsOnExternalDrive_Process;
        processMap_["E_UpgradeToPolicyExclusions"] = E_UpgradeToPolicyExclusions_Process;
        processMap_["E_DisplayExcludedByAdminPolicy"] = E_DisplayExcludedByAdminPolicy_Process;
        processMap_["E_DisplayManage"] = E_DisplayManage_Process;
        processMap_["E_DisplayIncludeFile"] = E_DisplayIncludeFile_Process;
        processMap_["E_DisplayExcludeFolder"] = E_DisplayExcludeFolder_Process;
        processMap_["E_DisplayIncludeFolder"] = E_DisplayIncludeFolder_Process;
        processMap_["E_DisplayHelpUrl"] = E_DisplayHelpUrl_Process;
        processMap_["E_FileSystemItemStatesChanged"] = E_FileSystemItemStatesChanged_Process;
        processMap_["E_ClientStarted"] = E_ClientStarted_Process;
        processMap_["E_DisplayUI"] = E_DisplayUI_Process;
        processMap_["E_DisplayCanNotFavorite"] = E_DisplayCanNotFavorite_Process;
        processMap_["E_DisplayFavoriteLowFreeSpace"] = E_DisplayFavoriteLowFreeSpace_Process;
        processMap_["E_DisplayNotPartOfASyncPoint"] = E_DisplayNotPartOfASyncPoint_Process;
        processMap_["E_BrowseSyncPointOnline"] = E_BrowseSyncPointOnline_Process;
        processMap_["E_DisplayDeleteSyncPointUI"] = E_DisplayDeleteSyncPointUI_Process;
        processMap_["E_UnMapSyncPointWithConfirmation"] = E_UnMapSyncPointWithConfirmation_Process;
        processMap_["E_DisplayNotConnectedToNetwork"] = E_DisplayNotConnectedToNetwork_Process;
        processMap_["E_BandwidthProfileChanged"] = E_BandwidthProfileChanged_Process;
        processMap_["E_OpenFileInOfficeOnline"] = E_OpenFileInOfficeOnline_Process;
        processMap_["E_DisplayManageParticipants"] = E_DisplayManageParticipants_Process;
        processMap_["E_FileLocked"] = E_FileLocked_Process;
        processMap_["E_FileLockUpdated"] = E_FileLockUpdated_Process;
        processMap_["E_FileUnlocked"] = E_FileUnlocked_Process;
        processMap_["E_FileUnlockRequested"] = E_FileUnlockRequested_Process;
        processMap_["E_MachineTimeChanged"] = E_MachineTimeChanged_Process;
        processMap_["E_SystemSettingsChanged"] = E_SystemSettingsChanged_Process;
      }

      /// <summary>
      /// All handlers share this shape so that processMap_ can hold them. Because the map is
      /// protected, a subclass can add or replace entries.
      /// </summary>
      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private ISync iface_;
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>Handles one call; false when the connection has ended.</summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          // Blocks for the next request. A closed connection shows up as one of the two exceptions
          // caught below.
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // TryGetValue leaves fn null for an unknown name, and the next branch handles that case.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null)
          {
            // The unread arguments are skipped as one struct, so the input stays aligned for the
            // next message.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            global::Thrift.TApplicationException x = new global::Thrift.TApplicationException (global::Thrift.TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
            // The error reply reuses the request's name and seqid so the caller can pair it with
            // its call.
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            // An unknown method does not end the connection; the caller may keep sending.
            return true;
          }
          // Handler exceptions are caught inside each _Process method. Only protocol and transport
          // errors reach the catches below.
          fn(msg.SeqID, iprot, oprot);
        }
        catch (IOException)
        {
          // An I/O failure means the peer is gone, and false tells the serving loop to stop. Any
          // other exception type, such as a protocol error, propagates to the caller.
          return false;
        }
        catch (global::Thrift.Transport.TTransportException)
        {
          return false;
        }
        return true;
      }

      /// <summary>
      /// Arguments are fully read and the message closed before the handler runs, so the input sits
      /// at a frame boundary even if the handler throws.
      /// </summary>
      public void E_GetReconnectId_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_GetReconnectId_args __args = new E_GetReconnectId_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_GetReconnectId_result __result = new E_GetReconnectId_result();
        try
        {
          // A null return is accepted here, but the reply then has no field 0, which the Client
          // turns into MissingResult.
          __result.Success = iface_.E_GetReconnectId();
        }
        catch (Exception ex)
        {
          // Any handler exception becomes InternalError carrying only ex.Message. The exception
          // type and stack stay on this side.
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_GetReconnectId", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          // Returning here skips the normal reply, so each request is answered by exactly one
          // frame.
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_GetReconnectId", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes eventId and reconnectId straight through. Either one is 0 or null if the request
      /// omitted it.
      /// </summary>
      public void E_EventsRunning_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_EventsRunning_args __args = new E_EventsRunning_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_EventsRunning_result __result = new E_EventsRunning_result();
        try
        {
          iface_.E_EventsRunning(__args.EventId, __args.ReconnectId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_EventsRunning", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_EventsRunning", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// A request without field 2 reaches the handler with a null SyncPoint.
      /// </summary>
      public void E_SyncPointAdded_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointAdded_args __args = new E_SyncPointAdded_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointAdded_result __result = new E_SyncPointAdded_result();
        try
        {
          iface_.E_SyncPointAdded(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointAdded", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointAdded", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same flow as E_SyncPointAdded_Process: read, invoke, then reply or report InternalError.
      /// </summary>
      public void E_SyncPointDeleted_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointDeleted_args __args = new E_SyncPointDeleted_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointDeleted_result __result = new E_SyncPointDeleted_result();
        try
        {
          iface_.E_SyncPointDeleted(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointDeleted", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointDeleted", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Hands over SyncPointModified as read. It is null if field 2 was absent or had the wrong
      /// type.
      /// </summary>
      public void E_SyncPointModified_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointModified_args __args = new E_SyncPointModified_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointModified_result __result = new E_SyncPointModified_result();
        try
        {
          iface_.E_SyncPointModified(__args.EventId, __args.SyncPointModified);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointModified", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointModified", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The handler runs on the thread that called Process, so a slow handler delays every later
      /// request on this connection.
      /// </summary>
      public void E_SyncPointMapped_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointMapped_args __args = new E_SyncPointMapped_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointMapped_result __result = new E_SyncPointMapped_result();
        try
        {
          iface_.E_SyncPointMapped(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointMapped", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointMapped", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// A handler exception is reported to the caller and the connection stays open.
      /// </summary>
      public void E_SyncPointUnMapped_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointUnMapped_args __args = new E_SyncPointUnMapped_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointUnMapped_result __result = new E_SyncPointUnMapped_result();
        try
        {
          iface_.E_SyncPointUnMapped(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointUnMapped", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointUnMapped", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The reply is written only after the handler returns, which keeps the Client blocked for
      /// the whole handler run.
      /// </summary>
      public void E_SyncPointImplicitlyMapped_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointImplicitlyMapped_args __args = new E_SyncPointImplicitlyMapped_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointImplicitlyMapped_result __result = new E_SyncPointImplicitlyMapped_result();
        try
        {
          iface_.E_SyncPointImplicitlyMapped(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointImplicitlyMapped", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointImplicitlyMapped", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same read, invoke and reply sequence as the other SyncPoint events.
      /// </summary>
      public void E_SyncPointImplicitlyUnMapped_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncPointImplicitlyUnMapped_args __args = new E_SyncPointImplicitlyUnMapped_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncPointImplicitlyUnMapped_result __result = new E_SyncPointImplicitlyUnMapped_result();
        try
        {
          iface_.E_SyncPointImplicitlyUnMapped(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncPointImplicitlyUnMapped", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncPointImplicitlyUnMapped", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Paths is null when the sender omitted the list and empty when it sent zero entries.
      /// Handlers must allow for both.
      /// </summary>
      public void E_PathsExcludedStateChanged_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_PathsExcludedStateChanged_args __args = new E_PathsExcludedStateChanged_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_PathsExcludedStateChanged_result __result = new E_PathsExcludedStateChanged_result();
        try
        {
          iface_.E_PathsExcludedStateChanged(__args.EventId, __args.Paths);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_PathsExcludedStateChanged", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_PathsExcludedStateChanged", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Exclusion is null if field 2 was missing or mistyped.
      /// </summary>
      public void E_ExclusionAdded_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_ExclusionAdded_args __args = new E_ExclusionAdded_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_ExclusionAdded_result __result = new E_ExclusionAdded_result();
        try
        {
          iface_.E_ExclusionAdded(__args.EventId, __args.Exclusion);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_ExclusionAdded", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_ExclusionAdded", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Exclusions follows the same null-versus-empty rule as Paths.
      /// </summary>
      public void E_ExclusionsRemoved_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_ExclusionsRemoved_args __args = new E_ExclusionsRemoved_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_ExclusionsRemoved_result __result = new E_ExclusionsRemoved_result();
        try
        {
          iface_.E_ExclusionsRemoved(__args.EventId, __args.Exclusions);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_ExclusionsRemoved", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_ExclusionsRemoved", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Only eventId reaches the handler, and it is 0 if field 1 was absent.
      /// </summary>
      public void E_Quitting_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_Quitting_args __args = new E_Quitting_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_Quitting_result __result = new E_Quitting_result();
        try
        {
          iface_.E_Quitting(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_Quitting", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_Quitting", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch; the reply carries no fields.
      /// </summary>
      public void E_ApplicationStateChanged_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_ApplicationStateChanged_args __args = new E_ApplicationStateChanged_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_ApplicationStateChanged_result __result = new E_ApplicationStateChanged_result();
        try
        {
          iface_.E_ApplicationStateChanged(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_ApplicationStateChanged", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_ApplicationStateChanged", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch. A handler exception still produces exactly one reply frame.
      /// </summary>
      public void E_CredentialsExpired_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_CredentialsExpired_args __args = new E_CredentialsExpired_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_CredentialsExpired_result __result = new E_CredentialsExpired_result();
        try
        {
          iface_.E_CredentialsExpired(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_CredentialsExpired", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_CredentialsExpired", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// InvalidMachineMessage is passed as read, possibly null.
      /// </summary>
      public void E_MachineUnlinked_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_MachineUnlinked_args __args = new E_MachineUnlinked_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_MachineUnlinked_result __result = new E_MachineUnlinked_result();
        try
        {
          iface_.E_MachineUnlinked(__args.EventId, __args.InvalidMachineMessage);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_MachineUnlinked", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_MachineUnlinked", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path is passed as read. It is null when the sender omitted it, never defaulted to an empty
      /// string.
      /// </summary>
      public void E_DisplayAdd_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayAdd_args __args = new E_DisplayAdd_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayAdd_result __result = new E_DisplayAdd_result();
        try
        {
          iface_.E_DisplayAdd(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayAdd", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayAdd", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path dispatch; it follows the same null rule as E_DisplayAdd_Process.
      /// </summary>
      public void E_DisplayShareFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayShareFolder_args __args = new E_DisplayShareFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayShareFolder_result __result = new E_DisplayShareFolder_result();
        try
        {
          iface_.E_DisplayShareFolder(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayShareFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayShareFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path dispatch. Only ex.Message of a handler exception crosses the wire.
      /// </summary>
      public void E_DisplaySharableLink_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplaySharableLink_args __args = new E_DisplaySharableLink_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplaySharableLink_result __result = new E_DisplaySharableLink_result();
        try
        {
          iface_.E_DisplaySharableLink(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplaySharableLink", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplaySharableLink", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path dispatch; the reply is empty on success.
      /// </summary>
      public void E_DisplayExcludeFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayExcludeFile_args __args = new E_DisplayExcludeFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayExcludeFile_result __result = new E_DisplayExcludeFile_result();
        try
        {
          iface_.E_DisplayExcludeFile(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayExcludeFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayExcludeFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_DisplayCanNotExcludeDefaultSyncpointLocation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayCanNotExcludeDefaultSyncpointLocation_args __args = new E_DisplayCanNotExcludeDefaultSyncpointLocation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayCanNotExcludeDefaultSyncpointLocation_result __result = new E_DisplayCanNotExcludeDefaultSyncpointLocation_result();
        try
        {
          iface_.E_DisplayCanNotExcludeDefaultSyncpointLocation(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayCanNotExcludeDefaultSyncpointLocation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayCanNotExcludeDefaultSyncpointLocation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// AlertMessage is null if field 2 was absent.
      /// </summary>
      public void E_DisplayAlertMessage_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayAlertMessage_args __args = new E_DisplayAlertMessage_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayAlertMessage_result __result = new E_DisplayAlertMessage_result();
        try
        {
          iface_.E_DisplayAlertMessage(__args.EventId, __args.AlertMessage);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayAlertMessage", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayAlertMessage", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// DownloadedFile arrives with only the fields its sender assigned; the rest keep their unset
      /// flags.
      /// </summary>
      public void E_FileDownloaded_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileDownloaded_args __args = new E_FileDownloaded_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileDownloaded_result __result = new E_FileDownloaded_result();
        try
        {
          iface_.E_FileDownloaded(__args.EventId, __args.DownloadedFile);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileDownloaded", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileDownloaded", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// DeletedFile arrives with only the fields its sender assigned.
      /// </summary>
      public void E_FileDeleted_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileDeleted_args __args = new E_FileDeleted_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileDeleted_result __result = new E_FileDeleted_result();
        try
        {
          iface_.E_FileDeleted(__args.EventId, __args.DeletedFile);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileDeleted", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileDeleted", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// UpdateAvailable is passed as read, possibly null.
      /// </summary>
      public void E_UpdateAvailable_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_UpdateAvailable_args __args = new E_UpdateAvailable_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_UpdateAvailable_result __result = new E_UpdateAvailable_result();
        try
        {
          iface_.E_UpdateAvailable(__args.EventId, __args.UpdateAvailable);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_UpdateAvailable", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_UpdateAvailable", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// StorageEndpointTokenRequiredMessage is passed as read. The reply carries nothing back.
      /// </summary>
      public void E_StorageEndpointTokenRequired_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_StorageEndpointTokenRequired_args __args = new E_StorageEndpointTokenRequired_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_StorageEndpointTokenRequired_result __result = new E_StorageEndpointTokenRequired_result();
        try
        {
          iface_.E_StorageEndpointTokenRequired(__args.EventId, __args.StorageEndpointTokenRequiredMessage);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_StorageEndpointTokenRequired", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_StorageEndpointTokenRequired", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Message is a CertificateRequiredMessage, or null when the sender omitted field 2.
      /// </summary>
      public void E_StorageEndpointCertificateRequired_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_StorageEndpointCertificateRequired_args __args = new E_StorageEndpointCertificateRequired_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_StorageEndpointCertificateRequired_result __result = new E_StorageEndpointCertificateRequired_result();
        try
        {
          iface_.E_StorageEndpointCertificateRequired(__args.EventId, __args.Message);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_StorageEndpointCertificateRequired", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_StorageEndpointCertificateRequired", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same argument type as E_StorageEndpointCertificateRequired_Process, routed to a different
      /// handler method.
      /// </summary>
      public void E_StorageEndpointCertificateNotFound_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_StorageEndpointCertificateNotFound_args __args = new E_StorageEndpointCertificateNotFound_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_StorageEndpointCertificateNotFound_result __result = new E_StorageEndpointCertificateNotFound_result();
        try
        {
          iface_.E_StorageEndpointCertificateNotFound(__args.EventId, __args.Message);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_StorageEndpointCertificateNotFound", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_StorageEndpointCertificateNotFound", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// MigrateNestedSyncPoints is passed as read, possibly null.
      /// </summary>
      public void E_MigrateNestedSyncPoints_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_MigrateNestedSyncPoints_args __args = new E_MigrateNestedSyncPoints_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_MigrateNestedSyncPoints_result __result = new E_MigrateNestedSyncPoints_result();
        try
        {
          iface_.E_MigrateNestedSyncPoints(__args.EventId, __args.MigrateNestedSyncPoints);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_MigrateNestedSyncPoints", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_MigrateNestedSyncPoints", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// OverQuotaEventArgs is passed as read, possibly null.
      /// </summary>
      public void E_IsOverQuota_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_IsOverQuota_args __args = new E_IsOverQuota_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_IsOverQuota_result __result = new E_IsOverQuota_result();
        try
        {
          iface_.E_IsOverQuota(__args.EventId, __args.OverQuotaEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_IsOverQuota", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_IsOverQuota", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// UploadFailedEventArgs is passed as read, possibly null.
      /// </summary>
      public void E_UploadFailed_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_UploadFailed_args __args = new E_UploadFailed_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_UploadFailed_result __result = new E_UploadFailed_result();
        try
        {
          iface_.E_UploadFailed(__args.EventId, __args.UploadFailedEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_UploadFailed", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_UploadFailed", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// SyncpointsOnExternalDrives is null when omitted and empty when the sender sent zero
      /// entries.
      /// </summary>
      public void E_SyncpointsOnExternalDrive_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SyncpointsOnExternalDrive_args __args = new E_SyncpointsOnExternalDrive_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SyncpointsOnExternalDrive_result __result = new E_SyncpointsOnExternalDrive_result();
        try
        {
          iface_.E_SyncpointsOnExternalDrive(__args.EventId, __args.SyncpointsOnExternalDrives);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SyncpointsOnExternalDrive", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SyncpointsOnExternalDrive", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_UpgradeToPolicyExclusions_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_UpgradeToPolicyExclusions_args __args = new E_UpgradeToPolicyExclusions_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_UpgradeToPolicyExclusions_result __result = new E_UpgradeToPolicyExclusions_result();
        try
        {
          iface_.E_UpgradeToPolicyExclusions(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_UpgradeToPolicyExclusions", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_UpgradeToPolicyExclusions", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_DisplayExcludedByAdminPolicy_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayExcludedByAdminPolicy_args __args = new E_DisplayExcludedByAdminPolicy_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayExcludedByAdminPolicy_result __result = new E_DisplayExcludedByAdminPolicy_result();
        try
        {
          iface_.E_DisplayExcludedByAdminPolicy(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayExcludedByAdminPolicy", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayExcludedByAdminPolicy", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path is passed as read, possibly null.
      /// </summary>
      public void E_DisplayManage_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayManage_args __args = new E_DisplayManage_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayManage_result __result = new E_DisplayManage_result();
        try
        {
          iface_.E_DisplayManage(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayManage", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayManage", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Message is an IncludePathMessage, or null when omitted.
      /// </summary>
      public void E_DisplayIncludeFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayIncludeFile_args __args = new E_DisplayIncludeFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayIncludeFile_result __result = new E_DisplayIncludeFile_result();
        try
        {
          iface_.E_DisplayIncludeFile(__args.EventId, __args.Message);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayIncludeFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayIncludeFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path is passed as read, possibly null.
      /// </summary>
      public void E_DisplayExcludeFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayExcludeFolder_args __args = new E_DisplayExcludeFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayExcludeFolder_result __result = new E_DisplayExcludeFolder_result();
        try
        {
          iface_.E_DisplayExcludeFolder(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayExcludeFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayExcludeFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Message is an IncludePathMessage, or null when omitted.
      /// </summary>
      public void E_DisplayIncludeFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayIncludeFolder_args __args = new E_DisplayIncludeFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayIncludeFolder_result __result = new E_DisplayIncludeFolder_result();
        try
        {
          iface_.E_DisplayIncludeFolder(__args.EventId, __args.Message);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayIncludeFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayIncludeFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_DisplayHelpUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayHelpUrl_args __args = new E_DisplayHelpUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayHelpUrl_result __result = new E_DisplayHelpUrl_result();
        try
        {
          iface_.E_DisplayHelpUrl(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayHelpUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayHelpUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// ItemChangedEventArgs is null when omitted and empty when sent with zero entries.
      /// </summary>
      public void E_FileSystemItemStatesChanged_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileSystemItemStatesChanged_args __args = new E_FileSystemItemStatesChanged_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileSystemItemStatesChanged_result __result = new E_FileSystemItemStatesChanged_result();
        try
        {
          iface_.E_FileSystemItemStatesChanged(__args.EventId, __args.ItemChangedEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileSystemItemStatesChanged", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileSystemItemStatesChanged", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// ClientStartedMessage is passed as read, possibly null.
      /// </summary>
      public void E_ClientStarted_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_ClientStarted_args __args = new E_ClientStarted_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_ClientStarted_result __result = new E_ClientStarted_result();
        try
        {
          iface_.E_ClientStarted(__args.EventId, __args.ClientStartedMessage);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_ClientStarted", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_ClientStarted", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_DisplayUI_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayUI_args __args = new E_DisplayUI_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayUI_result __result = new E_DisplayUI_result();
        try
        {
          iface_.E_DisplayUI(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayUI", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayUI", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// CanNotFavoriteEventArgs is passed as read, possibly null.
      /// </summary>
      public void E_DisplayCanNotFavorite_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayCanNotFavorite_args __args = new E_DisplayCanNotFavorite_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayCanNotFavorite_result __result = new E_DisplayCanNotFavorite_result();
        try
        {
          iface_.E_DisplayCanNotFavorite(__args.EventId, __args.CanNotFavoriteEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayCanNotFavorite", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayCanNotFavorite", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path is passed as read, possibly null.
      /// </summary>
      public void E_DisplayFavoriteLowFreeSpace_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayFavoriteLowFreeSpace_args __args = new E_DisplayFavoriteLowFreeSpace_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayFavoriteLowFreeSpace_result __result = new E_DisplayFavoriteLowFreeSpace_result();
        try
        {
          iface_.E_DisplayFavoriteLowFreeSpace(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayFavoriteLowFreeSpace", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayFavoriteLowFreeSpace", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Path is passed as read, possibly null.
      /// </summary>
      public void E_DisplayNotPartOfASyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayNotPartOfASyncPoint_args __args = new E_DisplayNotPartOfASyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayNotPartOfASyncPoint_result __result = new E_DisplayNotPartOfASyncPoint_result();
        try
        {
          iface_.E_DisplayNotPartOfASyncPoint(__args.EventId, __args.Path);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayNotPartOfASyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayNotPartOfASyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// BrowseSyncpointDetails is passed as read, possibly null.
      /// </summary>
      public void E_BrowseSyncPointOnline_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_BrowseSyncPointOnline_args __args = new E_BrowseSyncPointOnline_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_BrowseSyncPointOnline_result __result = new E_BrowseSyncPointOnline_result();
        try
        {
          iface_.E_BrowseSyncPointOnline(__args.EventId, __args.BrowseSyncpointDetails);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_BrowseSyncPointOnline", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_BrowseSyncPointOnline", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// SyncPoint is passed as read, possibly null.
      /// </summary>
      public void E_DisplayDeleteSyncPointUI_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayDeleteSyncPointUI_args __args = new E_DisplayDeleteSyncPointUI_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayDeleteSyncPointUI_result __result = new E_DisplayDeleteSyncPointUI_result();
        try
        {
          iface_.E_DisplayDeleteSyncPointUI(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayDeleteSyncPointUI", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayDeleteSyncPointUI", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// SyncPoint is passed as read, possibly null.
      /// </summary>
      public void E_UnMapSyncPointWithConfirmation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_UnMapSyncPointWithConfirmation_args __args = new E_UnMapSyncPointWithConfirmation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_UnMapSyncPointWithConfirmation_result __result = new E_UnMapSyncPointWithConfirmation_result();
        try
        {
          iface_.E_UnMapSyncPointWithConfirmation(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_UnMapSyncPointWithConfirmation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_UnMapSyncPointWithConfirmation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_DisplayNotConnectedToNetwork_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayNotConnectedToNetwork_args __args = new E_DisplayNotConnectedToNetwork_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayNotConnectedToNetwork_result __result = new E_DisplayNotConnectedToNetwork_result();
        try
        {
          iface_.E_DisplayNotConnectedToNetwork(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayNotConnectedToNetwork", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayNotConnectedToNetwork", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// BandwidthProfile is passed as read, possibly null.
      /// </summary>
      public void E_BandwidthProfileChanged_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_BandwidthProfileChanged_args __args = new E_BandwidthProfileChanged_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_BandwidthProfileChanged_result __result = new E_BandwidthProfileChanged_result();
        try
        {
          iface_.E_BandwidthProfileChanged(__args.EventId, __args.BandwidthProfile);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_BandwidthProfileChanged", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_BandwidthProfileChanged", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Args is passed as read, possibly null.
      /// </summary>
      public void E_OpenFileInOfficeOnline_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_OpenFileInOfficeOnline_args __args = new E_OpenFileInOfficeOnline_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_OpenFileInOfficeOnline_result __result = new E_OpenFileInOfficeOnline_result();
        try
        {
          iface_.E_OpenFileInOfficeOnline(__args.EventId, __args.Args);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_OpenFileInOfficeOnline", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_OpenFileInOfficeOnline", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// SyncPoint is passed as read, possibly null.
      /// </summary>
      public void E_DisplayManageParticipants_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_DisplayManageParticipants_args __args = new E_DisplayManageParticipants_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_DisplayManageParticipants_result __result = new E_DisplayManageParticipants_result();
        try
        {
          iface_.E_DisplayManageParticipants(__args.EventId, __args.SyncPoint);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_DisplayManageParticipants", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_DisplayManageParticipants", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// FileLockEventArgs is passed as read, possibly null.
      /// </summary>
      public void E_FileLocked_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileLocked_args __args = new E_FileLocked_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileLocked_result __result = new E_FileLocked_result();
        try
        {
          iface_.E_FileLocked(__args.EventId, __args.FileLockEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileLocked", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileLocked", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same argument type as E_FileLocked_Process, routed to E_FileLockUpdated.
      /// </summary>
      public void E_FileLockUpdated_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileLockUpdated_args __args = new E_FileLockUpdated_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileLockUpdated_result __result = new E_FileLockUpdated_result();
        try
        {
          iface_.E_FileLockUpdated(__args.EventId, __args.FileLockEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileLockUpdated", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileLockUpdated", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same argument type as E_FileLocked_Process, routed to E_FileUnlocked.
      /// </summary>
      public void E_FileUnlocked_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileUnlocked_args __args = new E_FileUnlocked_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileUnlocked_result __result = new E_FileUnlocked_result();
        try
        {
          iface_.E_FileUnlocked(__args.EventId, __args.FileLockEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileUnlocked", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileUnlocked", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// FileLockRequestEventArgs is passed as read, possibly null.
      /// </summary>
      public void E_FileUnlockRequested_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_FileUnlockRequested_args __args = new E_FileUnlockRequested_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_FileUnlockRequested_result __result = new E_FileUnlockRequested_result();
        try
        {
          iface_.E_FileUnlockRequested(__args.EventId, __args.FileLockRequestEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_FileUnlockRequested", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_FileUnlockRequested", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// eventId-only dispatch.
      /// </summary>
      public void E_MachineTimeChanged_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_MachineTimeChanged_args __args = new E_MachineTimeChanged_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_MachineTimeChanged_result __result = new E_MachineTimeChanged_result();
        try
        {
          iface_.E_MachineTimeChanged(__args.EventId);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_MachineTimeChanged", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_MachineTimeChanged", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// SystemSettingsChangedEventArgs is passed as read, possibly null.
      /// </summary>
      public void E_SystemSettingsChanged_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        E_SystemSettingsChanged_args __args = new E_SystemSettingsChanged_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        E_SystemSettingsChanged_result __result = new E_SystemSettingsChanged_result();
        try
        {
          iface_.E_SystemSettingsChanged(__args.EventId, __args.SystemSettingsChangedEventArgs);
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("E_SystemSettingsChanged", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("E_SystemSettingsChanged", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }

    /// <summary>
    /// Request body with no fields. Read skips anything the peer sends, and Write emits only the
    /// stop marker.
    /// </summary>
    [System.Serializable]
    public class E_GetReconnectId_args : TBase
    {

      public void Read(TProtocol iprot)
      {
        // The increment and the decrement in finally keep the depth count balanced even when
        // reading throws midway.
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            // Every incoming field is skipped by its declared type, so unexpected content is
            // consumed without being kept.
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_GetReconnectId_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Reply body. Success uses field ID 0, the slot reserved for a call's return value.
    /// </summary>
    [System.Serializable]
    public class E_GetReconnectId_result : TBase
    {
      public byte[] Success;
      /// <summary>
      /// Raised only when field 0 is read with the string type, so the Client can tell a missing
      /// result from an empty array.
      /// </summary>
      public bool HasSuccess;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 0 && field.Type == TType.String) {
              Success = iprot.ReadBinary();
              HasSuccess = true;
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_GetReconnectId_result"));
          // A null Success writes no field, and the reader then sees HasSuccess false.
          if (Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteBinary(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId (I64) and field 2 is reconnectId (binary, sent with the
    /// string type).
    /// </summary>
    [System.Serializable]
    public class E_EventsRunning_args : TBase
    {
      public long EventId;
      public byte[] ReconnectId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            // Both the ID and the wire type must match. Otherwise the field is skipped and keeps
            // its default.
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              ReconnectId = iprot.ReadBinary();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_EventsRunning_args"));
          {
            // eventId is a value type and is always written, including 0.
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          // Null means the field is absent, and the reader leaves ReconnectId null.
          if (ReconnectId != null) {
            oprot.WriteFieldBegin(new TField("reconnectId", TType.String, 2));
            oprot.WriteBinary(ReconnectId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body. Read skips any fields and Write sends only the stop marker.
    /// </summary>
    [System.Serializable]
    public class E_EventsRunning_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_EventsRunning_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is syncPoint (struct). An absent or mistyped
    /// field stays 0 or null.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointAdded_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              // A new SyncPoint is built for each read, and its own Read takes one more recursion
              // level.
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointAdded_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          // Field 2 is written only when SyncPoint is non-null.
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointAdded.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointAdded_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointAdded_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and syncPoint, with the same IDs as E_SyncPointAdded_args.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointDeleted_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointDeleted_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointDeleted.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointDeleted_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointDeleted_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is a SyncPointModified struct.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointModified_args : TBase
    {
      public long EventId;
      public SyncPointModified SyncPointModified;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPointModified = new SyncPointModified();
              SyncPointModified.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointModified_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPointModified != null) {
            oprot.WriteFieldBegin(new TField("syncPointModified", TType.Struct, 2));
            SyncPointModified.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointModified.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointModified_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointModified_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and syncPoint as fields 1 and 2.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointMapped_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointMapped_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointMapped.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointMapped_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointMapped_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and syncPoint as fields 1 and 2.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointUnMapped_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointUnMapped_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointUnMapped.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointUnMapped_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointUnMapped_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and syncPoint as fields 1 and 2.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointImplicitlyMapped_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointImplicitlyMapped_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointImplicitlyMapped.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointImplicitlyMapped_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointImplicitlyMapped_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and syncPoint as fields 1 and 2.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointImplicitlyUnMapped_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointImplicitlyUnMapped_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncPointImplicitlyUnMapped.
    /// </summary>
    [System.Serializable]
    public class E_SyncPointImplicitlyUnMapped_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncPointImplicitlyUnMapped_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is a list of strings. Paths stays null unless
    /// field 2 arrives as a list.
    /// </summary>
    [System.Serializable]
    public class E_PathsExcludedStateChanged_args : TBase
    {
      public long EventId;
      public List<string> Paths;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              // A new list is created for each read, so entries from an earlier read are not kept.
              Paths = new List<string>();
              {
                // The element count comes from the wire, and exactly that many strings are read.
                // Example: a count of 3 reads three strings, even if each is empty.
                TList _list1 = iprot.ReadListBegin();
                for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  string _elem3;
                  _elem3 = iprot.ReadString();
                  Paths.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_PathsExcludedStateChanged_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          // A null Paths omits the field. An empty Paths writes a list header with count 0.
          if (Paths != null) {
            oprot.WriteFieldBegin(new TField("paths", TType.List, 2));
            {
              // The header count is taken from Paths.Count before iterating, so the list must not
              // change while it is being written.
              oprot.WriteListBegin(new TList(TType.String, Paths.Count));
              foreach (string _iter4 in Paths)
              {
                oprot.WriteString(_iter4);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_PathsExcludedStateChanged.
    /// </summary>
    [System.Serializable]
    public class E_PathsExcludedStateChanged_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_PathsExcludedStateChanged_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is an Exclusion struct.
    /// </summary>
    [System.Serializable]
    public class E_ExclusionAdded_args : TBase
    {
      public long EventId;
      public Exclusion Exclusion;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              Exclusion = new Exclusion();
              Exclusion.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ExclusionAdded_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Exclusion != null) {
            oprot.WriteFieldBegin(new TField("exclusion", TType.Struct, 2));
            Exclusion.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_ExclusionAdded.
    /// </summary>
    [System.Serializable]
    public class E_ExclusionAdded_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ExclusionAdded_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is a list of Exclusion structs.
    /// </summary>
    [System.Serializable]
    public class E_ExclusionsRemoved_args : TBase
    {
      public long EventId;
      public List<Exclusion> Exclusions;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              Exclusions = new List<Exclusion>();
              {
                TList _list5 = iprot.ReadListBegin();
                for(int _i6 = 0; _i6 < _list5.Count; ++_i6)
                {
                  Exclusion _elem7;
                  // Each element is a fresh Exclusion read in place. A failure partway leaves the
                  // list holding only the elements before it.
                  _elem7 = new Exclusion();
                  _elem7.Read(iprot);
                  Exclusions.Add(_elem7);
                }
                iprot.ReadListEnd();
              }
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ExclusionsRemoved_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Exclusions != null) {
            oprot.WriteFieldBegin(new TField("exclusions", TType.List, 2));
            {
              // The count is written first, so the number of elements written must equal
              // Exclusions.Count.
              oprot.WriteListBegin(new TList(TType.Struct, Exclusions.Count));
              foreach (Exclusion _iter8 in Exclusions)
              {
                // A null element throws here, in the middle of a frame that has already been
                // started.
                _iter8.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_ExclusionsRemoved.
    /// </summary>
    [System.Serializable]
    public class E_ExclusionsRemoved_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ExclusionsRemoved_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only field 1, eventId.
    /// </summary>
    [System.Serializable]
    public class E_Quitting_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            // eventId stays 0 if field 1 is absent or arrives with a type other than I64.
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_Quitting_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_Quitting.
    /// </summary>
    [System.Serializable]
    public class E_Quitting_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_Quitting_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_ApplicationStateChanged_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ApplicationStateChanged_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_ApplicationStateChanged.
    /// </summary>
    [System.Serializable]
    public class E_ApplicationStateChanged_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ApplicationStateChanged_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_CredentialsExpired_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_CredentialsExpired_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_CredentialsExpired.
    /// </summary>
    [System.Serializable]
    public class E_CredentialsExpired_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_CredentialsExpired_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is an InvalidMachineMessage struct.
    /// </summary>
    [System.Serializable]
    public class E_MachineUnlinked_args : TBase
    {
      public long EventId;
      public InvalidMachineMessage InvalidMachineMessage;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              InvalidMachineMessage = new InvalidMachineMessage();
              InvalidMachineMessage.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_MachineUnlinked_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (InvalidMachineMessage != null) {
            oprot.WriteFieldBegin(new TField("invalidMachineMessage", TType.Struct, 2));
            InvalidMachineMessage.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_MachineUnlinked.
    /// </summary>
    [System.Serializable]
    public class E_MachineUnlinked_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_MachineUnlinked_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayAdd_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              // A path arriving as a string is stored as read, including an empty string. Only an
              // absent field leaves it null.
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayAdd_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          // A null Path omits field 2. An empty string is written normally.
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayAdd.
    /// </summary>
    [System.Serializable]
    public class E_DisplayAdd_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayAdd_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayShareFolder_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayShareFolder_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayShareFolder.
    /// </summary>
    [System.Serializable]
    public class E_DisplayShareFolder_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayShareFolder_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplaySharableLink_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplaySharableLink_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplaySharableLink.
    /// </summary>
    [System.Serializable]
    public class E_DisplaySharableLink_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplaySharableLink_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayExcludeFile_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayExcludeFile_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayExcludeFile.
    /// </summary>
    [System.Serializable]
    public class E_DisplayExcludeFile_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayExcludeFile_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_DisplayCanNotExcludeDefaultSyncpointLocation_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayCanNotExcludeDefaultSyncpointLocation_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayCanNotExcludeDefaultSyncpointLocation.
    /// </summary>
    [System.Serializable]
    public class E_DisplayCanNotExcludeDefaultSyncpointLocation_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayCanNotExcludeDefaultSyncpointLocation_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an AlertMessage struct.
    /// </summary>
    [System.Serializable]
    public class E_DisplayAlertMessage_args : TBase
    {
      public long EventId;
      public AlertMessage AlertMessage;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              AlertMessage = new AlertMessage();
              AlertMessage.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayAlertMessage_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (AlertMessage != null) {
            oprot.WriteFieldBegin(new TField("alertMessage", TType.Struct, 2));
            AlertMessage.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayAlertMessage.
    /// </summary>
    [System.Serializable]
    public class E_DisplayAlertMessage_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayAlertMessage_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a DownloadedFile struct, which carries its own set flags.
    /// </summary>
    [System.Serializable]
    public class E_FileDownloaded_args : TBase
    {
      public long EventId;
      public DownloadedFile DownloadedFile;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              DownloadedFile = new DownloadedFile();
              DownloadedFile.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileDownloaded_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (DownloadedFile != null) {
            oprot.WriteFieldBegin(new TField("downloadedFile", TType.Struct, 2));
            DownloadedFile.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileDownloaded.
    /// </summary>
    [System.Serializable]
    public class E_FileDownloaded_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileDownloaded_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a DeletedFile struct.
    /// </summary>
    [System.Serializable]
    public class E_FileDeleted_args : TBase
    {
      public long EventId;
      public DeletedFile DeletedFile;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              DeletedFile = new DeletedFile();
              DeletedFile.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileDeleted_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (DeletedFile != null) {
            oprot.WriteFieldBegin(new TField("deletedFile", TType.Struct, 2));
            DeletedFile.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileDeleted.
    /// </summary>
    [System.Serializable]
    public class E_FileDeleted_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileDeleted_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an UpdateAvailable struct.
    /// </summary>
    [System.Serializable]
    public class E_UpdateAvailable_args : TBase
    {
      public long EventId;
      public UpdateAvailable UpdateAvailable;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              UpdateAvailable = new UpdateAvailable();
              UpdateAvailable.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UpdateAvailable_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (UpdateAvailable != null) {
            oprot.WriteFieldBegin(new TField("updateAvailable", TType.Struct, 2));
            UpdateAvailable.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_UpdateAvailable.
    /// </summary>
    [System.Serializable]
    public class E_UpdateAvailable_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UpdateAvailable_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a StorageEndpointTokenRequiredMessage struct.
    /// </summary>
    [System.Serializable]
    public class E_StorageEndpointTokenRequired_args : TBase
    {
      public long EventId;
      public StorageEndpointTokenRequiredMessage StorageEndpointTokenRequiredMessage;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              StorageEndpointTokenRequiredMessage = new StorageEndpointTokenRequiredMessage();
              StorageEndpointTokenRequiredMessage.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_StorageEndpointTokenRequired_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (StorageEndpointTokenRequiredMessage != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointTokenRequiredMessage", TType.Struct, 2));
            StorageEndpointTokenRequiredMessage.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_StorageEndpointTokenRequired.
    /// </summary>
    [System.Serializable]
    public class E_StorageEndpointTokenRequired_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_StorageEndpointTokenRequired_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a CertificateRequiredMessage, written under the field name
    /// "message".
    /// </summary>
    [System.Serializable]
    public class E_StorageEndpointCertificateRequired_args : TBase
    {
      public long EventId;
      public CertificateRequiredMessage Message;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              Message = new CertificateRequiredMessage();
              Message.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_StorageEndpointCertificateRequired_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Message != null) {
            oprot.WriteFieldBegin(new TField("message", TType.Struct, 2));
            Message.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_StorageEndpointCertificateRequired.
    /// </summary>
    [System.Serializable]
    public class E_StorageEndpointCertificateRequired_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_StorageEndpointCertificateRequired_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Same layout as E_StorageEndpointCertificateRequired_args.
    /// </summary>
    [System.Serializable]
    public class E_StorageEndpointCertificateNotFound_args : TBase
    {
      public long EventId;
      public CertificateRequiredMessage Message;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              Message = new CertificateRequiredMessage();
              Message.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_StorageEndpointCertificateNotFound_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Message != null) {
            oprot.WriteFieldBegin(new TField("message", TType.Struct, 2));
            Message.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_StorageEndpointCertificateNotFound.
    /// </summary>
    [System.Serializable]
    public class E_StorageEndpointCertificateNotFound_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_StorageEndpointCertificateNotFound_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a MigrateNestedSyncPoints struct.
    /// </summary>
    [System.Serializable]
    public class E_MigrateNestedSyncPoints_args : TBase
    {
      public long EventId;
      public MigrateNestedSyncPoints MigrateNestedSyncPoints;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              MigrateNestedSyncPoints = new MigrateNestedSyncPoints();
              MigrateNestedSyncPoints.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_MigrateNestedSyncPoints_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (MigrateNestedSyncPoints != null) {
            oprot.WriteFieldBegin(new TField("migrateNestedSyncPoints", TType.Struct, 2));
            MigrateNestedSyncPoints.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_MigrateNestedSyncPoints.
    /// </summary>
    [System.Serializable]
    public class E_MigrateNestedSyncPoints_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_MigrateNestedSyncPoints_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an OverQuotaEventArgs struct.
    /// </summary>
    [System.Serializable]
    public class E_IsOverQuota_args : TBase
    {
      public long EventId;
      public OverQuotaEventArgs OverQuotaEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              OverQuotaEventArgs = new OverQuotaEventArgs();
              OverQuotaEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_IsOverQuota_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (OverQuotaEventArgs != null) {
            oprot.WriteFieldBegin(new TField("overQuotaEventArgs", TType.Struct, 2));
            OverQuotaEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_IsOverQuota.
    /// </summary>
    [System.Serializable]
    public class E_IsOverQuota_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_IsOverQuota_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an UploadFailedEventArgs struct.
    /// </summary>
    [System.Serializable]
    public class E_UploadFailed_args : TBase
    {
      public long EventId;
      public UploadFailedEventArgs UploadFailedEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              UploadFailedEventArgs = new UploadFailedEventArgs();
              UploadFailedEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UploadFailed_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (UploadFailedEventArgs != null) {
            oprot.WriteFieldBegin(new TField("uploadFailedEventArgs", TType.Struct, 2));
            UploadFailedEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_UploadFailed.
    /// </summary>
    [System.Serializable]
    public class E_UploadFailed_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UploadFailed_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is a list of SyncPoint structs.
    /// </summary>
    [System.Serializable]
    public class E_SyncpointsOnExternalDrive_args : TBase
    {
      public long EventId;
      public List<SyncPoint> SyncpointsOnExternalDrives;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              SyncpointsOnExternalDrives = new List<SyncPoint>();
              {
                TList _list9 = iprot.ReadListBegin();
                for(int _i10 = 0; _i10 < _list9.Count; ++_i10)
                {
                  SyncPoint _elem11;
                  // Each element gets a fresh SyncPoint, and every nested read counts against the
                  // depth limit.
                  _elem11 = new SyncPoint();
                  _elem11.Read(iprot);
                  SyncpointsOnExternalDrives.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncpointsOnExternalDrive_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncpointsOnExternalDrives != null) {
            oprot.WriteFieldBegin(new TField("syncpointsOnExternalDrives", TType.List, 2));
            {
              oprot.WriteListBegin(new TList(TType.Struct, SyncpointsOnExternalDrives.Count));
              foreach (SyncPoint _iter12 in SyncpointsOnExternalDrives)
              {
                // A null element in the list throws here, after the list header has been written.
                _iter12.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SyncpointsOnExternalDrive.
    /// </summary>
    [System.Serializable]
    public class E_SyncpointsOnExternalDrive_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SyncpointsOnExternalDrive_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_UpgradeToPolicyExclusions_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UpgradeToPolicyExclusions_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_UpgradeToPolicyExclusions.
    /// </summary>
    [System.Serializable]
    public class E_UpgradeToPolicyExclusions_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UpgradeToPolicyExclusions_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_DisplayExcludedByAdminPolicy_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayExcludedByAdminPolicy_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayExcludedByAdminPolicy.
    /// </summary>
    [System.Serializable]
    public class E_DisplayExcludedByAdminPolicy_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayExcludedByAdminPolicy_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayManage_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayManage_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayManage.
    /// </summary>
    [System.Serializable]
    public class E_DisplayManage_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayManage_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an IncludePathMessage, written under the field name "message".
    /// </summary>
    [System.Serializable]
    public class E_DisplayIncludeFile_args : TBase
    {
      public long EventId;
      public IncludePathMessage Message;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              Message = new IncludePathMessage();
              Message.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayIncludeFile_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Message != null) {
            oprot.WriteFieldBegin(new TField("message", TType.Struct, 2));
            Message.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayIncludeFile.
    /// </summary>
    [System.Serializable]
    public class E_DisplayIncludeFile_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayIncludeFile_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayExcludeFolder_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayExcludeFolder_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayExcludeFolder.
    /// </summary>
    [System.Serializable]
    public class E_DisplayExcludeFolder_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayExcludeFolder_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an IncludePathMessage struct.
    /// </summary>
    [System.Serializable]
    public class E_DisplayIncludeFolder_args : TBase
    {
      public long EventId;
      public IncludePathMessage Message;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              Message = new IncludePathMessage();
              Message.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayIncludeFolder_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Message != null) {
            oprot.WriteFieldBegin(new TField("message", TType.Struct, 2));
            Message.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayIncludeFolder.
    /// </summary>
    [System.Serializable]
    public class E_DisplayIncludeFolder_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayIncludeFolder_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_DisplayHelpUrl_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayHelpUrl_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayHelpUrl.
    /// </summary>
    [System.Serializable]
    public class E_DisplayHelpUrl_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayHelpUrl_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: field 1 is eventId and field 2 is a list of FileSystemItemChangedEventArgs
    /// structs.
    /// </summary>
    [System.Serializable]
    public class E_FileSystemItemStatesChanged_args : TBase
    {
      public long EventId;
      public List<FileSystemItemChangedEventArgs> ItemChangedEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              ItemChangedEventArgs = new List<FileSystemItemChangedEventArgs>();
              {
                TList _list13 = iprot.ReadListBegin();
                for(int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  FileSystemItemChangedEventArgs _elem15;
                  // A fresh element is created per entry. The count read from the wire decides how
                  // many are read.
                  _elem15 = new FileSystemItemChangedEventArgs();
                  _elem15.Read(iprot);
                  ItemChangedEventArgs.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileSystemItemStatesChanged_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (ItemChangedEventArgs != null) {
            oprot.WriteFieldBegin(new TField("itemChangedEventArgs", TType.List, 2));
            {
              oprot.WriteListBegin(new TList(TType.Struct, ItemChangedEventArgs.Count));
              foreach (FileSystemItemChangedEventArgs _iter16 in ItemChangedEventArgs)
              {
                // Every element must be non-null, because each one is written through its own
                // Write.
                _iter16.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileSystemItemStatesChanged.
    /// </summary>
    [System.Serializable]
    public class E_FileSystemItemStatesChanged_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileSystemItemStatesChanged_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a ClientStartedMessage struct.
    /// </summary>
    [System.Serializable]
    public class E_ClientStarted_args : TBase
    {
      public long EventId;
      public ClientStartedMessage ClientStartedMessage;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              ClientStartedMessage = new ClientStartedMessage();
              ClientStartedMessage.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ClientStarted_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (ClientStartedMessage != null) {
            oprot.WriteFieldBegin(new TField("clientStartedMessage", TType.Struct, 2));
            ClientStartedMessage.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_ClientStarted.
    /// </summary>
    [System.Serializable]
    public class E_ClientStarted_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_ClientStarted_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_DisplayUI_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayUI_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayUI.
    /// </summary>
    [System.Serializable]
    public class E_DisplayUI_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayUI_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a CanNotFavoriteEventArgs struct.
    /// </summary>
    [System.Serializable]
    public class E_DisplayCanNotFavorite_args : TBase
    {
      public long EventId;
      public CanNotFavoriteEventArgs CanNotFavoriteEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              CanNotFavoriteEventArgs = new CanNotFavoriteEventArgs();
              CanNotFavoriteEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayCanNotFavorite_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (CanNotFavoriteEventArgs != null) {
            oprot.WriteFieldBegin(new TField("canNotFavoriteEventArgs", TType.Struct, 2));
            CanNotFavoriteEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayCanNotFavorite.
    /// </summary>
    [System.Serializable]
    public class E_DisplayCanNotFavorite_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayCanNotFavorite_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayFavoriteLowFreeSpace_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayFavoriteLowFreeSpace_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayFavoriteLowFreeSpace.
    /// </summary>
    [System.Serializable]
    public class E_DisplayFavoriteLowFreeSpace_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayFavoriteLowFreeSpace_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a path string.
    /// </summary>
    [System.Serializable]
    public class E_DisplayNotPartOfASyncPoint_args : TBase
    {
      public long EventId;
      public string Path;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayNotPartOfASyncPoint_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 2));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayNotPartOfASyncPoint.
    /// </summary>
    [System.Serializable]
    public class E_DisplayNotPartOfASyncPoint_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayNotPartOfASyncPoint_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a BrowseSyncpointDetails struct.
    /// </summary>
    [System.Serializable]
    public class E_BrowseSyncPointOnline_args : TBase
    {
      public long EventId;
      public BrowseSyncpointDetails BrowseSyncpointDetails;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              BrowseSyncpointDetails = new BrowseSyncpointDetails();
              BrowseSyncpointDetails.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_BrowseSyncPointOnline_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (BrowseSyncpointDetails != null) {
            oprot.WriteFieldBegin(new TField("browseSyncpointDetails", TType.Struct, 2));
            BrowseSyncpointDetails.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_BrowseSyncPointOnline.
    /// </summary>
    [System.Serializable]
    public class E_BrowseSyncPointOnline_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_BrowseSyncPointOnline_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a SyncPoint struct.
    /// </summary>
    [System.Serializable]
    public class E_DisplayDeleteSyncPointUI_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayDeleteSyncPointUI_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayDeleteSyncPointUI.
    /// </summary>
    [System.Serializable]
    public class E_DisplayDeleteSyncPointUI_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayDeleteSyncPointUI_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a SyncPoint struct.
    /// </summary>
    [System.Serializable]
    public class E_UnMapSyncPointWithConfirmation_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UnMapSyncPointWithConfirmation_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_UnMapSyncPointWithConfirmation.
    /// </summary>
    [System.Serializable]
    public class E_UnMapSyncPointWithConfirmation_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_UnMapSyncPointWithConfirmation_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_DisplayNotConnectedToNetwork_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayNotConnectedToNetwork_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayNotConnectedToNetwork.
    /// </summary>
    [System.Serializable]
    public class E_DisplayNotConnectedToNetwork_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayNotConnectedToNetwork_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a BandwidthProfile struct.
    /// </summary>
    [System.Serializable]
    public class E_BandwidthProfileChanged_args : TBase
    {
      public long EventId;
      public BandwidthProfile BandwidthProfile;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              BandwidthProfile = new BandwidthProfile();
              BandwidthProfile.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_BandwidthProfileChanged_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (BandwidthProfile != null) {
            oprot.WriteFieldBegin(new TField("bandwidthProfile", TType.Struct, 2));
            BandwidthProfile.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_BandwidthProfileChanged.
    /// </summary>
    [System.Serializable]
    public class E_BandwidthProfileChanged_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_BandwidthProfileChanged_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and an OpenFileInOfficeOnlineEventArgs, held in Args and written under
    /// the field name "args".
    /// </summary>
    [System.Serializable]
    public class E_OpenFileInOfficeOnline_args : TBase
    {
      public long EventId;
      public OpenFileInOfficeOnlineEventArgs Args;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              Args = new OpenFileInOfficeOnlineEventArgs();
              Args.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_OpenFileInOfficeOnline_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (Args != null) {
            oprot.WriteFieldBegin(new TField("args", TType.Struct, 2));
            Args.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_OpenFileInOfficeOnline.
    /// </summary>
    [System.Serializable]
    public class E_OpenFileInOfficeOnline_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_OpenFileInOfficeOnline_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a SyncPoint struct.
    /// </summary>
    [System.Serializable]
    public class E_DisplayManageParticipants_args : TBase
    {
      public long EventId;
      public SyncPoint SyncPoint;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPoint = new SyncPoint();
              SyncPoint.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayManageParticipants_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SyncPoint != null) {
            oprot.WriteFieldBegin(new TField("syncPoint", TType.Struct, 2));
            SyncPoint.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_DisplayManageParticipants.
    /// </summary>
    [System.Serializable]
    public class E_DisplayManageParticipants_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_DisplayManageParticipants_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a FileLockEventArgs struct.
    /// </summary>
    [System.Serializable]
    public class E_FileLocked_args : TBase
    {
      public long EventId;
      public FileLockEventArgs FileLockEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              FileLockEventArgs = new FileLockEventArgs();
              FileLockEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileLocked_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (FileLockEventArgs != null) {
            oprot.WriteFieldBegin(new TField("fileLockEventArgs", TType.Struct, 2));
            FileLockEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileLocked.
    /// </summary>
    [System.Serializable]
    public class E_FileLocked_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileLocked_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Same layout as E_FileLocked_args.
    /// </summary>
    [System.Serializable]
    public class E_FileLockUpdated_args : TBase
    {
      public long EventId;
      public FileLockEventArgs FileLockEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              FileLockEventArgs = new FileLockEventArgs();
              FileLockEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileLockUpdated_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (FileLockEventArgs != null) {
            oprot.WriteFieldBegin(new TField("fileLockEventArgs", TType.Struct, 2));
            FileLockEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileLockUpdated.
    /// </summary>
    [System.Serializable]
    public class E_FileLockUpdated_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileLockUpdated_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Same layout as E_FileLocked_args.
    /// </summary>
    [System.Serializable]
    public class E_FileUnlocked_args : TBase
    {
      public long EventId;
      public FileLockEventArgs FileLockEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              FileLockEventArgs = new FileLockEventArgs();
              FileLockEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileUnlocked_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (FileLockEventArgs != null) {
            oprot.WriteFieldBegin(new TField("fileLockEventArgs", TType.Struct, 2));
            FileLockEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileUnlocked.
    /// </summary>
    [System.Serializable]
    public class E_FileUnlocked_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileUnlocked_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a FileLockRequestEventArgs struct.
    /// </summary>
    [System.Serializable]
    public class E_FileUnlockRequested_args : TBase
    {
      public long EventId;
      public FileLockRequestEventArgs FileLockRequestEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              FileLockRequestEventArgs = new FileLockRequestEventArgs();
              FileLockRequestEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileUnlockRequested_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (FileLockRequestEventArgs != null) {
            oprot.WriteFieldBegin(new TField("fileLockRequestEventArgs", TType.Struct, 2));
            FileLockRequestEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_FileUnlockRequested.
    /// </summary>
    [System.Serializable]
    public class E_FileUnlockRequested_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_FileUnlockRequested_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body holding only eventId.
    /// </summary>
    [System.Serializable]
    public class E_MachineTimeChanged_args : TBase
    {
      public long EventId;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_MachineTimeChanged_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_MachineTimeChanged.
    /// </summary>
    [System.Serializable]
    public class E_MachineTimeChanged_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_MachineTimeChanged_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Request body: eventId and a SystemSettingsChangedEventArgs struct.
    /// </summary>
    [System.Serializable]
    public class E_SystemSettingsChanged_args : TBase
    {
      public long EventId;
      public SystemSettingsChangedEventArgs SystemSettingsChangedEventArgs;

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            if (field.ID == 1 && field.Type == TType.I64) {
              EventId = iprot.ReadI64();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SystemSettingsChangedEventArgs = new SystemSettingsChangedEventArgs();
              SystemSettingsChangedEventArgs.Read(iprot);
            }
            else TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SystemSettingsChanged_args"));
          {
            oprot.WriteFieldBegin(new TField("eventId", TType.I64, 1));
            oprot.WriteI64(EventId);
            oprot.WriteFieldEnd();
          }
          if (SystemSettingsChangedEventArgs != null) {
            oprot.WriteFieldBegin(new TField("systemSettingsChangedEventArgs", TType.Struct, 2));
            SystemSettingsChangedEventArgs.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// Empty reply body for E_SystemSettingsChanged.
    /// </summary>
    [System.Serializable]
    public class E_SystemSettingsChanged_result : TBase
    {

      public void Read(TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          iprot.ReadStructBegin();
          while (true)
          {
            TField field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) break;
            TProtocolUtil.Skip(iprot, field.Type);
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          oprot.WriteStructBegin(new TStruct("E_SystemSettingsChanged_result"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }
  }
}
