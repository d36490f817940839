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
  public partial class SyncService
  {
    public interface ISync
    {
      void S_Dispose();
      void S_UpdateCredentials(byte[] machineIdBytes, SecureString machineToken, string machineTokenValidUntilUtcString);
      CancelExitResult S_Quit(bool forceQuit);
      void S_Pause(PauseReason reason);
      void S_Resume(PauseReason reason);
      SyncPoint S_GetSyncPoint(SyncPointId syncPointId);
      SyncPoint S_Map(SyncPointId syncPointId, string path);
      SyncPoint S_UnMap(SyncPointId syncPointId);
      void S_Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder);
      SyncPoint S_Rename(SyncPointId syncPointId, string newName);
      SyncPoint S_Add(string path);
      void S_DisplayAdd(string path);
      List<SyncPoint> S_GetSyncPoints();
      void S_RefreshSyncPoints();
      void S_ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId);
      List<StorageEndpoint> S_GetStorageEndpoints();
      List<RegionalOrchestrationLayer> S_GetRegionalOrchestrationLayers();
      RegionalOrchestrationLayer S_GetHomeRegionalOrchestrationLayer();
      string S_GetMyDordalorUrl();
      string S_GetOnlineFileBrowserUrl();
      string S_GetHelpUrl();
      string S_GetFeedbackUrl();
      void S_DisplayShareFolder(string shareFolder);
      List<PolicyProtectionStatus> S_GetFolderProtectionStatusForSharing(string path);
      List<PolicyProtectionStatus> S_GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId);
      void S_DisplayShareFileUrl(string path);
      CanExcludePath S_CanExclude(string path, ExclusionType exclusionType);
      void S_Exclude(ExclusionType exclusionType, string path);
      void S_ExcludeWithErrorNotification(ExclusionType exclusionType, string path);
      void S_DisplayExcludeFile(string path);
      void S_DisplayCanNotExcludeDefaultSyncpointLocation();
      void S_DisplayCanNotExcludeInFoldersToMapLocation(string path);
      void S_DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory);
      void S_RemoveExclusions(List<int> exclusionIdsToRemove, List<int> expectedRemainingExclusionIds);
      List<Exclusion> S_GetExclusions();
      bool S_IsExcluded(string path, bool isDirectory);
      FileSystemItemState S_GetStatus(string path, bool isDirectory);
      TransferInformation S_GetTransferInformation();
      List<PathAndSize> S_GetUploadQueue();
      List<PathAndSize> S_GetDownloadQueue();
      Quota S_GetQuota();
      void S_UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff);
      void S_ResetDataStore(string logMessage);
      Policy S_GetCompanyPolicy();
      string S_GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails);
      string S_GetSelectInOnlineBrowserUrl(string folderPath);
      void S_SetStorageEndpointToken(byte[] storageEndpointId, string token);
      string S_GetStorageEndpointToken(byte[] storageEndpointId);
      void S_SendExternalUserConfirmationCodeEmail(byte[] storageEndpointId, SyncPointId syncPointId);
      void S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(byte[] storageEndpointId, string confirmationCode, string password);
      string S_ObtainStorageEndpointCookie(byte[] storageEndpointId);
      bool S_ValidateConfirmationCode(byte[] storageEndpointId, string confirmationCode);
      void S_ObtainAndSetStorageEndpointTokenViaPassword(byte[] storageEndpointId, string password);
      List<string> S_GetCompanyUsersEmail();
      List<Group> S_GetCompanyGroups();
      List<Group> S_GetCompanyGroupSuggestions(string keyword, int count);
      CanMapAtPathResult S_CanMap(SyncPointId syncPointId, string path);
      CanMapAtPathResult S_CanAdd(string path);
      CanShareSyncPathResult S_CanShare(string path, bool isDirectory);
      CanShareSyncPathResult S_CanShareById(SyncPointId id);
      Quota S_GetDefaultStorageEndpointQuota();
      List<Quota> S_GetOwnedStorageEndpointsQuota();
      List<Quota> S_GetSharedStorageEndpointsQuota();
      void S_DisplayExcludedByAdminPolicy();
      void S_DisplayManage(string path);
      void S_DisplayIncludeFile(string path);
      void S_DisplayExcludeFolder(string path);
      void S_DisplayIncludeFolder(string path);
      SyncPoint S_GetSyncPointFromMappedPath(string path);
      void S_DisplayHelpUrl();
      bool S_HasWritePermissionAtPath(string path);
      List<User> S_GetCompanyUsers();
      List<UserSuggestion> S_GetCompanyUserSuggestions(string keyword, int count);
      NullableSyncPoint S_GetSyncPointForPath(string path);
      NullableSyncPoint S_GetSyncPointByShortcutPath(string path);
      CanUnmap S_CanUnmapSyncPoint(SyncPointId syncPointId);
      void S_DisplayStartupUI();
      List<SyncPoint> S_GetDescendentsForSyncPoint(SyncPointId parentSyncPointId);
      List<SyncPoint> S_GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId);
      InUseState S_GetInUseState(string path);
      NullableString S_GetDordalorDrivePath();
      DriveState S_GetDordalorDriveState();
      string S_GetDordalorEntryFolderPath();
      void S_SetDriveCacheSize(long cacheSizeInBytes);
      string S_GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName);
      void S_SetFavorite(string path, bool enabled, bool isDirectory);
      void S_SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory);
      void S_DisplayCanNotFavorite(string path, CanNotFavoriteReason reason);
      void S_DisplayFavoriteLowFreeSpace(string path);
      void S_DisplayNotPartOfASyncPoint(string path);
      void S_LoadRegionalOrchestrationLayersDuringInstallation(string email);
      bool S_GetSyncPointsInitializedStatus();
      LocalStorageSpaceInfo S_GetLocalStorageSpaceInfo();
      void S_ClearFavorites();
      void S_ClearDriveCache();
      long S_GetTrackedItemSize(string path);
      void S_RetryConnecting();
      List<PolicyProtectionStatus> S_GetProtectionStatus(string path);
      CanAcceptFolderShareStatus S_CanAcceptFolderShare(string path, string recipientEmail);
      CanAcceptFolderShareStatus S_CanAcceptSyncPointShare(SyncPointId syncPointId, string recipientEmail);
      bool S_CanAcceptLinkShare(string path, string recipientEmail);
      void S_RefreshStorageEndpointSet(bool getNow);
      void S_SetStorageEndpointCertificate(byte[] storageEndpointId, string certificateThumbprint);
      bool S_IsSyncPointUploading(SyncPointId syncPointId);
      void S_UnMapSyncPointWithConfirmation(SyncPointId syncPointId);
      void S_BrowseSyncPointOnlineById(SyncPointId syncPointId);
      bool S_BrowseSyncPointOnlineByPath(string shortcutOrFolderPath);
      void S_DisplayMapSyncPointUI(SyncPointId syncPointId);
      void S_DisplayDeleteSyncPointUI(string shortcutOrFolderPath);
      bool S_CanDeleteSyncPoint(SyncPointId syncPointId);
      bool S_CanDeleteSyncPointByPath(string shortcutOrFolderPath);
      CanDeleteLocalFolderResult S_CanDeleteLocalFolder(SyncPointId syncPointId);
      bool S_ShouldShowDataLossNotification(SyncPointId syncPointId);
      bool S_IsSyncPointMappingAllowed(SyncPointId syncPointId);
      void S_EndObservingFolderInShell(string path);
      CanViewParticipantsMessage S_TryGetSyncPointParticipants(SyncPointId syncPointId);
      BandwidthProfile S_GetBandwidthProfile();
      SyncPoint S_UpdateSyncPointResharingSettings(SyncPointId syncPointId, SyncPointResharingPermission permission, bool notifyOnReshare);
      string S_GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase);
      CanOpenFileInOfficeOnlineResult S_CanOpenFileInOfficeOnline(string path);
      void S_OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase);
      void S_RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action);
      void S_DisplayManageParticipants(string path);
      CanShareSyncPathStatus S_CheckCanManageParticipants(string path);
      CanShareSyncPathStatus S_CheckCanManageSyncPointParticipants(SyncPointId syncPointId);
      void S_CloseFileInOffice(string path, bool closeAppIfNoOpenFiles);
      SyncPoint S_ShareFolder(string folderPath, List<Participant> participants);
      SyncPoint S_ShareSyncPoint(SyncPointId syncPointId, List<Participant> participants);
      NullableSyncPoint S_GetImmediateSyncPointForPath(string path);
      CanChangeFileLock S_CanLockFile(string path);
      CanChangeFileLock S_CanUnlockFile(string path);
      CanChangeFileLock S_CanUpdateFileLock(string path);
      void S_DisplayLockFileDialog(string path);
      void S_RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction);
      void S_DisplayLockSettingsDialog(string path, FileLock fileLock);
      FileLock S_LockFile(string path, long lockDuration, FileLockTriggeringAction triggeringAction);
      FileLock S_GetFileLock(string path);
      FileLock S_UpdateFileLock(string path, long lockDuration, FileLockTriggeringAction triggeringAction);
      void S_UnlockFile(string path, FileLockTriggeringAction triggeringAction);
      TryGetFileLockResult S_TryGetCachedFileLock(string path);
      FileLockOrigin S_GetFileLockOrigin(FileLock fileLock);
      void S_SetShowLinksToSubFolderSharesInDriveSetting(bool setShowLinksToSubFolderSharesInDrive);
      void S_SwitchToLatestVersion(string path, bool shouldSaveLocalChanges);
      FileInUse S_FindLocalFileInUse(string path);
      List<FileInUse> S_GetFileInUseInformation(string path);
      TryGetUserResult S_TryGetUserById(int regionalOrchestrationLayerId, byte[] userId);
      List<User> S_GetUsersById(List<byte[]> userIds, string path);
      List<AvatarResult> S_GetAvatars(List<string> emails, int size);
      bool S_IsFileInCache(string path);
      FileInUse S_GetFileInUseToSwitchVersion(string path);
      bool S_FileHasRemoteEdits(string path, NullableI64 fileinUseVersionId);
      void S_DisplayMigrateLocalFolderToSyncDriveDialog(string path);
      TryGetSyncPointByShortcutOrFolderPathResult S_TryGetSyncPointByShortcutOrFolderPath(string path);
      void S_MigrateFolderToSyncDrive(string path);
      List<SyncPoint> S_GetSyncPointsWithOpenedFiles(List<SyncPoint> syncPoints);
      bool S_HasDirectoryExcludedFiles(string path);
      bool S_HasDirectoryOpenFiles(string path);
    }

    public interface Iface : ISync
    {
    }

    public class Client : IDisposable, Iface
    {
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
      protected int seqid_;

      public TProtocol InputProtocol { get { return iprot_; } }
      public TProtocol OutputProtocol { get { return oprot_; } }

      public void Dispose()
      {
        iprot_.Transport.Close();
        oprot_.Transport.Close();
      }

      public void S_Dispose()
      {
        send_S_Dispose();
        recv_S_Dispose();
      }

      public void send_S_Dispose()
      {
        oprot_.WriteMessageBegin(new TMessage("S_Dispose", TMessageType.Call, ++seqid_));
        S_Dispose_args __args = new S_Dispose_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_Dispose()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Dispose_result __result = new S_Dispose_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_UpdateCredentials(byte[] machineIdBytes, SecureString machineToken, string machineTokenValidUntilUtcString)
      {
        send_S_UpdateCredentials(machineIdBytes, machineToken, machineTokenValidUntilUtcString);
        recv_S_UpdateCredentials();
      }

      public void send_S_UpdateCredentials(byte[] machineIdBytes, SecureString machineToken, string machineTokenValidUntilUtcString)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UpdateCredentials", TMessageType.Call, ++seqid_));
        S_UpdateCredentials_args __args = new S_UpdateCredentials_args();
        __args.MachineIdBytes = machineIdBytes;
        __args.MachineToken = machineToken;
        __args.MachineTokenValidUntilUtcString = machineTokenValidUntilUtcString;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_UpdateCredentials()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UpdateCredentials_result __result = new S_UpdateCredentials_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public CancelExitResult S_Quit(bool forceQuit)
      {
        send_S_Quit(forceQuit);
        return recv_S_Quit();
      }

      public void send_S_Quit(bool forceQuit)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Quit", TMessageType.Call, ++seqid_));
        S_Quit_args __args = new S_Quit_args();
        __args.ForceQuit = forceQuit;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CancelExitResult recv_S_Quit()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Quit_result __result = new S_Quit_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_Pause(PauseReason reason)
      {
        send_S_Pause(reason);
        recv_S_Pause();
      }

      public void send_S_Pause(PauseReason reason)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Pause", TMessageType.Call, ++seqid_));
        S_Pause_args __args = new S_Pause_args();
        __args.Reason = reason;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_Pause()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Pause_result __result = new S_Pause_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_Resume(PauseReason reason)
      {
        send_S_Resume(reason);
        recv_S_Resume();
      }

      public void send_S_Resume(PauseReason reason)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Resume", TMessageType.Call, ++seqid_));
        S_Resume_args __args = new S_Resume_args();
        __args.Reason = reason;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_Resume()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Resume_result __result = new S_Resume_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public SyncPoint S_GetSyncPoint(SyncPointId syncPointId)
      {
        send_S_GetSyncPoint(syncPointId);
        return recv_S_GetSyncPoint();
      }

      public void send_S_GetSyncPoint(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPoint", TMessageType.Call, ++seqid_));
        S_GetSyncPoint_args __args = new S_GetSyncPoint_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_GetSyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPoint_result __result = new S_GetSyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public SyncPoint S_Map(SyncPointId syncPointId, string path)
      {
        send_S_Map(syncPointId, path);
        return recv_S_Map();
      }

      public void send_S_Map(SyncPointId syncPointId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Map", TMessageType.Call, ++seqid_));
        S_Map_args __args = new S_Map_args();
        __args.SyncPointId = syncPointId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_Map()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Map_result __result = new S_Map_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public SyncPoint S_UnMap(SyncPointId syncPointId)
      {
        send_S_UnMap(syncPointId);
        return recv_S_UnMap();
      }

      public void send_S_UnMap(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UnMap", TMessageType.Call, ++seqid_));
        S_UnMap_args __args = new S_UnMap_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_UnMap()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UnMap_result __result = new S_UnMap_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder)
      {
        send_S_Delete(syncPointId, alsoDeleteLocalFolder);
        recv_S_Delete();
      }

      public void send_S_Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Delete", TMessageType.Call, ++seqid_));
        S_Delete_args __args = new S_Delete_args();
        __args.SyncPointId = syncPointId;
        __args.AlsoDeleteLocalFolder = alsoDeleteLocalFolder;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_Delete()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Delete_result __result = new S_Delete_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public SyncPoint S_Rename(SyncPointId syncPointId, string newName)
      {
        send_S_Rename(syncPointId, newName);
        return recv_S_Rename();
      }

      public void send_S_Rename(SyncPointId syncPointId, string newName)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Rename", TMessageType.Call, ++seqid_));
        S_Rename_args __args = new S_Rename_args();
        __args.SyncPointId = syncPointId;
        __args.NewName = newName;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_Rename()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Rename_result __result = new S_Rename_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public SyncPoint S_Add(string path)
      {
        send_S_Add(path);
        return recv_S_Add();
      }

      public void send_S_Add(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Add", TMessageType.Call, ++seqid_));
        S_Add_args __args = new S_Add_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_Add()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Add_result __result = new S_Add_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_DisplayAdd(string path)
      {
        send_S_DisplayAdd(path);
        recv_S_DisplayAdd();
      }

      public void send_S_DisplayAdd(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayAdd", TMessageType.Call, ++seqid_));
        S_DisplayAdd_args __args = new S_DisplayAdd_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayAdd()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayAdd_result __result = new S_DisplayAdd_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<SyncPoint> S_GetSyncPoints()
      {
        send_S_GetSyncPoints();
        return recv_S_GetSyncPoints();
      }

      public void send_S_GetSyncPoints()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPoints", TMessageType.Call, ++seqid_));
        S_GetSyncPoints_args __args = new S_GetSyncPoints_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<SyncPoint> recv_S_GetSyncPoints()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPoints_result __result = new S_GetSyncPoints_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_RefreshSyncPoints()
      {
        send_S_RefreshSyncPoints();
        recv_S_RefreshSyncPoints();
      }

      public void send_S_RefreshSyncPoints()
      {
        oprot_.WriteMessageBegin(new TMessage("S_RefreshSyncPoints", TMessageType.Call, ++seqid_));
        S_RefreshSyncPoints_args __args = new S_RefreshSyncPoints_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_RefreshSyncPoints()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_RefreshSyncPoints_result __result = new S_RefreshSyncPoints_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId)
      {
        send_S_ScheduleRefreshSyncPoints(regionalOrchestrationLayerId);
        recv_S_ScheduleRefreshSyncPoints();
      }

      public void send_S_ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ScheduleRefreshSyncPoints", TMessageType.Call, ++seqid_));
        S_ScheduleRefreshSyncPoints_args __args = new S_ScheduleRefreshSyncPoints_args();
        __args.RegionalOrchestrationLayerId = regionalOrchestrationLayerId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ScheduleRefreshSyncPoints()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ScheduleRefreshSyncPoints_result __result = new S_ScheduleRefreshSyncPoints_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<StorageEndpoint> S_GetStorageEndpoints()
      {
        send_S_GetStorageEndpoints();
        return recv_S_GetStorageEndpoints();
      }

      public void send_S_GetStorageEndpoints()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetStorageEndpoints", TMessageType.Call, ++seqid_));
        S_GetStorageEndpoints_args __args = new S_GetStorageEndpoints_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<StorageEndpoint> recv_S_GetStorageEndpoints()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetStorageEndpoints_result __result = new S_GetStorageEndpoints_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<RegionalOrchestrationLayer> S_GetRegionalOrchestrationLayers()
      {
        send_S_GetRegionalOrchestrationLayers();
        return recv_S_GetRegionalOrchestrationLayers();
      }

      public void send_S_GetRegionalOrchestrationLayers()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetRegionalOrchestrationLayers", TMessageType.Call, ++seqid_));
        S_GetRegionalOrchestrationLayers_args __args = new S_GetRegionalOrchestrationLayers_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<RegionalOrchestrationLayer> recv_S_GetRegionalOrchestrationLayers()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetRegionalOrchestrationLayers_result __result = new S_GetRegionalOrchestrationLayers_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public RegionalOrchestrationLayer S_GetHomeRegionalOrchestrationLayer()
      {
        send_S_GetHomeRegionalOrchestrationLayer();
        return recv_S_GetHomeRegionalOrchestrationLayer();
      }

      public void send_S_GetHomeRegionalOrchestrationLayer()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetHomeRegionalOrchestrationLayer", TMessageType.Call, ++seqid_));
        S_GetHomeRegionalOrchestrationLayer_args __args = new S_GetHomeRegionalOrchestrationLayer_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public RegionalOrchestrationLayer recv_S_GetHomeRegionalOrchestrationLayer()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetHomeRegionalOrchestrationLayer_result __result = new S_GetHomeRegionalOrchestrationLayer_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public string S_GetMyDordalorUrl()
      {
        send_S_GetMyDordalorUrl();
        return recv_S_GetMyDordalorUrl();
      }

      public void send_S_GetMyDordalorUrl()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetMyDordalorUrl", TMessageType.Call, ++seqid_));
        S_GetMyDordalorUrl_args __args = new S_GetMyDordalorUrl_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetMyDordalorUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetMyDordalorUrl_result __result = new S_GetMyDordalorUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetMyDordalorUrl failed: unknown result");
      }

      public string S_GetOnlineFileBrowserUrl()
      {
        send_S_GetOnlineFileBrowserUrl();
        return recv_S_GetOnlineFileBrowserUrl();
      }

      public void send_S_GetOnlineFileBrowserUrl()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetOnlineFileBrowserUrl", TMessageType.Call, ++seqid_));
        S_GetOnlineFileBrowserUrl_args __args = new S_GetOnlineFileBrowserUrl_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetOnlineFileBrowserUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetOnlineFileBrowserUrl_result __result = new S_GetOnlineFileBrowserUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetOnlineFileBrowserUrl failed: unknown result");
      }

      public string S_GetHelpUrl()
      {
        send_S_GetHelpUrl();
        return recv_S_GetHelpUrl();
      }

      public void send_S_GetHelpUrl()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetHelpUrl", TMessageType.Call, ++seqid_));
        S_GetHelpUrl_args __args = new S_GetHelpUrl_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetHelpUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetHelpUrl_result __result = new S_GetHelpUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetHelpUrl failed: unknown result");
      }

      public string S_GetFeedbackUrl()
      {
        send_S_GetFeedbackUrl();
        return recv_S_GetFeedbackUrl();
      }

      public void send_S_GetFeedbackUrl()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetFeedbackUrl", TMessageType.Call, ++seqid_));
        S_GetFeedbackUrl_args __args = new S_GetFeedbackUrl_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetFeedbackUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetFeedbackUrl_result __result = new S_GetFeedbackUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetFeedbackUrl failed: unknown result");
      }

      public void S_DisplayShareFolder(string shareFolder)
      {
        send_S_DisplayShareFolder(shareFolder);
        recv_S_DisplayShareFolder();
      }

      public void send_S_DisplayShareFolder(string shareFolder)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayShareFolder", TMessageType.Call, ++seqid_));
        S_DisplayShareFolder_args __args = new S_DisplayShareFolder_args();
        __args.ShareFolder = shareFolder;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayShareFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayShareFolder_result __result = new S_DisplayShareFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<PolicyProtectionStatus> S_GetFolderProtectionStatusForSharing(string path)
      {
        send_S_GetFolderProtectionStatusForSharing(path);
        return recv_S_GetFolderProtectionStatusForSharing();
      }

      public void send_S_GetFolderProtectionStatusForSharing(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetFolderProtectionStatusForSharing", TMessageType.Call, ++seqid_));
        S_GetFolderProtectionStatusForSharing_args __args = new S_GetFolderProtectionStatusForSharing_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<PolicyProtectionStatus> recv_S_GetFolderProtectionStatusForSharing()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetFolderProtectionStatusForSharing_result __result = new S_GetFolderProtectionStatusForSharing_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<PolicyProtectionStatus> S_GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId)
      {
        send_S_GetSyncPointProtectionStatusForSharing(syncPointId);
        return recv_S_GetSyncPointProtectionStatusForSharing();
      }

      public void send_S_GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointProtectionStatusForSharing", TMessageType.Call, ++seqid_));
        S_GetSyncPointProtectionStatusForSharing_args __args = new S_GetSyncPointProtectionStatusForSharing_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<PolicyProtectionStatus> recv_S_GetSyncPointProtectionStatusForSharing()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointProtectionStatusForSharing_result __result = new S_GetSyncPointProtectionStatusForSharing_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_DisplayShareFileUrl(string path)
      {
        send_S_DisplayShareFileUrl(path);
        recv_S_DisplayShareFileUrl();
      }

      public void send_S_DisplayShareFileUrl(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayShareFileUrl", TMessageType.Call, ++seqid_));
        S_DisplayShareFileUrl_args __args = new S_DisplayShareFileUrl_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayShareFileUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayShareFileUrl_result __result = new S_DisplayShareFileUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public CanExcludePath S_CanExclude(string path, ExclusionType exclusionType)
      {
        send_S_CanExclude(path, exclusionType);
        return recv_S_CanExclude();
      }

      public void send_S_CanExclude(string path, ExclusionType exclusionType)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanExclude", TMessageType.Call, ++seqid_));
        S_CanExclude_args __args = new S_CanExclude_args();
        __args.Path = path;
        __args.ExclusionType = exclusionType;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanExcludePath recv_S_CanExclude()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanExclude_result __result = new S_CanExclude_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanExclude failed: unknown result");
      }

      public void S_Exclude(ExclusionType exclusionType, string path)
      {
        send_S_Exclude(exclusionType, path);
        recv_S_Exclude();
      }

      public void send_S_Exclude(ExclusionType exclusionType, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_Exclude", TMessageType.Call, ++seqid_));
        S_Exclude_args __args = new S_Exclude_args();
        __args.ExclusionType = exclusionType;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_Exclude()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_Exclude_result __result = new S_Exclude_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_ExcludeWithErrorNotification(ExclusionType exclusionType, string path)
      {
        send_S_ExcludeWithErrorNotification(exclusionType, path);
        recv_S_ExcludeWithErrorNotification();
      }

      public void send_S_ExcludeWithErrorNotification(ExclusionType exclusionType, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ExcludeWithErrorNotification", TMessageType.Call, ++seqid_));
        S_ExcludeWithErrorNotification_args __args = new S_ExcludeWithErrorNotification_args();
        __args.ExclusionType = exclusionType;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ExcludeWithErrorNotification()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ExcludeWithErrorNotification_result __result = new S_ExcludeWithErrorNotification_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayExcludeFile(string path)
      {
        send_S_DisplayExcludeFile(path);
        recv_S_DisplayExcludeFile();
      }

      public void send_S_DisplayExcludeFile(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayExcludeFile", TMessageType.Call, ++seqid_));
        S_DisplayExcludeFile_args __args = new S_DisplayExcludeFile_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayExcludeFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayExcludeFile_result __result = new S_DisplayExcludeFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayCanNotExcludeDefaultSyncpointLocation()
      {
        send_S_DisplayCanNotExcludeDefaultSyncpointLocation();
        recv_S_DisplayCanNotExcludeDefaultSyncpointLocation();
      }

      public void send_S_DisplayCanNotExcludeDefaultSyncpointLocation()
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayCanNotExcludeDefaultSyncpointLocation", TMessageType.Call, ++seqid_));
        S_DisplayCanNotExcludeDefaultSyncpointLocation_args __args = new S_DisplayCanNotExcludeDefaultSyncpointLocation_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayCanNotExcludeDefaultSyncpointLocation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayCanNotExcludeDefaultSyncpointLocation_result __result = new S_DisplayCanNotExcludeDefaultSyncpointLocation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayCanNotExcludeInFoldersToMapLocation(string path)
      {
        send_S_DisplayCanNotExcludeInFoldersToMapLocation(path);
        recv_S_DisplayCanNotExcludeInFoldersToMapLocation();
      }

      public void send_S_DisplayCanNotExcludeInFoldersToMapLocation(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayCanNotExcludeInFoldersToMapLocation", TMessageType.Call, ++seqid_));
        S_DisplayCanNotExcludeInFoldersToMapLocation_args __args = new S_DisplayCanNotExcludeInFoldersToMapLocation_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayCanNotExcludeInFoldersToMapLocation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayCanNotExcludeInFoldersToMapLocation_result __result = new S_DisplayCanNotExcludeInFoldersToMapLocation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory)
      {
        send_S_DisplayCanNotIncludeInsideExcludedFolder(path, mandatory);
        recv_S_DisplayCanNotIncludeInsideExcludedFolder();
      }

      public void send_S_DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayCanNotIncludeInsideExcludedFolder", TMessageType.Call, ++seqid_));
        S_DisplayCanNotIncludeInsideExcludedFolder_args __args = new S_DisplayCanNotIncludeInsideExcludedFolder_args();
        __args.Path = path;
        __args.Mandatory = mandatory;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayCanNotIncludeInsideExcludedFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayCanNotIncludeInsideExcludedFolder_result __result = new S_DisplayCanNotIncludeInsideExcludedFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_RemoveExclusions(List<int> exclusionIdsToRemove, List<int> expectedRemainingExclusionIds)
      {
        send_S_RemoveExclusions(exclusionIdsToRemove, expectedRemainingExclusionIds);
        recv_S_RemoveExclusions();
      }

      public void send_S_RemoveExclusions(List<int> exclusionIdsToRemove, List<int> expectedRemainingExclusionIds)
      {
        oprot_.WriteMessageBegin(new TMessage("S_RemoveExclusions", TMessageType.Call, ++seqid_));
        S_RemoveExclusions_args __args = new S_RemoveExclusions_args();
        __args.ExclusionIdsToRemove = exclusionIdsToRemove;
        __args.ExpectedRemainingExclusionIds = expectedRemainingExclusionIds;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_RemoveExclusions()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_RemoveExclusions_result __result = new S_RemoveExclusions_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<Exclusion> S_GetExclusions()
      {
        send_S_GetExclusions();
        return recv_S_GetExclusions();
      }

      public void send_S_GetExclusions()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetExclusions", TMessageType.Call, ++seqid_));
        S_GetExclusions_args __args = new S_GetExclusions_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<Exclusion> recv_S_GetExclusions()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetExclusions_result __result = new S_GetExclusions_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public bool S_IsExcluded(string path, bool isDirectory)
      {
        send_S_IsExcluded(path, isDirectory);
        return recv_S_IsExcluded();
      }

      public void send_S_IsExcluded(string path, bool isDirectory)
      {
        oprot_.WriteMessageBegin(new TMessage("S_IsExcluded", TMessageType.Call, ++seqid_));
        S_IsExcluded_args __args = new S_IsExcluded_args();
        __args.Path = path;
        __args.IsDirectory = isDirectory;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_IsExcluded()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_IsExcluded_result __result = new S_IsExcluded_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_IsExcluded failed: unknown result");
      }

      public FileSystemItemState S_GetStatus(string path, bool isDirectory)
      {
        send_S_GetStatus(path, isDirectory);
        return recv_S_GetStatus();
      }

      public void send_S_GetStatus(string path, bool isDirectory)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetStatus", TMessageType.Call, ++seqid_));
        S_GetStatus_args __args = new S_GetStatus_args();
        __args.Path = path;
        __args.IsDirectory = isDirectory;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileSystemItemState recv_S_GetStatus()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetStatus_result __result = new S_GetStatus_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public TransferInformation S_GetTransferInformation()
      {
        send_S_GetTransferInformation();
        return recv_S_GetTransferInformation();
      }

      public void send_S_GetTransferInformation()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetTransferInformation", TMessageType.Call, ++seqid_));
        S_GetTransferInformation_args __args = new S_GetTransferInformation_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public TransferInformation recv_S_GetTransferInformation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetTransferInformation_result __result = new S_GetTransferInformation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<PathAndSize> S_GetUploadQueue()
      {
        send_S_GetUploadQueue();
        return recv_S_GetUploadQueue();
      }

      public void send_S_GetUploadQueue()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetUploadQueue", TMessageType.Call, ++seqid_));
        S_GetUploadQueue_args __args = new S_GetUploadQueue_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<PathAndSize> recv_S_GetUploadQueue()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetUploadQueue_result __result = new S_GetUploadQueue_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<PathAndSize> S_GetDownloadQueue()
      {
        send_S_GetDownloadQueue();
        return recv_S_GetDownloadQueue();
      }

      public void send_S_GetDownloadQueue()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetDownloadQueue", TMessageType.Call, ++seqid_));
        S_GetDownloadQueue_args __args = new S_GetDownloadQueue_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<PathAndSize> recv_S_GetDownloadQueue()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetDownloadQueue_result __result = new S_GetDownloadQueue_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public Quota S_GetQuota()
      {
        send_S_GetQuota();
        return recv_S_GetQuota();
      }

      public void send_S_GetQuota()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetQuota", TMessageType.Call, ++seqid_));
        S_GetQuota_args __args = new S_GetQuota_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public Quota recv_S_GetQuota()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetQuota_result __result = new S_GetQuota_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff)
      {
        send_S_UnlinkAccount(skipUnlinkMachineWhenNetworkOff);
        recv_S_UnlinkAccount();
      }

      public void send_S_UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UnlinkAccount", TMessageType.Call, ++seqid_));
        S_UnlinkAccount_args __args = new S_UnlinkAccount_args();
        __args.SkipUnlinkMachineWhenNetworkOff = skipUnlinkMachineWhenNetworkOff;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_UnlinkAccount()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UnlinkAccount_result __result = new S_UnlinkAccount_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_ResetDataStore(string logMessage)
      {
        send_S_ResetDataStore(logMessage);
        recv_S_ResetDataStore();
      }

      public void send_S_ResetDataStore(string logMessage)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ResetDataStore", TMessageType.Call, ++seqid_));
        S_ResetDataStore_args __args = new S_ResetDataStore_args();
        __args.LogMessage = logMessage;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ResetDataStore()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ResetDataStore_result __result = new S_ResetDataStore_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public Policy S_GetCompanyPolicy()
      {
        send_S_GetCompanyPolicy();
        return recv_S_GetCompanyPolicy();
      }

      public void send_S_GetCompanyPolicy()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetCompanyPolicy", TMessageType.Call, ++seqid_));
        S_GetCompanyPolicy_args __args = new S_GetCompanyPolicy_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public Policy recv_S_GetCompanyPolicy()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetCompanyPolicy_result __result = new S_GetCompanyPolicy_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public string S_GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails)
      {
        send_S_GetBrowseSyncPointUrl(browseSyncpointDetails);
        return recv_S_GetBrowseSyncPointUrl();
      }

      public void send_S_GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetBrowseSyncPointUrl", TMessageType.Call, ++seqid_));
        S_GetBrowseSyncPointUrl_args __args = new S_GetBrowseSyncPointUrl_args();
        __args.BrowseSyncpointDetails = browseSyncpointDetails;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetBrowseSyncPointUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetBrowseSyncPointUrl_result __result = new S_GetBrowseSyncPointUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetBrowseSyncPointUrl failed: unknown result");
      }

      public string S_GetSelectInOnlineBrowserUrl(string folderPath)
      {
        send_S_GetSelectInOnlineBrowserUrl(folderPath);
        return recv_S_GetSelectInOnlineBrowserUrl();
      }

      public void send_S_GetSelectInOnlineBrowserUrl(string folderPath)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSelectInOnlineBrowserUrl", TMessageType.Call, ++seqid_));
        S_GetSelectInOnlineBrowserUrl_args __args = new S_GetSelectInOnlineBrowserUrl_args();
        __args.FolderPath = folderPath;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetSelectInOnlineBrowserUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSelectInOnlineBrowserUrl_result __result = new S_GetSelectInOnlineBrowserUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetSelectInOnlineBrowserUrl failed: unknown result");
      }

      public void S_SetStorageEndpointToken(byte[] storageEndpointId, string token)
      {
        send_S_SetStorageEndpointToken(storageEndpointId, token);
        recv_S_SetStorageEndpointToken();
      }

      public void send_S_SetStorageEndpointToken(byte[] storageEndpointId, string token)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SetStorageEndpointToken", TMessageType.Call, ++seqid_));
        S_SetStorageEndpointToken_args __args = new S_SetStorageEndpointToken_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.Token = token;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SetStorageEndpointToken()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SetStorageEndpointToken_result __result = new S_SetStorageEndpointToken_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public string S_GetStorageEndpointToken(byte[] storageEndpointId)
      {
        send_S_GetStorageEndpointToken(storageEndpointId);
        return recv_S_GetStorageEndpointToken();
      }

      public void send_S_GetStorageEndpointToken(byte[] storageEndpointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetStorageEndpointToken", TMessageType.Call, ++seqid_));
        S_GetStorageEndpointToken_args __args = new S_GetStorageEndpointToken_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetStorageEndpointToken()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetStorageEndpointToken_result __result = new S_GetStorageEndpointToken_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetStorageEndpointToken failed: unknown result");
      }

      public void S_SendExternalUserConfirmationCodeEmail(byte[] storageEndpointId, SyncPointId syncPointId)
      {
        send_S_SendExternalUserConfirmationCodeEmail(storageEndpointId, syncPointId);
        recv_S_SendExternalUserConfirmationCodeEmail();
      }

      public void send_S_SendExternalUserConfirmationCodeEmail(byte[] storageEndpointId, SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SendExternalUserConfirmationCodeEmail", TMessageType.Call, ++seqid_));
        S_SendExternalUserConfirmationCodeEmail_args __args = new S_SendExternalUserConfirmationCodeEmail_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SendExternalUserConfirmationCodeEmail()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SendExternalUserConfirmationCodeEmail_result __result = new S_SendExternalUserConfirmationCodeEmail_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(byte[] storageEndpointId, string confirmationCode, string password)
      {
        send_S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(storageEndpointId, confirmationCode, password);
        recv_S_ObtainAndSetStorageEndpointTokenViaConfirmationCode();
      }

      public void send_S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(byte[] storageEndpointId, string confirmationCode, string password)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ObtainAndSetStorageEndpointTokenViaConfirmationCode", TMessageType.Call, ++seqid_));
        S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_args __args = new S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.ConfirmationCode = confirmationCode;
        __args.Password = password;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ObtainAndSetStorageEndpointTokenViaConfirmationCode()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_result __result = new S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public string S_ObtainStorageEndpointCookie(byte[] storageEndpointId)
      {
        send_S_ObtainStorageEndpointCookie(storageEndpointId);
        return recv_S_ObtainStorageEndpointCookie();
      }

      public void send_S_ObtainStorageEndpointCookie(byte[] storageEndpointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ObtainStorageEndpointCookie", TMessageType.Call, ++seqid_));
        S_ObtainStorageEndpointCookie_args __args = new S_ObtainStorageEndpointCookie_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_ObtainStorageEndpointCookie()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ObtainStorageEndpointCookie_result __result = new S_ObtainStorageEndpointCookie_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_ObtainStorageEndpointCookie failed: unknown result");
      }

      public bool S_ValidateConfirmationCode(byte[] storageEndpointId, string confirmationCode)
      {
        send_S_ValidateConfirmationCode(storageEndpointId, confirmationCode);
        return recv_S_ValidateConfirmationCode();
      }

      public void send_S_ValidateConfirmationCode(byte[] storageEndpointId, string confirmationCode)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ValidateConfirmationCode", TMessageType.Call, ++seqid_));
        S_ValidateConfirmationCode_args __args = new S_ValidateConfirmationCode_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.ConfirmationCode = confirmationCode;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_ValidateConfirmationCode()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ValidateConfirmationCode_result __result = new S_ValidateConfirmationCode_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_ValidateConfirmationCode failed: unknown result");
      }

      public void S_ObtainAndSetStorageEndpointTokenViaPassword(byte[] storageEndpointId, string password)
      {
        send_S_ObtainAndSetStorageEndpointTokenViaPassword(storageEndpointId, password);
        recv_S_ObtainAndSetStorageEndpointTokenViaPassword();
      }

      public void send_S_ObtainAndSetStorageEndpointTokenViaPassword(byte[] storageEndpointId, string password)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ObtainAndSetStorageEndpointTokenViaPassword", TMessageType.Call, ++seqid_));
        S_ObtainAndSetStorageEndpointTokenViaPassword_args __args = new S_ObtainAndSetStorageEndpointTokenViaPassword_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.Password = password;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ObtainAndSetStorageEndpointTokenViaPassword()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ObtainAndSetStorageEndpointTokenViaPassword_result __result = new S_ObtainAndSetStorageEndpointTokenViaPassword_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<string> S_GetCompanyUsersEmail()
      {
        send_S_GetCompanyUsersEmail();
        return recv_S_GetCompanyUsersEmail();
      }

      public void send_S_GetCompanyUsersEmail()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetCompanyUsersEmail", TMessageType.Call, ++seqid_));
        S_GetCompanyUsersEmail_args __args = new S_GetCompanyUsersEmail_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<string> recv_S_GetCompanyUsersEmail()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetCompanyUsersEmail_result __result = new S_GetCompanyUsersEmail_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<Group> S_GetCompanyGroups()
      {
        send_S_GetCompanyGroups();
        return recv_S_GetCompanyGroups();
      }

      public void send_S_GetCompanyGroups()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetCompanyGroups", TMessageType.Call, ++seqid_));
        S_GetCompanyGroups_args __args = new S_GetCompanyGroups_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<Group> recv_S_GetCompanyGroups()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetCompanyGroups_result __result = new S_GetCompanyGroups_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<Group> S_GetCompanyGroupSuggestions(string keyword, int count)
      {
        send_S_GetCompanyGroupSuggestions(keyword, count);
        return recv_S_GetCompanyGroupSuggestions();
      }

      public void send_S_GetCompanyGroupSuggestions(string keyword, int count)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetCompanyGroupSuggestions", TMessageType.Call, ++seqid_));
        S_GetCompanyGroupSuggestions_args __args = new S_GetCompanyGroupSuggestions_args();
        __args.Keyword = keyword;
        __args.Count = count;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<Group> recv_S_GetCompanyGroupSuggestions()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetCompanyGroupSuggestions_result __result = new S_GetCompanyGroupSuggestions_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanMapAtPathResult S_CanMap(SyncPointId syncPointId, string path)
      {
        send_S_CanMap(syncPointId, path);
        return recv_S_CanMap();
      }

      public void send_S_CanMap(SyncPointId syncPointId, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanMap", TMessageType.Call, ++seqid_));
        S_CanMap_args __args = new S_CanMap_args();
        __args.SyncPointId = syncPointId;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanMapAtPathResult recv_S_CanMap()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanMap_result __result = new S_CanMap_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanMapAtPathResult S_CanAdd(string path)
      {
        send_S_CanAdd(path);
        return recv_S_CanAdd();
      }

      public void send_S_CanAdd(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanAdd", TMessageType.Call, ++seqid_));
        S_CanAdd_args __args = new S_CanAdd_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanMapAtPathResult recv_S_CanAdd()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanAdd_result __result = new S_CanAdd_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanShareSyncPathResult S_CanShare(string path, bool isDirectory)
      {
        send_S_CanShare(path, isDirectory);
        return recv_S_CanShare();
      }

      public void send_S_CanShare(string path, bool isDirectory)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanShare", TMessageType.Call, ++seqid_));
        S_CanShare_args __args = new S_CanShare_args();
        __args.Path = path;
        __args.IsDirectory = isDirectory;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanShareSyncPathResult recv_S_CanShare()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanShare_result __result = new S_CanShare_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanShareSyncPathResult S_CanShareById(SyncPointId id)
      {
        send_S_CanShareById(id);
        return recv_S_CanShareById();
      }

      public void send_S_CanShareById(SyncPointId id)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanShareById", TMessageType.Call, ++seqid_));
        S_CanShareById_args __args = new S_CanShareById_args();
        __args.Id = id;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanShareSyncPathResult recv_S_CanShareById()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanShareById_result __result = new S_CanShareById_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public Quota S_GetDefaultStorageEndpointQuota()
      {
        send_S_GetDefaultStorageEndpointQuota();
        return recv_S_GetDefaultStorageEndpointQuota();
      }

      public void send_S_GetDefaultStorageEndpointQuota()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetDefaultStorageEndpointQuota", TMessageType.Call, ++seqid_));
        S_GetDefaultStorageEndpointQuota_args __args = new S_GetDefaultStorageEndpointQuota_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public Quota recv_S_GetDefaultStorageEndpointQuota()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetDefaultStorageEndpointQuota_result __result = new S_GetDefaultStorageEndpointQuota_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<Quota> S_GetOwnedStorageEndpointsQuota()
      {
        send_S_GetOwnedStorageEndpointsQuota();
        return recv_S_GetOwnedStorageEndpointsQuota();
      }

      public void send_S_GetOwnedStorageEndpointsQuota()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetOwnedStorageEndpointsQuota", TMessageType.Call, ++seqid_));
        S_GetOwnedStorageEndpointsQuota_args __args = new S_GetOwnedStorageEndpointsQuota_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<Quota> recv_S_GetOwnedStorageEndpointsQuota()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetOwnedStorageEndpointsQuota_result __result = new S_GetOwnedStorageEndpointsQuota_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<Quota> S_GetSharedStorageEndpointsQuota()
      {
        send_S_GetSharedStorageEndpointsQuota();
        return recv_S_GetSharedStorageEndpointsQuota();
      }

      public void send_S_GetSharedStorageEndpointsQuota()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSharedStorageEndpointsQuota", TMessageType.Call, ++seqid_));
        S_GetSharedStorageEndpointsQuota_args __args = new S_GetSharedStorageEndpointsQuota_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<Quota> recv_S_GetSharedStorageEndpointsQuota()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSharedStorageEndpointsQuota_result __result = new S_GetSharedStorageEndpointsQuota_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_DisplayExcludedByAdminPolicy()
      {
        send_S_DisplayExcludedByAdminPolicy();
        recv_S_DisplayExcludedByAdminPolicy();
      }

      public void send_S_DisplayExcludedByAdminPolicy()
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayExcludedByAdminPolicy", TMessageType.Call, ++seqid_));
        S_DisplayExcludedByAdminPolicy_args __args = new S_DisplayExcludedByAdminPolicy_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayExcludedByAdminPolicy()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayExcludedByAdminPolicy_result __result = new S_DisplayExcludedByAdminPolicy_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayManage(string path)
      {
        send_S_DisplayManage(path);
        recv_S_DisplayManage();
      }

      public void send_S_DisplayManage(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayManage", TMessageType.Call, ++seqid_));
        S_DisplayManage_args __args = new S_DisplayManage_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayManage()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayManage_result __result = new S_DisplayManage_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayIncludeFile(string path)
      {
        send_S_DisplayIncludeFile(path);
        recv_S_DisplayIncludeFile();
      }

      public void send_S_DisplayIncludeFile(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayIncludeFile", TMessageType.Call, ++seqid_));
        S_DisplayIncludeFile_args __args = new S_DisplayIncludeFile_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayIncludeFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayIncludeFile_result __result = new S_DisplayIncludeFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayExcludeFolder(string path)
      {
        send_S_DisplayExcludeFolder(path);
        recv_S_DisplayExcludeFolder();
      }

      public void send_S_DisplayExcludeFolder(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayExcludeFolder", TMessageType.Call, ++seqid_));
        S_DisplayExcludeFolder_args __args = new S_DisplayExcludeFolder_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayExcludeFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayExcludeFolder_result __result = new S_DisplayExcludeFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayIncludeFolder(string path)
      {
        send_S_DisplayIncludeFolder(path);
        recv_S_DisplayIncludeFolder();
      }

      public void send_S_DisplayIncludeFolder(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayIncludeFolder", TMessageType.Call, ++seqid_));
        S_DisplayIncludeFolder_args __args = new S_DisplayIncludeFolder_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayIncludeFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayIncludeFolder_result __result = new S_DisplayIncludeFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public SyncPoint S_GetSyncPointFromMappedPath(string path)
      {
        send_S_GetSyncPointFromMappedPath(path);
        return recv_S_GetSyncPointFromMappedPath();
      }

      public void send_S_GetSyncPointFromMappedPath(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointFromMappedPath", TMessageType.Call, ++seqid_));
        S_GetSyncPointFromMappedPath_args __args = new S_GetSyncPointFromMappedPath_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_GetSyncPointFromMappedPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointFromMappedPath_result __result = new S_GetSyncPointFromMappedPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_DisplayHelpUrl()
      {
        send_S_DisplayHelpUrl();
        recv_S_DisplayHelpUrl();
      }

      public void send_S_DisplayHelpUrl()
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayHelpUrl", TMessageType.Call, ++seqid_));
        S_DisplayHelpUrl_args __args = new S_DisplayHelpUrl_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayHelpUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayHelpUrl_result __result = new S_DisplayHelpUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public bool S_HasWritePermissionAtPath(string path)
      {
        send_S_HasWritePermissionAtPath(path);
        return recv_S_HasWritePermissionAtPath();
      }

      public void send_S_HasWritePermissionAtPath(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_HasWritePermissionAtPath", TMessageType.Call, ++seqid_));
        S_HasWritePermissionAtPath_args __args = new S_HasWritePermissionAtPath_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_HasWritePermissionAtPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_HasWritePermissionAtPath_result __result = new S_HasWritePermissionAtPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_HasWritePermissionAtPath failed: unknown result");
      }

      public List<User> S_GetCompanyUsers()
      {
        send_S_GetCompanyUsers();
        return recv_S_GetCompanyUsers();
      }

      public void send_S_GetCompanyUsers()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetCompanyUsers", TMessageType.Call, ++seqid_));
        S_GetCompanyUsers_args __args = new S_GetCompanyUsers_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<User> recv_S_GetCompanyUsers()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetCompanyUsers_result __result = new S_GetCompanyUsers_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<UserSuggestion> S_GetCompanyUserSuggestions(string keyword, int count)
      {
        send_S_GetCompanyUserSuggestions(keyword, count);
        return recv_S_GetCompanyUserSuggestions();
      }

      public void send_S_GetCompanyUserSuggestions(string keyword, int count)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetCompanyUserSuggestions", TMessageType.Call, ++seqid_));
        S_GetCompanyUserSuggestions_args __args = new S_GetCompanyUserSuggestions_args();
        __args.Keyword = keyword;
        __args.Count = count;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<UserSuggestion> recv_S_GetCompanyUserSuggestions()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetCompanyUserSuggestions_result __result = new S_GetCompanyUserSuggestions_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public NullableSyncPoint S_GetSyncPointForPath(string path)
      {
        send_S_GetSyncPointForPath(path);
        return recv_S_GetSyncPointForPath();
      }

      public void send_S_GetSyncPointForPath(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointForPath", TMessageType.Call, ++seqid_));
        S_GetSyncPointForPath_args __args = new S_GetSyncPointForPath_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public NullableSyncPoint recv_S_GetSyncPointForPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointForPath_result __result = new S_GetSyncPointForPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public NullableSyncPoint S_GetSyncPointByShortcutPath(string path)
      {
        send_S_GetSyncPointByShortcutPath(path);
        return recv_S_GetSyncPointByShortcutPath();
      }

      public void send_S_GetSyncPointByShortcutPath(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointByShortcutPath", TMessageType.Call, ++seqid_));
        S_GetSyncPointByShortcutPath_args __args = new S_GetSyncPointByShortcutPath_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public NullableSyncPoint recv_S_GetSyncPointByShortcutPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointByShortcutPath_result __result = new S_GetSyncPointByShortcutPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanUnmap S_CanUnmapSyncPoint(SyncPointId syncPointId)
      {
        send_S_CanUnmapSyncPoint(syncPointId);
        return recv_S_CanUnmapSyncPoint();
      }

      public void send_S_CanUnmapSyncPoint(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanUnmapSyncPoint", TMessageType.Call, ++seqid_));
        S_CanUnmapSyncPoint_args __args = new S_CanUnmapSyncPoint_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanUnmap recv_S_CanUnmapSyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanUnmapSyncPoint_result __result = new S_CanUnmapSyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanUnmapSyncPoint failed: unknown result");
      }

      public void S_DisplayStartupUI()
      {
        send_S_DisplayStartupUI();
        recv_S_DisplayStartupUI();
      }

      public void send_S_DisplayStartupUI()
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayStartupUI", TMessageType.Call, ++seqid_));
        S_DisplayStartupUI_args __args = new S_DisplayStartupUI_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayStartupUI()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayStartupUI_result __result = new S_DisplayStartupUI_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<SyncPoint> S_GetDescendentsForSyncPoint(SyncPointId parentSyncPointId)
      {
        send_S_GetDescendentsForSyncPoint(parentSyncPointId);
        return recv_S_GetDescendentsForSyncPoint();
      }

      public void send_S_GetDescendentsForSyncPoint(SyncPointId parentSyncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetDescendentsForSyncPoint", TMessageType.Call, ++seqid_));
        S_GetDescendentsForSyncPoint_args __args = new S_GetDescendentsForSyncPoint_args();
        __args.ParentSyncPointId = parentSyncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<SyncPoint> recv_S_GetDescendentsForSyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetDescendentsForSyncPoint_result __result = new S_GetDescendentsForSyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<SyncPoint> S_GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId)
      {
        send_S_GetExplicitlyMappedDescendentsForSyncPoint(parentSyncPointId);
        return recv_S_GetExplicitlyMappedDescendentsForSyncPoint();
      }

      public void send_S_GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetExplicitlyMappedDescendentsForSyncPoint", TMessageType.Call, ++seqid_));
        S_GetExplicitlyMappedDescendentsForSyncPoint_args __args = new S_GetExplicitlyMappedDescendentsForSyncPoint_args();
        __args.ParentSyncPointId = parentSyncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<SyncPoint> recv_S_GetExplicitlyMappedDescendentsForSyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetExplicitlyMappedDescendentsForSyncPoint_result __result = new S_GetExplicitlyMappedDescendentsForSyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public InUseState S_GetInUseState(string path)
      {
        send_S_GetInUseState(path);
        return recv_S_GetInUseState();
      }

      public void send_S_GetInUseState(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetInUseState", TMessageType.Call, ++seqid_));
        S_GetInUseState_args __args = new S_GetInUseState_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public InUseState recv_S_GetInUseState()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetInUseState_result __result = new S_GetInUseState_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetInUseState failed: unknown result");
      }

      public NullableString S_GetDordalorDrivePath()
      {
        send_S_GetDordalorDrivePath();
        return recv_S_GetDordalorDrivePath();
      }

      public void send_S_GetDordalorDrivePath()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetDordalorDrivePath", TMessageType.Call, ++seqid_));
        S_GetDordalorDrivePath_args __args = new S_GetDordalorDrivePath_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public NullableString recv_S_GetDordalorDrivePath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetDordalorDrivePath_result __result = new S_GetDordalorDrivePath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public DriveState S_GetDordalorDriveState()
      {
        send_S_GetDordalorDriveState();
        return recv_S_GetDordalorDriveState();
      }

      public void send_S_GetDordalorDriveState()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetDordalorDriveState", TMessageType.Call, ++seqid_));
        S_GetDordalorDriveState_args __args = new S_GetDordalorDriveState_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public DriveState recv_S_GetDordalorDriveState()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetDordalorDriveState_result __result = new S_GetDordalorDriveState_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetDordalorDriveState failed: unknown result");
      }

      public string S_GetDordalorEntryFolderPath()
      {
        send_S_GetDordalorEntryFolderPath();
        return recv_S_GetDordalorEntryFolderPath();
      }

      public void send_S_GetDordalorEntryFolderPath()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetDordalorEntryFolderPath", TMessageType.Call, ++seqid_));
        S_GetDordalorEntryFolderPath_args __args = new S_GetDordalorEntryFolderPath_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetDordalorEntryFolderPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetDordalorEntryFolderPath_result __result = new S_GetDordalorEntryFolderPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetDordalorEntryFolderPath failed: unknown result");
      }

      public void S_SetDriveCacheSize(long cacheSizeInBytes)
      {
        send_S_SetDriveCacheSize(cacheSizeInBytes);
        recv_S_SetDriveCacheSize();
      }

      public void send_S_SetDriveCacheSize(long cacheSizeInBytes)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SetDriveCacheSize", TMessageType.Call, ++seqid_));
        S_SetDriveCacheSize_args __args = new S_SetDriveCacheSize_args();
        __args.CacheSizeInBytes = cacheSizeInBytes;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SetDriveCacheSize()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SetDriveCacheSize_result __result = new S_SetDriveCacheSize_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public string S_GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName)
      {
        send_S_GetSyncPointPath(syncPointId, parentPath, userSelectedName);
        return recv_S_GetSyncPointPath();
      }

      public void send_S_GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointPath", TMessageType.Call, ++seqid_));
        S_GetSyncPointPath_args __args = new S_GetSyncPointPath_args();
        __args.SyncPointId = syncPointId;
        __args.ParentPath = parentPath;
        __args.UserSelectedName = userSelectedName;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetSyncPointPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointPath_result __result = new S_GetSyncPointPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetSyncPointPath failed: unknown result");
      }

      public void S_SetFavorite(string path, bool enabled, bool isDirectory)
      {
        send_S_SetFavorite(path, enabled, isDirectory);
        recv_S_SetFavorite();
      }

      public void send_S_SetFavorite(string path, bool enabled, bool isDirectory)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SetFavorite", TMessageType.Call, ++seqid_));
        S_SetFavorite_args __args = new S_SetFavorite_args();
        __args.Path = path;
        __args.Enabled = enabled;
        __args.IsDirectory = isDirectory;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SetFavorite()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SetFavorite_result __result = new S_SetFavorite_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory)
      {
        send_S_SetAvailableOfflineWithConfirmation(path, enabled, isDirectory);
        recv_S_SetAvailableOfflineWithConfirmation();
      }

      public void send_S_SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SetAvailableOfflineWithConfirmation", TMessageType.Call, ++seqid_));
        S_SetAvailableOfflineWithConfirmation_args __args = new S_SetAvailableOfflineWithConfirmation_args();
        __args.Path = path;
        __args.Enabled = enabled;
        __args.IsDirectory = isDirectory;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SetAvailableOfflineWithConfirmation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SetAvailableOfflineWithConfirmation_result __result = new S_SetAvailableOfflineWithConfirmation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayCanNotFavorite(string path, CanNotFavoriteReason reason)
      {
        send_S_DisplayCanNotFavorite(path, reason);
        recv_S_DisplayCanNotFavorite();
      }

      public void send_S_DisplayCanNotFavorite(string path, CanNotFavoriteReason reason)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayCanNotFavorite", TMessageType.Call, ++seqid_));
        S_DisplayCanNotFavorite_args __args = new S_DisplayCanNotFavorite_args();
        __args.Path = path;
        __args.Reason = reason;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayCanNotFavorite()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayCanNotFavorite_result __result = new S_DisplayCanNotFavorite_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayFavoriteLowFreeSpace(string path)
      {
        send_S_DisplayFavoriteLowFreeSpace(path);
        recv_S_DisplayFavoriteLowFreeSpace();
      }

      public void send_S_DisplayFavoriteLowFreeSpace(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayFavoriteLowFreeSpace", TMessageType.Call, ++seqid_));
        S_DisplayFavoriteLowFreeSpace_args __args = new S_DisplayFavoriteLowFreeSpace_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayFavoriteLowFreeSpace()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayFavoriteLowFreeSpace_result __result = new S_DisplayFavoriteLowFreeSpace_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayNotPartOfASyncPoint(string path)
      {
        send_S_DisplayNotPartOfASyncPoint(path);
        recv_S_DisplayNotPartOfASyncPoint();
      }

      public void send_S_DisplayNotPartOfASyncPoint(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayNotPartOfASyncPoint", TMessageType.Call, ++seqid_));
        S_DisplayNotPartOfASyncPoint_args __args = new S_DisplayNotPartOfASyncPoint_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayNotPartOfASyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayNotPartOfASyncPoint_result __result = new S_DisplayNotPartOfASyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_LoadRegionalOrchestrationLayersDuringInstallation(string email)
      {
        send_S_LoadRegionalOrchestrationLayersDuringInstallation(email);
        recv_S_LoadRegionalOrchestrationLayersDuringInstallation();
      }

      public void send_S_LoadRegionalOrchestrationLayersDuringInstallation(string email)
      {
        oprot_.WriteMessageBegin(new TMessage("S_LoadRegionalOrchestrationLayersDuringInstallation", TMessageType.Call, ++seqid_));
        S_LoadRegionalOrchestrationLayersDuringInstallation_args __args = new S_LoadRegionalOrchestrationLayersDuringInstallation_args();
        __args.Email = email;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_LoadRegionalOrchestrationLayersDuringInstallation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_LoadRegionalOrchestrationLayersDuringInstallation_result __result = new S_LoadRegionalOrchestrationLayersDuringInstallation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public bool S_GetSyncPointsInitializedStatus()
      {
        send_S_GetSyncPointsInitializedStatus();
        return recv_S_GetSyncPointsInitializedStatus();
      }

      public void send_S_GetSyncPointsInitializedStatus()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointsInitializedStatus", TMessageType.Call, ++seqid_));
        S_GetSyncPointsInitializedStatus_args __args = new S_GetSyncPointsInitializedStatus_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_GetSyncPointsInitializedStatus()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointsInitializedStatus_result __result = new S_GetSyncPointsInitializedStatus_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetSyncPointsInitializedStatus failed: unknown result");
      }

      public LocalStorageSpaceInfo S_GetLocalStorageSpaceInfo()
      {
        send_S_GetLocalStorageSpaceInfo();
        return recv_S_GetLocalStorageSpaceInfo();
      }

      public void send_S_GetLocalStorageSpaceInfo()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetLocalStorageSpaceInfo", TMessageType.Call, ++seqid_));
        S_GetLocalStorageSpaceInfo_args __args = new S_GetLocalStorageSpaceInfo_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public LocalStorageSpaceInfo recv_S_GetLocalStorageSpaceInfo()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetLocalStorageSpaceInfo_result __result = new S_GetLocalStorageSpaceInfo_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_ClearFavorites()
      {
        send_S_ClearFavorites();
        recv_S_ClearFavorites();
      }

      public void send_S_ClearFavorites()
      {
        oprot_.WriteMessageBegin(new TMessage("S_ClearFavorites", TMessageType.Call, ++seqid_));
        S_ClearFavorites_args __args = new S_ClearFavorites_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ClearFavorites()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ClearFavorites_result __result = new S_ClearFavorites_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_ClearDriveCache()
      {
        send_S_ClearDriveCache();
        recv_S_ClearDriveCache();
      }

      public void send_S_ClearDriveCache()
      {
        oprot_.WriteMessageBegin(new TMessage("S_ClearDriveCache", TMessageType.Call, ++seqid_));
        S_ClearDriveCache_args __args = new S_ClearDriveCache_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_ClearDriveCache()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ClearDriveCache_result __result = new S_ClearDriveCache_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public long S_GetTrackedItemSize(string path)
      {
        send_S_GetTrackedItemSize(path);
        return recv_S_GetTrackedItemSize();
      }

      public void send_S_GetTrackedItemSize(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetTrackedItemSize", TMessageType.Call, ++seqid_));
        S_GetTrackedItemSize_args __args = new S_GetTrackedItemSize_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public long recv_S_GetTrackedItemSize()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetTrackedItemSize_result __result = new S_GetTrackedItemSize_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetTrackedItemSize failed: unknown result");
      }

      public void S_RetryConnecting()
      {
        send_S_RetryConnecting();
        recv_S_RetryConnecting();
      }

      public void send_S_RetryConnecting()
      {
        oprot_.WriteMessageBegin(new TMessage("S_RetryConnecting", TMessageType.Call, ++seqid_));
        S_RetryConnecting_args __args = new S_RetryConnecting_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_RetryConnecting()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_RetryConnecting_result __result = new S_RetryConnecting_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<PolicyProtectionStatus> S_GetProtectionStatus(string path)
      {
        send_S_GetProtectionStatus(path);
        return recv_S_GetProtectionStatus();
      }

      public void send_S_GetProtectionStatus(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetProtectionStatus", TMessageType.Call, ++seqid_));
        S_GetProtectionStatus_args __args = new S_GetProtectionStatus_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<PolicyProtectionStatus> recv_S_GetProtectionStatus()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetProtectionStatus_result __result = new S_GetProtectionStatus_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanAcceptFolderShareStatus S_CanAcceptFolderShare(string path, string recipientEmail)
      {
        send_S_CanAcceptFolderShare(path, recipientEmail);
        return recv_S_CanAcceptFolderShare();
      }

      public void send_S_CanAcceptFolderShare(string path, string recipientEmail)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanAcceptFolderShare", TMessageType.Call, ++seqid_));
        S_CanAcceptFolderShare_args __args = new S_CanAcceptFolderShare_args();
        __args.Path = path;
        __args.RecipientEmail = recipientEmail;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanAcceptFolderShareStatus recv_S_CanAcceptFolderShare()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanAcceptFolderShare_result __result = new S_CanAcceptFolderShare_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanAcceptFolderShare failed: unknown result");
      }

      public CanAcceptFolderShareStatus S_CanAcceptSyncPointShare(SyncPointId syncPointId, string recipientEmail)
      {
        send_S_CanAcceptSyncPointShare(syncPointId, recipientEmail);
        return recv_S_CanAcceptSyncPointShare();
      }

      public void send_S_CanAcceptSyncPointShare(SyncPointId syncPointId, string recipientEmail)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanAcceptSyncPointShare", TMessageType.Call, ++seqid_));
        S_CanAcceptSyncPointShare_args __args = new S_CanAcceptSyncPointShare_args();
        __args.SyncPointId = syncPointId;
        __args.RecipientEmail = recipientEmail;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanAcceptFolderShareStatus recv_S_CanAcceptSyncPointShare()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanAcceptSyncPointShare_result __result = new S_CanAcceptSyncPointShare_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanAcceptSyncPointShare failed: unknown result");
      }

      public bool S_CanAcceptLinkShare(string path, string recipientEmail)
      {
        send_S_CanAcceptLinkShare(path, recipientEmail);
        return recv_S_CanAcceptLinkShare();
      }

      public void send_S_CanAcceptLinkShare(string path, string recipientEmail)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanAcceptLinkShare", TMessageType.Call, ++seqid_));
        S_CanAcceptLinkShare_args __args = new S_CanAcceptLinkShare_args();
        __args.Path = path;
        __args.RecipientEmail = recipientEmail;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_CanAcceptLinkShare()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanAcceptLinkShare_result __result = new S_CanAcceptLinkShare_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanAcceptLinkShare failed: unknown result");
      }

      public void S_RefreshStorageEndpointSet(bool getNow)
      {
        send_S_RefreshStorageEndpointSet(getNow);
        recv_S_RefreshStorageEndpointSet();
      }

      public void send_S_RefreshStorageEndpointSet(bool getNow)
      {
        oprot_.WriteMessageBegin(new TMessage("S_RefreshStorageEndpointSet", TMessageType.Call, ++seqid_));
        S_RefreshStorageEndpointSet_args __args = new S_RefreshStorageEndpointSet_args();
        __args.GetNow = getNow;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_RefreshStorageEndpointSet()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_RefreshStorageEndpointSet_result __result = new S_RefreshStorageEndpointSet_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_SetStorageEndpointCertificate(byte[] storageEndpointId, string certificateThumbprint)
      {
        send_S_SetStorageEndpointCertificate(storageEndpointId, certificateThumbprint);
        recv_S_SetStorageEndpointCertificate();
      }

      public void send_S_SetStorageEndpointCertificate(byte[] storageEndpointId, string certificateThumbprint)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SetStorageEndpointCertificate", TMessageType.Call, ++seqid_));
        S_SetStorageEndpointCertificate_args __args = new S_SetStorageEndpointCertificate_args();
        __args.StorageEndpointId = storageEndpointId;
        __args.CertificateThumbprint = certificateThumbprint;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SetStorageEndpointCertificate()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SetStorageEndpointCertificate_result __result = new S_SetStorageEndpointCertificate_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public bool S_IsSyncPointUploading(SyncPointId syncPointId)
      {
        send_S_IsSyncPointUploading(syncPointId);
        return recv_S_IsSyncPointUploading();
      }

      public void send_S_IsSyncPointUploading(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_IsSyncPointUploading", TMessageType.Call, ++seqid_));
        S_IsSyncPointUploading_args __args = new S_IsSyncPointUploading_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_IsSyncPointUploading()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_IsSyncPointUploading_result __result = new S_IsSyncPointUploading_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_IsSyncPointUploading failed: unknown result");
      }

      public void S_UnMapSyncPointWithConfirmation(SyncPointId syncPointId)
      {
        send_S_UnMapSyncPointWithConfirmation(syncPointId);
        recv_S_UnMapSyncPointWithConfirmation();
      }

      public void send_S_UnMapSyncPointWithConfirmation(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UnMapSyncPointWithConfirmation", TMessageType.Call, ++seqid_));
        S_UnMapSyncPointWithConfirmation_args __args = new S_UnMapSyncPointWithConfirmation_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_UnMapSyncPointWithConfirmation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UnMapSyncPointWithConfirmation_result __result = new S_UnMapSyncPointWithConfirmation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_BrowseSyncPointOnlineById(SyncPointId syncPointId)
      {
        send_S_BrowseSyncPointOnlineById(syncPointId);
        recv_S_BrowseSyncPointOnlineById();
      }

      public void send_S_BrowseSyncPointOnlineById(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_BrowseSyncPointOnlineById", TMessageType.Call, ++seqid_));
        S_BrowseSyncPointOnlineById_args __args = new S_BrowseSyncPointOnlineById_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_BrowseSyncPointOnlineById()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_BrowseSyncPointOnlineById_result __result = new S_BrowseSyncPointOnlineById_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public bool S_BrowseSyncPointOnlineByPath(string shortcutOrFolderPath)
      {
        send_S_BrowseSyncPointOnlineByPath(shortcutOrFolderPath);
        return recv_S_BrowseSyncPointOnlineByPath();
      }

      public void send_S_BrowseSyncPointOnlineByPath(string shortcutOrFolderPath)
      {
        oprot_.WriteMessageBegin(new TMessage("S_BrowseSyncPointOnlineByPath", TMessageType.Call, ++seqid_));
        S_BrowseSyncPointOnlineByPath_args __args = new S_BrowseSyncPointOnlineByPath_args();
        __args.ShortcutOrFolderPath = shortcutOrFolderPath;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_BrowseSyncPointOnlineByPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_BrowseSyncPointOnlineByPath_result __result = new S_BrowseSyncPointOnlineByPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_BrowseSyncPointOnlineByPath failed: unknown result");
      }

      public void S_DisplayMapSyncPointUI(SyncPointId syncPointId)
      {
        send_S_DisplayMapSyncPointUI(syncPointId);
        recv_S_DisplayMapSyncPointUI();
      }

      public void send_S_DisplayMapSyncPointUI(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayMapSyncPointUI", TMessageType.Call, ++seqid_));
        S_DisplayMapSyncPointUI_args __args = new S_DisplayMapSyncPointUI_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayMapSyncPointUI()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayMapSyncPointUI_result __result = new S_DisplayMapSyncPointUI_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayDeleteSyncPointUI(string shortcutOrFolderPath)
      {
        send_S_DisplayDeleteSyncPointUI(shortcutOrFolderPath);
        recv_S_DisplayDeleteSyncPointUI();
      }

      public void send_S_DisplayDeleteSyncPointUI(string shortcutOrFolderPath)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayDeleteSyncPointUI", TMessageType.Call, ++seqid_));
        S_DisplayDeleteSyncPointUI_args __args = new S_DisplayDeleteSyncPointUI_args();
        __args.ShortcutOrFolderPath = shortcutOrFolderPath;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayDeleteSyncPointUI()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayDeleteSyncPointUI_result __result = new S_DisplayDeleteSyncPointUI_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public bool S_CanDeleteSyncPoint(SyncPointId syncPointId)
      {
        send_S_CanDeleteSyncPoint(syncPointId);
        return recv_S_CanDeleteSyncPoint();
      }

      public void send_S_CanDeleteSyncPoint(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanDeleteSyncPoint", TMessageType.Call, ++seqid_));
        S_CanDeleteSyncPoint_args __args = new S_CanDeleteSyncPoint_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_CanDeleteSyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanDeleteSyncPoint_result __result = new S_CanDeleteSyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanDeleteSyncPoint failed: unknown result");
      }

      public bool S_CanDeleteSyncPointByPath(string shortcutOrFolderPath)
      {
        send_S_CanDeleteSyncPointByPath(shortcutOrFolderPath);
        return recv_S_CanDeleteSyncPointByPath();
      }

      public void send_S_CanDeleteSyncPointByPath(string shortcutOrFolderPath)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanDeleteSyncPointByPath", TMessageType.Call, ++seqid_));
        S_CanDeleteSyncPointByPath_args __args = new S_CanDeleteSyncPointByPath_args();
        __args.ShortcutOrFolderPath = shortcutOrFolderPath;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_CanDeleteSyncPointByPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanDeleteSyncPointByPath_result __result = new S_CanDeleteSyncPointByPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanDeleteSyncPointByPath failed: unknown result");
      }

      public CanDeleteLocalFolderResult S_CanDeleteLocalFolder(SyncPointId syncPointId)
      {
        send_S_CanDeleteLocalFolder(syncPointId);
        return recv_S_CanDeleteLocalFolder();
      }

      public void send_S_CanDeleteLocalFolder(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanDeleteLocalFolder", TMessageType.Call, ++seqid_));
        S_CanDeleteLocalFolder_args __args = new S_CanDeleteLocalFolder_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanDeleteLocalFolderResult recv_S_CanDeleteLocalFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanDeleteLocalFolder_result __result = new S_CanDeleteLocalFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanDeleteLocalFolder failed: unknown result");
      }

      public bool S_ShouldShowDataLossNotification(SyncPointId syncPointId)
      {
        send_S_ShouldShowDataLossNotification(syncPointId);
        return recv_S_ShouldShowDataLossNotification();
      }

      public void send_S_ShouldShowDataLossNotification(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ShouldShowDataLossNotification", TMessageType.Call, ++seqid_));
        S_ShouldShowDataLossNotification_args __args = new S_ShouldShowDataLossNotification_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_ShouldShowDataLossNotification()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ShouldShowDataLossNotification_result __result = new S_ShouldShowDataLossNotification_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_ShouldShowDataLossNotification failed: unknown result");
      }

      public bool S_IsSyncPointMappingAllowed(SyncPointId syncPointId)
      {
        send_S_IsSyncPointMappingAllowed(syncPointId);
        return recv_S_IsSyncPointMappingAllowed();
      }

      public void send_S_IsSyncPointMappingAllowed(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_IsSyncPointMappingAllowed", TMessageType.Call, ++seqid_));
        S_IsSyncPointMappingAllowed_args __args = new S_IsSyncPointMappingAllowed_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_IsSyncPointMappingAllowed()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_IsSyncPointMappingAllowed_result __result = new S_IsSyncPointMappingAllowed_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_IsSyncPointMappingAllowed failed: unknown result");
      }

      public void S_EndObservingFolderInShell(string path)
      {
        send_S_EndObservingFolderInShell(path);
        recv_S_EndObservingFolderInShell();
      }

      public void send_S_EndObservingFolderInShell(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_EndObservingFolderInShell", TMessageType.Call, ++seqid_));
        S_EndObservingFolderInShell_args __args = new S_EndObservingFolderInShell_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_EndObservingFolderInShell()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_EndObservingFolderInShell_result __result = new S_EndObservingFolderInShell_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public CanViewParticipantsMessage S_TryGetSyncPointParticipants(SyncPointId syncPointId)
      {
        send_S_TryGetSyncPointParticipants(syncPointId);
        return recv_S_TryGetSyncPointParticipants();
      }

      public void send_S_TryGetSyncPointParticipants(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_TryGetSyncPointParticipants", TMessageType.Call, ++seqid_));
        S_TryGetSyncPointParticipants_args __args = new S_TryGetSyncPointParticipants_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanViewParticipantsMessage recv_S_TryGetSyncPointParticipants()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_TryGetSyncPointParticipants_result __result = new S_TryGetSyncPointParticipants_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public BandwidthProfile S_GetBandwidthProfile()
      {
        send_S_GetBandwidthProfile();
        return recv_S_GetBandwidthProfile();
      }

      public void send_S_GetBandwidthProfile()
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetBandwidthProfile", TMessageType.Call, ++seqid_));
        S_GetBandwidthProfile_args __args = new S_GetBandwidthProfile_args();
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public BandwidthProfile recv_S_GetBandwidthProfile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetBandwidthProfile_result __result = new S_GetBandwidthProfile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public SyncPoint S_UpdateSyncPointResharingSettings(SyncPointId syncPointId, SyncPointResharingPermission permission, bool notifyOnReshare)
      {
        send_S_UpdateSyncPointResharingSettings(syncPointId, permission, notifyOnReshare);
        return recv_S_UpdateSyncPointResharingSettings();
      }

      public void send_S_UpdateSyncPointResharingSettings(SyncPointId syncPointId, SyncPointResharingPermission permission, bool notifyOnReshare)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UpdateSyncPointResharingSettings", TMessageType.Call, ++seqid_));
        S_UpdateSyncPointResharingSettings_args __args = new S_UpdateSyncPointResharingSettings_args();
        __args.SyncPointId = syncPointId;
        __args.Permission = permission;
        __args.NotifyOnReshare = notifyOnReshare;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_UpdateSyncPointResharingSettings()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UpdateSyncPointResharingSettings_result __result = new S_UpdateSyncPointResharingSettings_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public string S_GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
      {
        send_S_GetOpenFileInOfficeOnlineUrl(path, action, fileLockCase);
        return recv_S_GetOpenFileInOfficeOnlineUrl();
      }

      public void send_S_GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetOpenFileInOfficeOnlineUrl", TMessageType.Call, ++seqid_));
        S_GetOpenFileInOfficeOnlineUrl_args __args = new S_GetOpenFileInOfficeOnlineUrl_args();
        __args.Path = path;
        __args.Action = action;
        __args.FileLockCase = fileLockCase;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_S_GetOpenFileInOfficeOnlineUrl()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetOpenFileInOfficeOnlineUrl_result __result = new S_GetOpenFileInOfficeOnlineUrl_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetOpenFileInOfficeOnlineUrl failed: unknown result");
      }

      public CanOpenFileInOfficeOnlineResult S_CanOpenFileInOfficeOnline(string path)
      {
        send_S_CanOpenFileInOfficeOnline(path);
        return recv_S_CanOpenFileInOfficeOnline();
      }

      public void send_S_CanOpenFileInOfficeOnline(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanOpenFileInOfficeOnline", TMessageType.Call, ++seqid_));
        S_CanOpenFileInOfficeOnline_args __args = new S_CanOpenFileInOfficeOnline_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanOpenFileInOfficeOnlineResult recv_S_CanOpenFileInOfficeOnline()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanOpenFileInOfficeOnline_result __result = new S_CanOpenFileInOfficeOnline_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanOpenFileInOfficeOnline failed: unknown result");
      }

      public void S_OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase)
      {
        send_S_OpenFileInOfficeOnline(path, action, wopiFileLockCase);
        recv_S_OpenFileInOfficeOnline();
      }

      public void send_S_OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase)
      {
        oprot_.WriteMessageBegin(new TMessage("S_OpenFileInOfficeOnline", TMessageType.Call, ++seqid_));
        S_OpenFileInOfficeOnline_args __args = new S_OpenFileInOfficeOnline_args();
        __args.Path = path;
        __args.Action = action;
        __args.WopiFileLockCase = wopiFileLockCase;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_OpenFileInOfficeOnline()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_OpenFileInOfficeOnline_result __result = new S_OpenFileInOfficeOnline_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action)
      {
        send_S_RequestOpenFileInOfficeOnline(path, action);
        recv_S_RequestOpenFileInOfficeOnline();
      }

      public void send_S_RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action)
      {
        oprot_.WriteMessageBegin(new TMessage("S_RequestOpenFileInOfficeOnline", TMessageType.Call, ++seqid_));
        S_RequestOpenFileInOfficeOnline_args __args = new S_RequestOpenFileInOfficeOnline_args();
        __args.Path = path;
        __args.Action = action;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_RequestOpenFileInOfficeOnline()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_RequestOpenFileInOfficeOnline_result __result = new S_RequestOpenFileInOfficeOnline_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayManageParticipants(string path)
      {
        send_S_DisplayManageParticipants(path);
        recv_S_DisplayManageParticipants();
      }

      public void send_S_DisplayManageParticipants(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayManageParticipants", TMessageType.Call, ++seqid_));
        S_DisplayManageParticipants_args __args = new S_DisplayManageParticipants_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayManageParticipants()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayManageParticipants_result __result = new S_DisplayManageParticipants_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public CanShareSyncPathStatus S_CheckCanManageParticipants(string path)
      {
        send_S_CheckCanManageParticipants(path);
        return recv_S_CheckCanManageParticipants();
      }

      public void send_S_CheckCanManageParticipants(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CheckCanManageParticipants", TMessageType.Call, ++seqid_));
        S_CheckCanManageParticipants_args __args = new S_CheckCanManageParticipants_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanShareSyncPathStatus recv_S_CheckCanManageParticipants()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CheckCanManageParticipants_result __result = new S_CheckCanManageParticipants_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CheckCanManageParticipants failed: unknown result");
      }

      public CanShareSyncPathStatus S_CheckCanManageSyncPointParticipants(SyncPointId syncPointId)
      {
        send_S_CheckCanManageSyncPointParticipants(syncPointId);
        return recv_S_CheckCanManageSyncPointParticipants();
      }

      public void send_S_CheckCanManageSyncPointParticipants(SyncPointId syncPointId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CheckCanManageSyncPointParticipants", TMessageType.Call, ++seqid_));
        S_CheckCanManageSyncPointParticipants_args __args = new S_CheckCanManageSyncPointParticipants_args();
        __args.SyncPointId = syncPointId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanShareSyncPathStatus recv_S_CheckCanManageSyncPointParticipants()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CheckCanManageSyncPointParticipants_result __result = new S_CheckCanManageSyncPointParticipants_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CheckCanManageSyncPointParticipants failed: unknown result");
      }

      public void S_CloseFileInOffice(string path, bool closeAppIfNoOpenFiles)
      {
        send_S_CloseFileInOffice(path, closeAppIfNoOpenFiles);
        recv_S_CloseFileInOffice();
      }

      public void send_S_CloseFileInOffice(string path, bool closeAppIfNoOpenFiles)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CloseFileInOffice", TMessageType.Call, ++seqid_));
        S_CloseFileInOffice_args __args = new S_CloseFileInOffice_args();
        __args.Path = path;
        __args.CloseAppIfNoOpenFiles = closeAppIfNoOpenFiles;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_CloseFileInOffice()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CloseFileInOffice_result __result = new S_CloseFileInOffice_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public SyncPoint S_ShareFolder(string folderPath, List<Participant> participants)
      {
        send_S_ShareFolder(folderPath, participants);
        return recv_S_ShareFolder();
      }

      public void send_S_ShareFolder(string folderPath, List<Participant> participants)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ShareFolder", TMessageType.Call, ++seqid_));
        S_ShareFolder_args __args = new S_ShareFolder_args();
        __args.FolderPath = folderPath;
        __args.Participants = participants;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_ShareFolder()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ShareFolder_result __result = new S_ShareFolder_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public SyncPoint S_ShareSyncPoint(SyncPointId syncPointId, List<Participant> participants)
      {
        send_S_ShareSyncPoint(syncPointId, participants);
        return recv_S_ShareSyncPoint();
      }

      public void send_S_ShareSyncPoint(SyncPointId syncPointId, List<Participant> participants)
      {
        oprot_.WriteMessageBegin(new TMessage("S_ShareSyncPoint", TMessageType.Call, ++seqid_));
        S_ShareSyncPoint_args __args = new S_ShareSyncPoint_args();
        __args.SyncPointId = syncPointId;
        __args.Participants = participants;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public SyncPoint recv_S_ShareSyncPoint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_ShareSyncPoint_result __result = new S_ShareSyncPoint_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public NullableSyncPoint S_GetImmediateSyncPointForPath(string path)
      {
        send_S_GetImmediateSyncPointForPath(path);
        return recv_S_GetImmediateSyncPointForPath();
      }

      public void send_S_GetImmediateSyncPointForPath(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetImmediateSyncPointForPath", TMessageType.Call, ++seqid_));
        S_GetImmediateSyncPointForPath_args __args = new S_GetImmediateSyncPointForPath_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public NullableSyncPoint recv_S_GetImmediateSyncPointForPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetImmediateSyncPointForPath_result __result = new S_GetImmediateSyncPointForPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public CanChangeFileLock S_CanLockFile(string path)
      {
        send_S_CanLockFile(path);
        return recv_S_CanLockFile();
      }

      public void send_S_CanLockFile(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanLockFile", TMessageType.Call, ++seqid_));
        S_CanLockFile_args __args = new S_CanLockFile_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanChangeFileLock recv_S_CanLockFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanLockFile_result __result = new S_CanLockFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanLockFile failed: unknown result");
      }

      public CanChangeFileLock S_CanUnlockFile(string path)
      {
        send_S_CanUnlockFile(path);
        return recv_S_CanUnlockFile();
      }

      public void send_S_CanUnlockFile(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanUnlockFile", TMessageType.Call, ++seqid_));
        S_CanUnlockFile_args __args = new S_CanUnlockFile_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanChangeFileLock recv_S_CanUnlockFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanUnlockFile_result __result = new S_CanUnlockFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanUnlockFile failed: unknown result");
      }

      public CanChangeFileLock S_CanUpdateFileLock(string path)
      {
        send_S_CanUpdateFileLock(path);
        return recv_S_CanUpdateFileLock();
      }

      public void send_S_CanUpdateFileLock(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_CanUpdateFileLock", TMessageType.Call, ++seqid_));
        S_CanUpdateFileLock_args __args = new S_CanUpdateFileLock_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public CanChangeFileLock recv_S_CanUpdateFileLock()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_CanUpdateFileLock_result __result = new S_CanUpdateFileLock_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_CanUpdateFileLock failed: unknown result");
      }

      public void S_DisplayLockFileDialog(string path)
      {
        send_S_DisplayLockFileDialog(path);
        recv_S_DisplayLockFileDialog();
      }

      public void send_S_DisplayLockFileDialog(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayLockFileDialog", TMessageType.Call, ++seqid_));
        S_DisplayLockFileDialog_args __args = new S_DisplayLockFileDialog_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayLockFileDialog()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayLockFileDialog_result __result = new S_DisplayLockFileDialog_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction)
      {
        send_S_RequestUnlockFile(path, triggeringAction);
        recv_S_RequestUnlockFile();
      }

      public void send_S_RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction)
      {
        oprot_.WriteMessageBegin(new TMessage("S_RequestUnlockFile", TMessageType.Call, ++seqid_));
        S_RequestUnlockFile_args __args = new S_RequestUnlockFile_args();
        __args.Path = path;
        __args.TriggeringAction = triggeringAction;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_RequestUnlockFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_RequestUnlockFile_result __result = new S_RequestUnlockFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_DisplayLockSettingsDialog(string path, FileLock fileLock)
      {
        send_S_DisplayLockSettingsDialog(path, fileLock);
        recv_S_DisplayLockSettingsDialog();
      }

      public void send_S_DisplayLockSettingsDialog(string path, FileLock fileLock)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayLockSettingsDialog", TMessageType.Call, ++seqid_));
        S_DisplayLockSettingsDialog_args __args = new S_DisplayLockSettingsDialog_args();
        __args.Path = path;
        __args.FileLock = fileLock;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayLockSettingsDialog()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayLockSettingsDialog_result __result = new S_DisplayLockSettingsDialog_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public FileLock S_LockFile(string path, long lockDuration, FileLockTriggeringAction triggeringAction)
      {
        send_S_LockFile(path, lockDuration, triggeringAction);
        return recv_S_LockFile();
      }

      public void send_S_LockFile(string path, long lockDuration, FileLockTriggeringAction triggeringAction)
      {
        oprot_.WriteMessageBegin(new TMessage("S_LockFile", TMessageType.Call, ++seqid_));
        S_LockFile_args __args = new S_LockFile_args();
        __args.Path = path;
        __args.LockDuration = lockDuration;
        __args.TriggeringAction = triggeringAction;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileLock recv_S_LockFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_LockFile_result __result = new S_LockFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public FileLock S_GetFileLock(string path)
      {
        send_S_GetFileLock(path);
        return recv_S_GetFileLock();
      }

      public void send_S_GetFileLock(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetFileLock", TMessageType.Call, ++seqid_));
        S_GetFileLock_args __args = new S_GetFileLock_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileLock recv_S_GetFileLock()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetFileLock_result __result = new S_GetFileLock_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public FileLock S_UpdateFileLock(string path, long lockDuration, FileLockTriggeringAction triggeringAction)
      {
        send_S_UpdateFileLock(path, lockDuration, triggeringAction);
        return recv_S_UpdateFileLock();
      }

      public void send_S_UpdateFileLock(string path, long lockDuration, FileLockTriggeringAction triggeringAction)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UpdateFileLock", TMessageType.Call, ++seqid_));
        S_UpdateFileLock_args __args = new S_UpdateFileLock_args();
        __args.Path = path;
        __args.LockDuration = lockDuration;
        __args.TriggeringAction = triggeringAction;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileLock recv_S_UpdateFileLock()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UpdateFileLock_result __result = new S_UpdateFileLock_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_UnlockFile(string path, FileLockTriggeringAction triggeringAction)
      {
        send_S_UnlockFile(path, triggeringAction);
        recv_S_UnlockFile();
      }

      public void send_S_UnlockFile(string path, FileLockTriggeringAction triggeringAction)
      {
        oprot_.WriteMessageBegin(new TMessage("S_UnlockFile", TMessageType.Call, ++seqid_));
        S_UnlockFile_args __args = new S_UnlockFile_args();
        __args.Path = path;
        __args.TriggeringAction = triggeringAction;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_UnlockFile()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_UnlockFile_result __result = new S_UnlockFile_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public TryGetFileLockResult S_TryGetCachedFileLock(string path)
      {
        send_S_TryGetCachedFileLock(path);
        return recv_S_TryGetCachedFileLock();
      }

      public void send_S_TryGetCachedFileLock(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_TryGetCachedFileLock", TMessageType.Call, ++seqid_));
        S_TryGetCachedFileLock_args __args = new S_TryGetCachedFileLock_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public TryGetFileLockResult recv_S_TryGetCachedFileLock()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_TryGetCachedFileLock_result __result = new S_TryGetCachedFileLock_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public FileLockOrigin S_GetFileLockOrigin(FileLock fileLock)
      {
        send_S_GetFileLockOrigin(fileLock);
        return recv_S_GetFileLockOrigin();
      }

      public void send_S_GetFileLockOrigin(FileLock fileLock)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetFileLockOrigin", TMessageType.Call, ++seqid_));
        S_GetFileLockOrigin_args __args = new S_GetFileLockOrigin_args();
        __args.FileLock = fileLock;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileLockOrigin recv_S_GetFileLockOrigin()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetFileLockOrigin_result __result = new S_GetFileLockOrigin_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_GetFileLockOrigin failed: unknown result");
      }

      public void S_SetShowLinksToSubFolderSharesInDriveSetting(bool setShowLinksToSubFolderSharesInDrive)
      {
        send_S_SetShowLinksToSubFolderSharesInDriveSetting(setShowLinksToSubFolderSharesInDrive);
        recv_S_SetShowLinksToSubFolderSharesInDriveSetting();
      }

      public void send_S_SetShowLinksToSubFolderSharesInDriveSetting(bool setShowLinksToSubFolderSharesInDrive)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SetShowLinksToSubFolderSharesInDriveSetting", TMessageType.Call, ++seqid_));
        S_SetShowLinksToSubFolderSharesInDriveSetting_args __args = new S_SetShowLinksToSubFolderSharesInDriveSetting_args();
        __args.SetShowLinksToSubFolderSharesInDrive = setShowLinksToSubFolderSharesInDrive;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SetShowLinksToSubFolderSharesInDriveSetting()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SetShowLinksToSubFolderSharesInDriveSetting_result __result = new S_SetShowLinksToSubFolderSharesInDriveSetting_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public void S_SwitchToLatestVersion(string path, bool shouldSaveLocalChanges)
      {
        send_S_SwitchToLatestVersion(path, shouldSaveLocalChanges);
        recv_S_SwitchToLatestVersion();
      }

      public void send_S_SwitchToLatestVersion(string path, bool shouldSaveLocalChanges)
      {
        oprot_.WriteMessageBegin(new TMessage("S_SwitchToLatestVersion", TMessageType.Call, ++seqid_));
        S_SwitchToLatestVersion_args __args = new S_SwitchToLatestVersion_args();
        __args.Path = path;
        __args.ShouldSaveLocalChanges = shouldSaveLocalChanges;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_SwitchToLatestVersion()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_SwitchToLatestVersion_result __result = new S_SwitchToLatestVersion_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public FileInUse S_FindLocalFileInUse(string path)
      {
        send_S_FindLocalFileInUse(path);
        return recv_S_FindLocalFileInUse();
      }

      public void send_S_FindLocalFileInUse(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_FindLocalFileInUse", TMessageType.Call, ++seqid_));
        S_FindLocalFileInUse_args __args = new S_FindLocalFileInUse_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileInUse recv_S_FindLocalFileInUse()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_FindLocalFileInUse_result __result = new S_FindLocalFileInUse_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<FileInUse> S_GetFileInUseInformation(string path)
      {
        send_S_GetFileInUseInformation(path);
        return recv_S_GetFileInUseInformation();
      }

      public void send_S_GetFileInUseInformation(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetFileInUseInformation", TMessageType.Call, ++seqid_));
        S_GetFileInUseInformation_args __args = new S_GetFileInUseInformation_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<FileInUse> recv_S_GetFileInUseInformation()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetFileInUseInformation_result __result = new S_GetFileInUseInformation_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public TryGetUserResult S_TryGetUserById(int regionalOrchestrationLayerId, byte[] userId)
      {
        send_S_TryGetUserById(regionalOrchestrationLayerId, userId);
        return recv_S_TryGetUserById();
      }

      public void send_S_TryGetUserById(int regionalOrchestrationLayerId, byte[] userId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_TryGetUserById", TMessageType.Call, ++seqid_));
        S_TryGetUserById_args __args = new S_TryGetUserById_args();
        __args.RegionalOrchestrationLayerId = regionalOrchestrationLayerId;
        __args.UserId = userId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public TryGetUserResult recv_S_TryGetUserById()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_TryGetUserById_result __result = new S_TryGetUserById_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<User> S_GetUsersById(List<byte[]> userIds, string path)
      {
        send_S_GetUsersById(userIds, path);
        return recv_S_GetUsersById();
      }

      public void send_S_GetUsersById(List<byte[]> userIds, string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetUsersById", TMessageType.Call, ++seqid_));
        S_GetUsersById_args __args = new S_GetUsersById_args();
        __args.UserIds = userIds;
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<User> recv_S_GetUsersById()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetUsersById_result __result = new S_GetUsersById_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public List<AvatarResult> S_GetAvatars(List<string> emails, int size)
      {
        send_S_GetAvatars(emails, size);
        return recv_S_GetAvatars();
      }

      public void send_S_GetAvatars(List<string> emails, int size)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetAvatars", TMessageType.Call, ++seqid_));
        S_GetAvatars_args __args = new S_GetAvatars_args();
        __args.Emails = emails;
        __args.Size = size;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<AvatarResult> recv_S_GetAvatars()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetAvatars_result __result = new S_GetAvatars_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public bool S_IsFileInCache(string path)
      {
        send_S_IsFileInCache(path);
        return recv_S_IsFileInCache();
      }

      public void send_S_IsFileInCache(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_IsFileInCache", TMessageType.Call, ++seqid_));
        S_IsFileInCache_args __args = new S_IsFileInCache_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_IsFileInCache()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_IsFileInCache_result __result = new S_IsFileInCache_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_IsFileInCache failed: unknown result");
      }

      public FileInUse S_GetFileInUseToSwitchVersion(string path)
      {
        send_S_GetFileInUseToSwitchVersion(path);
        return recv_S_GetFileInUseToSwitchVersion();
      }

      public void send_S_GetFileInUseToSwitchVersion(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetFileInUseToSwitchVersion", TMessageType.Call, ++seqid_));
        S_GetFileInUseToSwitchVersion_args __args = new S_GetFileInUseToSwitchVersion_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FileInUse recv_S_GetFileInUseToSwitchVersion()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetFileInUseToSwitchVersion_result __result = new S_GetFileInUseToSwitchVersion_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public bool S_FileHasRemoteEdits(string path, NullableI64 fileinUseVersionId)
      {
        send_S_FileHasRemoteEdits(path, fileinUseVersionId);
        return recv_S_FileHasRemoteEdits();
      }

      public void send_S_FileHasRemoteEdits(string path, NullableI64 fileinUseVersionId)
      {
        oprot_.WriteMessageBegin(new TMessage("S_FileHasRemoteEdits", TMessageType.Call, ++seqid_));
        S_FileHasRemoteEdits_args __args = new S_FileHasRemoteEdits_args();
        __args.Path = path;
        __args.FileinUseVersionId = fileinUseVersionId;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_FileHasRemoteEdits()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_FileHasRemoteEdits_result __result = new S_FileHasRemoteEdits_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_FileHasRemoteEdits failed: unknown result");
      }

      public void S_DisplayMigrateLocalFolderToSyncDriveDialog(string path)
      {
        send_S_DisplayMigrateLocalFolderToSyncDriveDialog(path);
        recv_S_DisplayMigrateLocalFolderToSyncDriveDialog();
      }

      public void send_S_DisplayMigrateLocalFolderToSyncDriveDialog(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_DisplayMigrateLocalFolderToSyncDriveDialog", TMessageType.Call, ++seqid_));
        S_DisplayMigrateLocalFolderToSyncDriveDialog_args __args = new S_DisplayMigrateLocalFolderToSyncDriveDialog_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_DisplayMigrateLocalFolderToSyncDriveDialog()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_DisplayMigrateLocalFolderToSyncDriveDialog_result __result = new S_DisplayMigrateLocalFolderToSyncDriveDialog_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public TryGetSyncPointByShortcutOrFolderPathResult S_TryGetSyncPointByShortcutOrFolderPath(string path)
      {
        send_S_TryGetSyncPointByShortcutOrFolderPath(path);
        return recv_S_TryGetSyncPointByShortcutOrFolderPath();
      }

      public void send_S_TryGetSyncPointByShortcutOrFolderPath(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_TryGetSyncPointByShortcutOrFolderPath", TMessageType.Call, ++seqid_));
        S_TryGetSyncPointByShortcutOrFolderPath_args __args = new S_TryGetSyncPointByShortcutOrFolderPath_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public TryGetSyncPointByShortcutOrFolderPathResult recv_S_TryGetSyncPointByShortcutOrFolderPath()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_TryGetSyncPointByShortcutOrFolderPath_result __result = new S_TryGetSyncPointByShortcutOrFolderPath_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public void S_MigrateFolderToSyncDrive(string path)
      {
        send_S_MigrateFolderToSyncDrive(path);
        recv_S_MigrateFolderToSyncDrive();
      }

      public void send_S_MigrateFolderToSyncDrive(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_MigrateFolderToSyncDrive", TMessageType.Call, ++seqid_));
        S_MigrateFolderToSyncDrive_args __args = new S_MigrateFolderToSyncDrive_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_S_MigrateFolderToSyncDrive()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_MigrateFolderToSyncDrive_result __result = new S_MigrateFolderToSyncDrive_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.Exception != null) {
          throw __result.Exception;
        }
      }

      public List<SyncPoint> S_GetSyncPointsWithOpenedFiles(List<SyncPoint> syncPoints)
      {
        send_S_GetSyncPointsWithOpenedFiles(syncPoints);
        return recv_S_GetSyncPointsWithOpenedFiles();
      }

      public void send_S_GetSyncPointsWithOpenedFiles(List<SyncPoint> syncPoints)
      {
        oprot_.WriteMessageBegin(new TMessage("S_GetSyncPointsWithOpenedFiles", TMessageType.Call, ++seqid_));
        S_GetSyncPointsWithOpenedFiles_args __args = new S_GetSyncPointsWithOpenedFiles_args();
        __args.SyncPoints = syncPoints;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<SyncPoint> recv_S_GetSyncPointsWithOpenedFiles()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_GetSyncPointsWithOpenedFiles_result __result = new S_GetSyncPointsWithOpenedFiles_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        return null;
      }

      public bool S_HasDirectoryExcludedFiles(string path)
      {
        send_S_HasDirectoryExcludedFiles(path);
        return recv_S_HasDirectoryExcludedFiles();
      }

      public void send_S_HasDirectoryExcludedFiles(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_HasDirectoryExcludedFiles", TMessageType.Call, ++seqid_));
        S_HasDirectoryExcludedFiles_args __args = new S_HasDirectoryExcludedFiles_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_HasDirectoryExcludedFiles()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_HasDirectoryExcludedFiles_result __result = new S_HasDirectoryExcludedFiles_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_HasDirectoryExcludedFiles failed: unknown result");
      }

      public bool S_HasDirectoryOpenFiles(string path)
      {
        send_S_HasDirectoryOpenFiles(path);
        return recv_S_HasDirectoryOpenFiles();
      }

      public void send_S_HasDirectoryOpenFiles(string path)
      {
        oprot_.WriteMessageBegin(new TMessage("S_HasDirectoryOpenFiles", TMessageType.Call, ++seqid_));
        S_HasDirectoryOpenFiles_args __args = new S_HasDirectoryOpenFiles_args();
        __args.Path = path;
        __args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_S_HasDirectoryOpenFiles()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        S_HasDirectoryOpenFiles_result __result = new S_HasDirectoryOpenFiles_result();
        __result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (__result.HasSuccess) {
          return __result.Success;
        }
        if (__result.Exception != null) {
          throw __result.Exception;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "S_HasDirectoryOpenFiles failed: unknown result");
      }
    }

    public class Processor : global::Thrift.TProcessor
    {
      public Processor(ISync iface)
      {
        iface_ = iface;
        processMap_["S_Dispose"] = S_Dispose_Process;
        processMap_["S_UpdateCredentials"] = S_UpdateCredentials_Process;
        processMap_["S_Quit"] = S_Quit_Process;
        processMap_["S_Pause"] = S_Pause_Process;
        processMap_["S_Resume"] = S_Resume_Process;
        processMap_["S_GetSyncPoint"] = S_GetSyncPoint_Process;
        processMap_["S_Map"] = S_Map_Process;
        processMap_["S_UnMap"] = S_UnMap_Process;
        processMap_["S_Delete"] = S_Delete_Process;
        processMap_["S_Rename"] = S_Rename_Process;
        processMap_["S_Add"] = S_Add_Process;
        processMap_["S_DisplayAdd"] = S_DisplayAdd_Process;
        processMap_["S_GetSyncPoints"] = S_GetSyncPoints_Process;
        processMap_["S_RefreshSyncPoints"] = S_RefreshSyncPoints_Process;
        processMap_["S_ScheduleRefreshSyncPoints"] = S_ScheduleRefreshSyncPoints_Process;
        processMap_["S_GetStorageEndpoints"] = S_GetStorageEndpoints_Process;
        processMap_["S_GetRegionalOrchestrationLayers"] = S_GetRegionalOrchestrationLayers_Process;
        processMap_["S_GetHomeRegionalOrchestrationLayer"] = S_GetHomeRegionalOrchestrationLayer_Process;
        processMap_["S_GetMyDordalorUrl"] = S_GetMyDordalorUrl_Process;
        processMap_["S_GetOnlineFileBrowserUrl"] = S_GetOnlineFileBrowserUrl_Process;
        processMap_["S_GetHelpUrl"] = S_GetHelpUrl_Process;
        processMap_["S_GetFeedbackUrl"] = S_GetFeedbackUrl_Process;
        processMap_["S_DisplayShareFolder"] = S_DisplayShareFolder_Process;
        processMap_["S_GetFolderProtectionStatusForSharing"] = S_GetFolderProtectionStatusForSharing_Process;
        processMap_["S_GetSyncPointProtectionStatusForSharing"] = S_GetSyncPointProtectionStatusForSharing_Process;
        processMap_["S_DisplayShareFileUrl"] = S_DisplayShareFileUrl_Process;
        processMap_["S_CanExclude"] = S_CanExclude_Process;
        processMap_["S_Exclude"] = S_Exclude_Process;
        processMap_["S_ExcludeWithErrorNotification"] = S_ExcludeWithErrorNotification_Process;
        processMap_["S_DisplayExcludeFile"] = S_DisplayExcludeFile_Process;
        processMap_["S_DisplayCanNotExcludeDefaultSyncpointLocation"] = S_DisplayCanNotExcludeDefaultSyncpointLocation_Process;
        processMap_["S_DisplayCanNotExcludeInFoldersToMapLocation"] = S_DisplayCanNotExcludeInFoldersToMapLocation_Process;
        processMap_["S_DisplayCanNotIncludeInsideExcludedFolder"] = S_DisplayCanNotIncludeInsideExcludedFolder_Process;
        processMap_["S_RemoveExclusions"] = S_RemoveExclusions_Process;
        processMap_["S_GetExclusions"] = S_GetExclusions_Process;
        processMap_["S_IsExcluded"] = S_IsExcluded_Process;
        processMap_["S_GetStatus"] = S_GetStatus_Process;
        processMap_["S_GetTransferInformation"] = S_GetTransferInformation_Process;
        processMap_["S_GetUploadQueue"] = S_GetUploadQueue_Process;
        processMap_["S_GetDownloadQueue"] = S_GetDownloadQueue_Process;
        processMap_["S_GetQuota"] = S_GetQuota_Process;
        processMap_["S_UnlinkAccount"] = S_UnlinkAccount_Process;
        processMap_["S_ResetDataStore"] = S_ResetDataStore_Process;
        processMap_["S_GetCompanyPolicy"] = S_GetCompanyPolicy_Process;
        processMap_["S_GetBrowseSyncPointUrl"] = S_GetBrowseSyncPointUrl_Process;
        processMap_["S_GetSelectInOnlineBrowserUrl"] = S_GetSelectInOnlineBrowserUrl_Process;
        processMap_["S_SetStorageEndpointToken"] = S_SetStorageEndpointToken_Process;
        processMap_["S_GetStorageEndpointToken"] = S_GetStorageEndpointToken_Process;
        processMap_["S_SendExternalUserConfirmationCodeEmail"] = S_SendExternalUserConfirmationCodeEmail_Process;
        processMap_["S_ObtainAndSetStorageEndpointTokenViaConfirmationCode"] = S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_Process;
        processMap_["S_ObtainStorageEndpointCookie"] = S_ObtainStorageEndpointCookie_Process;
        processMap_["S_ValidateConfirmationCode"] = S_ValidateConfirmationCode_Process;
        processMap_["S_ObtainAndSetStorageEndpointTokenViaPassword"] = S_ObtainAndSetStorageEndpointTokenViaPassword_Process;
        processMap_["S_GetCompanyUsersEmail"] = S_GetCompanyUsersEmail_Process;
        processMap_["S_GetCompanyGroups"] = S_GetCompanyGroups_Process;
        processMap_["S_GetCompanyGroupSuggestions"] = S_GetCompanyGroupSuggestions_Process;
        processMap_["S_CanMap"] = S_CanMap_Process;
        processMap_["S_CanAdd"] = S_CanAdd_Process;
        processMap_["S_CanShare"] = S_CanShare_Process;
        processMap_["S_CanShareById"] = S_CanShareById_Process;
        processMap_["S_GetDefaultStorageEndpointQuota"] = S_GetDefaultStorageEndpointQuota_Process;
        processMap_["S_GetOwnedStorageEndpointsQuota"] = S_GetOwnedStorageEndpointsQuota_Process;
        processMap_["S_GetSharedStorageEndpointsQuota"] = S_GetSharedStorageEndpointsQuota_Process;
        processMap_["S_DisplayExcludedByAdminPolicy"] = S_DisplayExcludedByAdminPolicy_Process;
        processMap_["S_DisplayManage"] = S_DisplayManage_Process;
        processMap_["S_DisplayIncludeFile"] = S_DisplayIncludeFile_Process;
        processMap_["S_DisplayExcludeFolder"] = S_DisplayExcludeFolder_Process;
        processMap_["S_DisplayIncludeFolder"] = S_DisplayIncludeFolder_Process;
        processMap_["S_GetSyncPointFromMappedPath"] = S_GetSyncPointFromMappedPath_Process;
        processMap_["S_DisplayHelpUrl"] = S_DisplayHelpUrl_Process;
        processMap_["S_HasWritePermissionAtPath"] = S_HasWritePermissionAtPath_Process;
        processMap_["S_GetCompanyUsers"] = S_GetCompanyUsers_Process;
        processMap_["S_GetCompanyUserSuggestions"] = S_GetCompanyUserSuggestions_Process;
        processMap_["S_GetSyncPointForPath"] = S_GetSyncPointForPath_Process;
        processMap_["S_GetSyncPointByShortcutPath"] = S_GetSyncPointByShortcutPath_Process;
        processMap_["S_CanUnmapSyncPoint"] = S_CanUnmapSyncPoint_Process;
        processMap_["S_DisplayStartupUI"] = S_DisplayStartupUI_Process;
        processMap_["S_GetDescendentsForSyncPoint"] = S_GetDescendentsForSyncPoint_Process;
        processMap_["S_GetExplicitlyMappedDescendentsForSyncPoint"] = S_GetExplicitlyMappedDescendentsForSyncPoint_Process;
        processMap_["S_GetInUseState"] = S_GetInUseState_Process;
        processMap_["S_GetDordalorDrivePath"] = S_GetDordalorDrivePath_Process;
        processMap_["S_GetDordalorDriveState"] = S_GetDordalorDriveState_Process;
        processMap_["S_GetDordalorEntryFolderPath"] = S_GetDordalorEntryFolderPath_Process;
        processMap_["S_SetDriveCacheSize"] = S_SetDriveCacheSize_Process;
        processMap_["S_GetSyncPointPath"] = S_GetSyncPointPath_Process;
        processMap_["S_SetFavorite"] = S_SetFavorite_Process;
        processMap_["S_SetAvailableOfflineWithConfirmation"] = S_SetAvailableOfflineWithConfirmation_Process;
        processMap_["S_DisplayCanNotFavorite"] = S_DisplayCanNotFavorite_Process;
        processMap_["S_DisplayFavoriteLowFreeSpace"] = S_DisplayFavoriteLowFreeSpace_Process;
        processMap_["S_DisplayNotPartOfASyncPoint"] = S_DisplayNotPartOfASyncPoint_Process;
        processMap_["S_LoadRegionalOrchestrationLayersDuringInstallation"] = S_LoadRegionalOrchestrationLayersDuringInstallation_Process;
        processMap_["S_GetSyncPointsInitializedStatus"] = S_GetSyncPointsInitializedStatus_Process;
        processMap_["S_GetLocalStorageSpaceInfo"] = S_GetLocalStorageSpaceInfo_Process;
        processMap_["S_ClearFavorites"] = S_ClearFavorites_Process;
        processMap_["S_ClearDriveCache"] = S_ClearDriveCache_Process;
        processMap_["S_GetTrackedItemSize"] = S_GetTrackedItemSize_Process;
        processMap_["S_RetryConnecting"] = S_RetryConnecting_Process;
        processMap_["S_GetProtectionStatus"] = S_GetProtectionStatus_Process;
        processMap_["S_CanAcceptFolderShare"] = S_CanAcceptFolderShare_Process;
        processMap_["S_CanAcceptSyncPointShare"] = S_CanAcceptSyncPointShare_Process;
        processMap_["S_CanAcceptLinkShare"] = S_CanAcceptLinkShare_Process;
        processMap_["S_RefreshStorageEndpointSet"] = S_RefreshStorageEndpointSet_Process;
        processMap_["S_SetStorageEndpointCertificate"] = S_SetStorageEndpointCertificate_Process;
        processMap_["S_IsSyncPointUploading"] = S_IsSyncPointUploading_Process;
        processMap_["S_UnMapSyncPointWithConfirmation"] = S_UnMapSyncPointWithConfirmation_Process;
        processMap_["S_BrowseSyncPointOnlineById"] = S_BrowseSyncPointOnlineById_Process;
        processMap_["S_BrowseSyncPointOnlineByPath"] = S_BrowseSyncPointOnlineByPath_Process;
        processMap_["S_DisplayMapSyncPointUI"] = S_DisplayMapSyncPointUI_Process;
        processMap_["S_DisplayDeleteSyncPointUI"] = S_DisplayDeleteSyncPointUI_Process;
        processMap_["S_CanDeleteSyncPoint"] = S_CanDeleteSyncPoint_Process;
        processMap_["S_CanDeleteSyncPointByPath"] = S_CanDeleteSyncPointByPath_Process;
        processMap_["S_CanDeleteLocalFolder"] = S_CanDeleteLocalFolder_Process;
        processMap_["S_ShouldShowDataLossNotification"] = S_ShouldShowDataLossNotification_Process;
        processMap_["S_IsSyncPointMappingAllowed"] = S_IsSyncPointMappingAllowed_Process;
        processMap_["S_EndObservingFolderInShell"] = S_EndObservingFolderInShell_Process;
        processMap_["S_TryGetSyncPointParticipants"] = S_TryGetSyncPointParticipants_Process;
        processMap_["S_GetBandwidthProfile"] = S_GetBandwidthProfile_Process;
        processMap_["S_UpdateSyncPointResharingSettings"] = S_UpdateSyncPointResharingSettings_Process;
        processMap_["S_GetOpenFileInOfficeOnlineUrl"] = S_GetOpenFileInOfficeOnlineUrl_Process;
        processMap_["S_CanOpenFileInOfficeOnline"] = S_CanOpenFileInOfficeOnline_Process;
        processMap_["S_OpenFileInOfficeOnline"] = S_OpenFileInOfficeOnline_Process;
        processMap_["S_RequestOpenFileInOfficeOnline"] = S_RequestOpenFileInOfficeOnline_Process;
        processMap_["S_DisplayManageParticipants"] = S_DisplayManageParticipants_Process;
        processMap_["S_CheckCanManageParticipants"] = S_CheckCanManageParticipants_Process;
        processMap_["S_CheckCanManageSyncPointParticipants"] = S_CheckCanManageSyncPointParticipants_Process;
        processMap_["S_CloseFileInOffice"] = S_CloseFileInOffice_Process;
        processMap_["S_ShareFolder"] = S_ShareFolder_Process;
        processMap_["S_ShareSyncPoint"] = S_ShareSyncPoint_Process;
        processMap_["S_GetImmediateSyncPointForPath"] = S_GetImmediateSyncPointForPath_Process;
        processMap_["S_CanLockFile"] = S_CanLockFile_Process;
        processMap_["S_CanUnlockFile"] = S_CanUnlockFile_Process;
        processMap_["S_CanUpdateFileLock"] = S_CanUpdateFileLock_Process;
        processMap_["S_DisplayLockFileDialog"] = S_DisplayLockFileDialog_Process;
        processMap_["S_RequestUnlockFile"] = S_RequestUnlockFile_Process;
        processMap_["S_DisplayLockSettingsDialog"] = S_DisplayLockSettingsDialog_Process;
        processMap_["S_LockFile"] = S_LockFile_Process;
        processMap_["S_GetFileLock"] = S_GetFileLock_Process;
        processMap_["S_UpdateFileLock"] = S_UpdateFileLock_Process;
        processMap_["S_UnlockFile"] = S_UnlockFile_Process;
        processMap_["S_TryGetCachedFileLock"] = S_TryGetCachedFileLock_Process;
        processMap_["S_GetFileLockOrigin"] = S_GetFileLockOrigin_Process;
        processMap_["S_SetShowLinksToSubFolderSharesInDriveSetting"] = S_SetShowLinksToSubFolderSharesInDriveSetting_Process;
        processMap_["S_SwitchToLatestVersion"] = S_SwitchToLatestVersion_Process;
        processMap_["S_FindLocalFileInUse"] = S_FindLocalFileInUse_Process;
        processMap_["S_GetFileInUseInformation"] = S_GetFileInUseInformation_Process;
        processMap_["S_TryGetUserById"] = S_TryGetUserById_Process;
        processMap_["S_GetUsersById"] = S_GetUsersById_Process;
        processMap_["S_GetAvatars"] = S_GetAvatars_Process;
        processMap_["S_IsFileInCache"] = S_IsFileInCache_Process;
        processMap_["S_GetFileInUseToSwitchVersion"] = S_GetFileInUseToSwitchVersion_Process;
        processMap_["S_FileHasRemoteEdits"] = S_FileHasRemoteEdits_Process;
        processMap_["S_DisplayMigrateLocalFolderToSyncDriveDialog"] = S_DisplayMigrateLocalFolderToSyncDriveDialog_Process;
        processMap_["S_TryGetSyncPointByShortcutOrFolderPath"] = S_TryGetSyncPointByShortcutOrFolderPath_Process;
        processMap_["S_MigrateFolderToSyncDrive"] = S_MigrateFolderToSyncDrive_Process;
        processMap_["S_GetSyncPointsWithOpenedFiles"] = S_GetSyncPointsWithOpenedFiles_Process;
        processMap_["S_HasDirectoryExcludedFiles"] = S_HasDirectoryExcludedFiles_Process;
        processMap_["S_HasDirectoryOpenFiles"] = S_HasDirectoryOpenFiles_Process;
      }

      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private ISync iface_;
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>Handles one call; false when the connection has ended.</summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null)
          {
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            global::Thrift.TApplicationException x = new global::Thrift.TApplicationException (global::Thrift.TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            return true;
          }
          fn(msg.SeqID, iprot, oprot);
        }
        catch (IOException)
        {
          return false;
        }
        catch (global::Thrift.Transport.TTransportException)
        {
          return false;
        }
        return true;
      }

      public void S_Dispose_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Dispose_args __args = new S_Dispose_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Dispose_result __result = new S_Dispose_result();
        try
        {
          iface_.S_Dispose();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Dispose", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Dispose", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UpdateCredentials_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UpdateCredentials_args __args = new S_UpdateCredentials_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UpdateCredentials_result __result = new S_UpdateCredentials_result();
        try
        {
          iface_.S_UpdateCredentials(__args.MachineIdBytes, __args.MachineToken, __args.MachineTokenValidUntilUtcString);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UpdateCredentials", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UpdateCredentials", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Quit_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Quit_args __args = new S_Quit_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Quit_result __result = new S_Quit_result();
        try
        {
          __result.Success = iface_.S_Quit(__args.ForceQuit);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Quit", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Quit", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Pause_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Pause_args __args = new S_Pause_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Pause_result __result = new S_Pause_result();
        try
        {
          iface_.S_Pause(__args.Reason);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Pause", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Pause", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Resume_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Resume_args __args = new S_Resume_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Resume_result __result = new S_Resume_result();
        try
        {
          iface_.S_Resume(__args.Reason);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Resume", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Resume", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPoint_args __args = new S_GetSyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPoint_result __result = new S_GetSyncPoint_result();
        try
        {
          __result.Success = iface_.S_GetSyncPoint(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Map_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Map_args __args = new S_Map_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Map_result __result = new S_Map_result();
        try
        {
          __result.Success = iface_.S_Map(__args.SyncPointId, __args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Map", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Map", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UnMap_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UnMap_args __args = new S_UnMap_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UnMap_result __result = new S_UnMap_result();
        try
        {
          __result.Success = iface_.S_UnMap(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UnMap", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UnMap", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Delete_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Delete_args __args = new S_Delete_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Delete_result __result = new S_Delete_result();
        try
        {
          iface_.S_Delete(__args.SyncPointId, __args.AlsoDeleteLocalFolder);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Delete", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Delete", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Rename_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Rename_args __args = new S_Rename_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Rename_result __result = new S_Rename_result();
        try
        {
          __result.Success = iface_.S_Rename(__args.SyncPointId, __args.NewName);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Rename", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Rename", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Add_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Add_args __args = new S_Add_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Add_result __result = new S_Add_result();
        try
        {
          __result.Success = iface_.S_Add(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Add", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Add", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayAdd_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayAdd_args __args = new S_DisplayAdd_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayAdd_result __result = new S_DisplayAdd_result();
        try
        {
          iface_.S_DisplayAdd(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayAdd", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayAdd", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPoints_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPoints_args __args = new S_GetSyncPoints_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPoints_result __result = new S_GetSyncPoints_result();
        try
        {
          __result.Success = iface_.S_GetSyncPoints();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPoints", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPoints", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_RefreshSyncPoints_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_RefreshSyncPoints_args __args = new S_RefreshSyncPoints_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_RefreshSyncPoints_result __result = new S_RefreshSyncPoints_result();
        try
        {
          iface_.S_RefreshSyncPoints();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_RefreshSyncPoints", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_RefreshSyncPoints", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ScheduleRefreshSyncPoints_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ScheduleRefreshSyncPoints_args __args = new S_ScheduleRefreshSyncPoints_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ScheduleRefreshSyncPoints_result __result = new S_ScheduleRefreshSyncPoints_result();
        try
        {
          iface_.S_ScheduleRefreshSyncPoints(__args.RegionalOrchestrationLayerId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ScheduleRefreshSyncPoints", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ScheduleRefreshSyncPoints", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetStorageEndpoints_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetStorageEndpoints_args __args = new S_GetStorageEndpoints_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetStorageEndpoints_result __result = new S_GetStorageEndpoints_result();
        try
        {
          __result.Success = iface_.S_GetStorageEndpoints();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetStorageEndpoints", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetStorageEndpoints", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetRegionalOrchestrationLayers_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetRegionalOrchestrationLayers_args __args = new S_GetRegionalOrchestrationLayers_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetRegionalOrchestrationLayers_result __result = new S_GetRegionalOrchestrationLayers_result();
        try
        {
          __result.Success = iface_.S_GetRegionalOrchestrationLayers();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetRegionalOrchestrationLayers", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetRegionalOrchestrationLayers", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetHomeRegionalOrchestrationLayer_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetHomeRegionalOrchestrationLayer_args __args = new S_GetHomeRegionalOrchestrationLayer_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetHomeRegionalOrchestrationLayer_result __result = new S_GetHomeRegionalOrchestrationLayer_result();
        try
        {
          __result.Success = iface_.S_GetHomeRegionalOrchestrationLayer();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetHomeRegionalOrchestrationLayer", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetHomeRegionalOrchestrationLayer", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetMyDordalorUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetMyDordalorUrl_args __args = new S_GetMyDordalorUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetMyDordalorUrl_result __result = new S_GetMyDordalorUrl_result();
        try
        {
          __result.Success = iface_.S_GetMyDordalorUrl();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetMyDordalorUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetMyDordalorUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetOnlineFileBrowserUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetOnlineFileBrowserUrl_args __args = new S_GetOnlineFileBrowserUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetOnlineFileBrowserUrl_result __result = new S_GetOnlineFileBrowserUrl_result();
        try
        {
          __result.Success = iface_.S_GetOnlineFileBrowserUrl();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetOnlineFileBrowserUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetOnlineFileBrowserUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetHelpUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetHelpUrl_args __args = new S_GetHelpUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetHelpUrl_result __result = new S_GetHelpUrl_result();
        try
        {
          __result.Success = iface_.S_GetHelpUrl();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetHelpUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetHelpUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetFeedbackUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetFeedbackUrl_args __args = new S_GetFeedbackUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetFeedbackUrl_result __result = new S_GetFeedbackUrl_result();
        try
        {
          __result.Success = iface_.S_GetFeedbackUrl();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetFeedbackUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetFeedbackUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayShareFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayShareFolder_args __args = new S_DisplayShareFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayShareFolder_result __result = new S_DisplayShareFolder_result();
        try
        {
          iface_.S_DisplayShareFolder(__args.ShareFolder);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayShareFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayShareFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetFolderProtectionStatusForSharing_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetFolderProtectionStatusForSharing_args __args = new S_GetFolderProtectionStatusForSharing_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetFolderProtectionStatusForSharing_result __result = new S_GetFolderProtectionStatusForSharing_result();
        try
        {
          __result.Success = iface_.S_GetFolderProtectionStatusForSharing(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetFolderProtectionStatusForSharing", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetFolderProtectionStatusForSharing", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointProtectionStatusForSharing_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointProtectionStatusForSharing_args __args = new S_GetSyncPointProtectionStatusForSharing_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointProtectionStatusForSharing_result __result = new S_GetSyncPointProtectionStatusForSharing_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointProtectionStatusForSharing(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointProtectionStatusForSharing", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointProtectionStatusForSharing", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayShareFileUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayShareFileUrl_args __args = new S_DisplayShareFileUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayShareFileUrl_result __result = new S_DisplayShareFileUrl_result();
        try
        {
          iface_.S_DisplayShareFileUrl(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayShareFileUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayShareFileUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanExclude_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanExclude_args __args = new S_CanExclude_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanExclude_result __result = new S_CanExclude_result();
        try
        {
          __result.Success = iface_.S_CanExclude(__args.Path, __args.ExclusionType);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanExclude", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanExclude", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_Exclude_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_Exclude_args __args = new S_Exclude_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_Exclude_result __result = new S_Exclude_result();
        try
        {
          iface_.S_Exclude(__args.ExclusionType, __args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_Exclude", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_Exclude", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ExcludeWithErrorNotification_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ExcludeWithErrorNotification_args __args = new S_ExcludeWithErrorNotification_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ExcludeWithErrorNotification_result __result = new S_ExcludeWithErrorNotification_result();
        try
        {
          iface_.S_ExcludeWithErrorNotification(__args.ExclusionType, __args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ExcludeWithErrorNotification", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ExcludeWithErrorNotification", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayExcludeFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayExcludeFile_args __args = new S_DisplayExcludeFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayExcludeFile_result __result = new S_DisplayExcludeFile_result();
        try
        {
          iface_.S_DisplayExcludeFile(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayExcludeFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayExcludeFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayCanNotExcludeDefaultSyncpointLocation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayCanNotExcludeDefaultSyncpointLocation_args __args = new S_DisplayCanNotExcludeDefaultSyncpointLocation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayCanNotExcludeDefaultSyncpointLocation_result __result = new S_DisplayCanNotExcludeDefaultSyncpointLocation_result();
        try
        {
          iface_.S_DisplayCanNotExcludeDefaultSyncpointLocation();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotExcludeDefaultSyncpointLocation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotExcludeDefaultSyncpointLocation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayCanNotExcludeInFoldersToMapLocation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayCanNotExcludeInFoldersToMapLocation_args __args = new S_DisplayCanNotExcludeInFoldersToMapLocation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayCanNotExcludeInFoldersToMapLocation_result __result = new S_DisplayCanNotExcludeInFoldersToMapLocation_result();
        try
        {
          iface_.S_DisplayCanNotExcludeInFoldersToMapLocation(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotExcludeInFoldersToMapLocation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotExcludeInFoldersToMapLocation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayCanNotIncludeInsideExcludedFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayCanNotIncludeInsideExcludedFolder_args __args = new S_DisplayCanNotIncludeInsideExcludedFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayCanNotIncludeInsideExcludedFolder_result __result = new S_DisplayCanNotIncludeInsideExcludedFolder_result();
        try
        {
          iface_.S_DisplayCanNotIncludeInsideExcludedFolder(__args.Path, __args.Mandatory);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotIncludeInsideExcludedFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotIncludeInsideExcludedFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_RemoveExclusions_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_RemoveExclusions_args __args = new S_RemoveExclusions_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_RemoveExclusions_result __result = new S_RemoveExclusions_result();
        try
        {
          iface_.S_RemoveExclusions(__args.ExclusionIdsToRemove, __args.ExpectedRemainingExclusionIds);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_RemoveExclusions", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_RemoveExclusions", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetExclusions_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetExclusions_args __args = new S_GetExclusions_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetExclusions_result __result = new S_GetExclusions_result();
        try
        {
          __result.Success = iface_.S_GetExclusions();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetExclusions", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetExclusions", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_IsExcluded_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_IsExcluded_args __args = new S_IsExcluded_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_IsExcluded_result __result = new S_IsExcluded_result();
        try
        {
          __result.Success = iface_.S_IsExcluded(__args.Path, __args.IsDirectory);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_IsExcluded", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_IsExcluded", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetStatus_args __args = new S_GetStatus_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetStatus_result __result = new S_GetStatus_result();
        try
        {
          __result.Success = iface_.S_GetStatus(__args.Path, __args.IsDirectory);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetStatus", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetStatus", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetTransferInformation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetTransferInformation_args __args = new S_GetTransferInformation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetTransferInformation_result __result = new S_GetTransferInformation_result();
        try
        {
          __result.Success = iface_.S_GetTransferInformation();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetTransferInformation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetTransferInformation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetUploadQueue_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetUploadQueue_args __args = new S_GetUploadQueue_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetUploadQueue_result __result = new S_GetUploadQueue_result();
        try
        {
          __result.Success = iface_.S_GetUploadQueue();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetUploadQueue", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetUploadQueue", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetDownloadQueue_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetDownloadQueue_args __args = new S_GetDownloadQueue_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetDownloadQueue_result __result = new S_GetDownloadQueue_result();
        try
        {
          __result.Success = iface_.S_GetDownloadQueue();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetDownloadQueue", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetDownloadQueue", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetQuota_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetQuota_args __args = new S_GetQuota_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetQuota_result __result = new S_GetQuota_result();
        try
        {
          __result.Success = iface_.S_GetQuota();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetQuota", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetQuota", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UnlinkAccount_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UnlinkAccount_args __args = new S_UnlinkAccount_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UnlinkAccount_result __result = new S_UnlinkAccount_result();
        try
        {
          iface_.S_UnlinkAccount(__args.SkipUnlinkMachineWhenNetworkOff);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UnlinkAccount", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UnlinkAccount", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ResetDataStore_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ResetDataStore_args __args = new S_ResetDataStore_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ResetDataStore_result __result = new S_ResetDataStore_result();
        try
        {
          iface_.S_ResetDataStore(__args.LogMessage);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ResetDataStore", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ResetDataStore", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetCompanyPolicy_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetCompanyPolicy_args __args = new S_GetCompanyPolicy_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetCompanyPolicy_result __result = new S_GetCompanyPolicy_result();
        try
        {
          __result.Success = iface_.S_GetCompanyPolicy();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetCompanyPolicy", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetCompanyPolicy", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetBrowseSyncPointUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetBrowseSyncPointUrl_args __args = new S_GetBrowseSyncPointUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetBrowseSyncPointUrl_result __result = new S_GetBrowseSyncPointUrl_result();
        try
        {
          __result.Success = iface_.S_GetBrowseSyncPointUrl(__args.BrowseSyncpointDetails);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetBrowseSyncPointUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetBrowseSyncPointUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSelectInOnlineBrowserUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSelectInOnlineBrowserUrl_args __args = new S_GetSelectInOnlineBrowserUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSelectInOnlineBrowserUrl_result __result = new S_GetSelectInOnlineBrowserUrl_result();
        try
        {
          __result.Success = iface_.S_GetSelectInOnlineBrowserUrl(__args.FolderPath);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSelectInOnlineBrowserUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSelectInOnlineBrowserUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SetStorageEndpointToken_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SetStorageEndpointToken_args __args = new S_SetStorageEndpointToken_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SetStorageEndpointToken_result __result = new S_SetStorageEndpointToken_result();
        try
        {
          iface_.S_SetStorageEndpointToken(__args.StorageEndpointId, __args.Token);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SetStorageEndpointToken", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SetStorageEndpointToken", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetStorageEndpointToken_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetStorageEndpointToken_args __args = new S_GetStorageEndpointToken_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetStorageEndpointToken_result __result = new S_GetStorageEndpointToken_result();
        try
        {
          __result.Success = iface_.S_GetStorageEndpointToken(__args.StorageEndpointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetStorageEndpointToken", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetStorageEndpointToken", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SendExternalUserConfirmationCodeEmail_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SendExternalUserConfirmationCodeEmail_args __args = new S_SendExternalUserConfirmationCodeEmail_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SendExternalUserConfirmationCodeEmail_result __result = new S_SendExternalUserConfirmationCodeEmail_result();
        try
        {
          iface_.S_SendExternalUserConfirmationCodeEmail(__args.StorageEndpointId, __args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SendExternalUserConfirmationCodeEmail", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SendExternalUserConfirmationCodeEmail", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_args __args = new S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_result __result = new S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_result();
        try
        {
          iface_.S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(__args.StorageEndpointId, __args.ConfirmationCode, __args.Password);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ObtainAndSetStorageEndpointTokenViaConfirmationCode", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ObtainAndSetStorageEndpointTokenViaConfirmationCode", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ObtainStorageEndpointCookie_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ObtainStorageEndpointCookie_args __args = new S_ObtainStorageEndpointCookie_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ObtainStorageEndpointCookie_result __result = new S_ObtainStorageEndpointCookie_result();
        try
        {
          __result.Success = iface_.S_ObtainStorageEndpointCookie(__args.StorageEndpointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ObtainStorageEndpointCookie", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ObtainStorageEndpointCookie", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ValidateConfirmationCode_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ValidateConfirmationCode_args __args = new S_ValidateConfirmationCode_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ValidateConfirmationCode_result __result = new S_ValidateConfirmationCode_result();
        try
        {
          __result.Success = iface_.S_ValidateConfirmationCode(__args.StorageEndpointId, __args.ConfirmationCode);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ValidateConfirmationCode", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ValidateConfirmationCode", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ObtainAndSetStorageEndpointTokenViaPassword_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ObtainAndSetStorageEndpointTokenViaPassword_args __args = new S_ObtainAndSetStorageEndpointTokenViaPassword_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ObtainAndSetStorageEndpointTokenViaPassword_result __result = new S_ObtainAndSetStorageEndpointTokenViaPassword_result();
        try
        {
          iface_.S_ObtainAndSetStorageEndpointTokenViaPassword(__args.StorageEndpointId, __args.Password);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ObtainAndSetStorageEndpointTokenViaPassword", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ObtainAndSetStorageEndpointTokenViaPassword", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetCompanyUsersEmail_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetCompanyUsersEmail_args __args = new S_GetCompanyUsersEmail_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetCompanyUsersEmail_result __result = new S_GetCompanyUsersEmail_result();
        try
        {
          __result.Success = iface_.S_GetCompanyUsersEmail();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetCompanyUsersEmail", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetCompanyUsersEmail", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetCompanyGroups_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetCompanyGroups_args __args = new S_GetCompanyGroups_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetCompanyGroups_result __result = new S_GetCompanyGroups_result();
        try
        {
          __result.Success = iface_.S_GetCompanyGroups();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetCompanyGroups", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetCompanyGroups", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetCompanyGroupSuggestions_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetCompanyGroupSuggestions_args __args = new S_GetCompanyGroupSuggestions_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetCompanyGroupSuggestions_result __result = new S_GetCompanyGroupSuggestions_result();
        try
        {
          __result.Success = iface_.S_GetCompanyGroupSuggestions(__args.Keyword, __args.Count);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetCompanyGroupSuggestions", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetCompanyGroupSuggestions", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanMap_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanMap_args __args = new S_CanMap_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanMap_result __result = new S_CanMap_result();
        try
        {
          __result.Success = iface_.S_CanMap(__args.SyncPointId, __args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanMap", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanMap", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanAdd_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanAdd_args __args = new S_CanAdd_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanAdd_result __result = new S_CanAdd_result();
        try
        {
          __result.Success = iface_.S_CanAdd(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanAdd", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanAdd", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanShare_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanShare_args __args = new S_CanShare_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanShare_result __result = new S_CanShare_result();
        try
        {
          __result.Success = iface_.S_CanShare(__args.Path, __args.IsDirectory);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanShare", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanShare", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanShareById_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanShareById_args __args = new S_CanShareById_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanShareById_result __result = new S_CanShareById_result();
        try
        {
          __result.Success = iface_.S_CanShareById(__args.Id);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanShareById", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanShareById", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetDefaultStorageEndpointQuota_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetDefaultStorageEndpointQuota_args __args = new S_GetDefaultStorageEndpointQuota_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetDefaultStorageEndpointQuota_result __result = new S_GetDefaultStorageEndpointQuota_result();
        try
        {
          __result.Success = iface_.S_GetDefaultStorageEndpointQuota();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetDefaultStorageEndpointQuota", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetDefaultStorageEndpointQuota", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetOwnedStorageEndpointsQuota_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetOwnedStorageEndpointsQuota_args __args = new S_GetOwnedStorageEndpointsQuota_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetOwnedStorageEndpointsQuota_result __result = new S_GetOwnedStorageEndpointsQuota_result();
        try
        {
          __result.Success = iface_.S_GetOwnedStorageEndpointsQuota();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetOwnedStorageEndpointsQuota", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetOwnedStorageEndpointsQuota", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSharedStorageEndpointsQuota_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSharedStorageEndpointsQuota_args __args = new S_GetSharedStorageEndpointsQuota_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSharedStorageEndpointsQuota_result __result = new S_GetSharedStorageEndpointsQuota_result();
        try
        {
          __result.Success = iface_.S_GetSharedStorageEndpointsQuota();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSharedStorageEndpointsQuota", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSharedStorageEndpointsQuota", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayExcludedByAdminPolicy_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayExcludedByAdminPolicy_args __args = new S_DisplayExcludedByAdminPolicy_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayExcludedByAdminPolicy_result __result = new S_DisplayExcludedByAdminPolicy_result();
        try
        {
          iface_.S_DisplayExcludedByAdminPolicy();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayExcludedByAdminPolicy", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayExcludedByAdminPolicy", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayManage_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayManage_args __args = new S_DisplayManage_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayManage_result __result = new S_DisplayManage_result();
        try
        {
          iface_.S_DisplayManage(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayManage", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayManage", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayIncludeFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayIncludeFile_args __args = new S_DisplayIncludeFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayIncludeFile_result __result = new S_DisplayIncludeFile_result();
        try
        {
          iface_.S_DisplayIncludeFile(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayIncludeFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayIncludeFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayExcludeFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayExcludeFolder_args __args = new S_DisplayExcludeFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayExcludeFolder_result __result = new S_DisplayExcludeFolder_result();
        try
        {
          iface_.S_DisplayExcludeFolder(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayExcludeFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayExcludeFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayIncludeFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayIncludeFolder_args __args = new S_DisplayIncludeFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayIncludeFolder_result __result = new S_DisplayIncludeFolder_result();
        try
        {
          iface_.S_DisplayIncludeFolder(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayIncludeFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayIncludeFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointFromMappedPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointFromMappedPath_args __args = new S_GetSyncPointFromMappedPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointFromMappedPath_result __result = new S_GetSyncPointFromMappedPath_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointFromMappedPath(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointFromMappedPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointFromMappedPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayHelpUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayHelpUrl_args __args = new S_DisplayHelpUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayHelpUrl_result __result = new S_DisplayHelpUrl_result();
        try
        {
          iface_.S_DisplayHelpUrl();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayHelpUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayHelpUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_HasWritePermissionAtPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_HasWritePermissionAtPath_args __args = new S_HasWritePermissionAtPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_HasWritePermissionAtPath_result __result = new S_HasWritePermissionAtPath_result();
        try
        {
          __result.Success = iface_.S_HasWritePermissionAtPath(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_HasWritePermissionAtPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_HasWritePermissionAtPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetCompanyUsers_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetCompanyUsers_args __args = new S_GetCompanyUsers_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetCompanyUsers_result __result = new S_GetCompanyUsers_result();
        try
        {
          __result.Success = iface_.S_GetCompanyUsers();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetCompanyUsers", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetCompanyUsers", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetCompanyUserSuggestions_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetCompanyUserSuggestions_args __args = new S_GetCompanyUserSuggestions_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetCompanyUserSuggestions_result __result = new S_GetCompanyUserSuggestions_result();
        try
        {
          __result.Success = iface_.S_GetCompanyUserSuggestions(__args.Keyword, __args.Count);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetCompanyUserSuggestions", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetCompanyUserSuggestions", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointForPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointForPath_args __args = new S_GetSyncPointForPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointForPath_result __result = new S_GetSyncPointForPath_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointForPath(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointForPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointForPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointByShortcutPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointByShortcutPath_args __args = new S_GetSyncPointByShortcutPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointByShortcutPath_result __result = new S_GetSyncPointByShortcutPath_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointByShortcutPath(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointByShortcutPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointByShortcutPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanUnmapSyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanUnmapSyncPoint_args __args = new S_CanUnmapSyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanUnmapSyncPoint_result __result = new S_CanUnmapSyncPoint_result();
        try
        {
          __result.Success = iface_.S_CanUnmapSyncPoint(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanUnmapSyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanUnmapSyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayStartupUI_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayStartupUI_args __args = new S_DisplayStartupUI_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayStartupUI_result __result = new S_DisplayStartupUI_result();
        try
        {
          iface_.S_DisplayStartupUI();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayStartupUI", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayStartupUI", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetDescendentsForSyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetDescendentsForSyncPoint_args __args = new S_GetDescendentsForSyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetDescendentsForSyncPoint_result __result = new S_GetDescendentsForSyncPoint_result();
        try
        {
          __result.Success = iface_.S_GetDescendentsForSyncPoint(__args.ParentSyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetDescendentsForSyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetDescendentsForSyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetExplicitlyMappedDescendentsForSyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetExplicitlyMappedDescendentsForSyncPoint_args __args = new S_GetExplicitlyMappedDescendentsForSyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetExplicitlyMappedDescendentsForSyncPoint_result __result = new S_GetExplicitlyMappedDescendentsForSyncPoint_result();
        try
        {
          __result.Success = iface_.S_GetExplicitlyMappedDescendentsForSyncPoint(__args.ParentSyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetExplicitlyMappedDescendentsForSyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetExplicitlyMappedDescendentsForSyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetInUseState_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetInUseState_args __args = new S_GetInUseState_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetInUseState_result __result = new S_GetInUseState_result();
        try
        {
          __result.Success = iface_.S_GetInUseState(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetInUseState", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetInUseState", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetDordalorDrivePath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetDordalorDrivePath_args __args = new S_GetDordalorDrivePath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetDordalorDrivePath_result __result = new S_GetDordalorDrivePath_result();
        try
        {
          __result.Success = iface_.S_GetDordalorDrivePath();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetDordalorDrivePath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetDordalorDrivePath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetDordalorDriveState_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetDordalorDriveState_args __args = new S_GetDordalorDriveState_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetDordalorDriveState_result __result = new S_GetDordalorDriveState_result();
        try
        {
          __result.Success = iface_.S_GetDordalorDriveState();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetDordalorDriveState", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetDordalorDriveState", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetDordalorEntryFolderPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetDordalorEntryFolderPath_args __args = new S_GetDordalorEntryFolderPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetDordalorEntryFolderPath_result __result = new S_GetDordalorEntryFolderPath_result();
        try
        {
          __result.Success = iface_.S_GetDordalorEntryFolderPath();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetDordalorEntryFolderPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetDordalorEntryFolderPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SetDriveCacheSize_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SetDriveCacheSize_args __args = new S_SetDriveCacheSize_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SetDriveCacheSize_result __result = new S_SetDriveCacheSize_result();
        try
        {
          iface_.S_SetDriveCacheSize(__args.CacheSizeInBytes);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SetDriveCacheSize", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SetDriveCacheSize", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointPath_args __args = new S_GetSyncPointPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointPath_result __result = new S_GetSyncPointPath_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointPath(__args.SyncPointId, __args.ParentPath, __args.UserSelectedName);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SetFavorite_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SetFavorite_args __args = new S_SetFavorite_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SetFavorite_result __result = new S_SetFavorite_result();
        try
        {
          iface_.S_SetFavorite(__args.Path, __args.Enabled, __args.IsDirectory);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SetFavorite", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SetFavorite", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SetAvailableOfflineWithConfirmation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SetAvailableOfflineWithConfirmation_args __args = new S_SetAvailableOfflineWithConfirmation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SetAvailableOfflineWithConfirmation_result __result = new S_SetAvailableOfflineWithConfirmation_result();
        try
        {
          iface_.S_SetAvailableOfflineWithConfirmation(__args.Path, __args.Enabled, __args.IsDirectory);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SetAvailableOfflineWithConfirmation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SetAvailableOfflineWithConfirmation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayCanNotFavorite_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayCanNotFavorite_args __args = new S_DisplayCanNotFavorite_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayCanNotFavorite_result __result = new S_DisplayCanNotFavorite_result();
        try
        {
          iface_.S_DisplayCanNotFavorite(__args.Path, __args.Reason);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotFavorite", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayCanNotFavorite", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayFavoriteLowFreeSpace_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayFavoriteLowFreeSpace_args __args = new S_DisplayFavoriteLowFreeSpace_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayFavoriteLowFreeSpace_result __result = new S_DisplayFavoriteLowFreeSpace_result();
        try
        {
          iface_.S_DisplayFavoriteLowFreeSpace(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayFavoriteLowFreeSpace", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayFavoriteLowFreeSpace", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayNotPartOfASyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayNotPartOfASyncPoint_args __args = new S_DisplayNotPartOfASyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayNotPartOfASyncPoint_result __result = new S_DisplayNotPartOfASyncPoint_result();
        try
        {
          iface_.S_DisplayNotPartOfASyncPoint(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayNotPartOfASyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayNotPartOfASyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_LoadRegionalOrchestrationLayersDuringInstallation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_LoadRegionalOrchestrationLayersDuringInstallation_args __args = new S_LoadRegionalOrchestrationLayersDuringInstallation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_LoadRegionalOrchestrationLayersDuringInstallation_result __result = new S_LoadRegionalOrchestrationLayersDuringInstallation_result();
        try
        {
          iface_.S_LoadRegionalOrchestrationLayersDuringInstallation(__args.Email);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_LoadRegionalOrchestrationLayersDuringInstallation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_LoadRegionalOrchestrationLayersDuringInstallation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointsInitializedStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointsInitializedStatus_args __args = new S_GetSyncPointsInitializedStatus_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointsInitializedStatus_result __result = new S_GetSyncPointsInitializedStatus_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointsInitializedStatus();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointsInitializedStatus", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointsInitializedStatus", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetLocalStorageSpaceInfo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetLocalStorageSpaceInfo_args __args = new S_GetLocalStorageSpaceInfo_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetLocalStorageSpaceInfo_result __result = new S_GetLocalStorageSpaceInfo_result();
        try
        {
          __result.Success = iface_.S_GetLocalStorageSpaceInfo();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetLocalStorageSpaceInfo", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetLocalStorageSpaceInfo", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ClearFavorites_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ClearFavorites_args __args = new S_ClearFavorites_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ClearFavorites_result __result = new S_ClearFavorites_result();
        try
        {
          iface_.S_ClearFavorites();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ClearFavorites", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ClearFavorites", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ClearDriveCache_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ClearDriveCache_args __args = new S_ClearDriveCache_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ClearDriveCache_result __result = new S_ClearDriveCache_result();
        try
        {
          iface_.S_ClearDriveCache();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ClearDriveCache", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ClearDriveCache", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetTrackedItemSize_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetTrackedItemSize_args __args = new S_GetTrackedItemSize_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetTrackedItemSize_result __result = new S_GetTrackedItemSize_result();
        try
        {
          __result.Success = iface_.S_GetTrackedItemSize(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetTrackedItemSize", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetTrackedItemSize", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_RetryConnecting_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_RetryConnecting_args __args = new S_RetryConnecting_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_RetryConnecting_result __result = new S_RetryConnecting_result();
        try
        {
          iface_.S_RetryConnecting();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_RetryConnecting", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_RetryConnecting", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetProtectionStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetProtectionStatus_args __args = new S_GetProtectionStatus_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetProtectionStatus_result __result = new S_GetProtectionStatus_result();
        try
        {
          __result.Success = iface_.S_GetProtectionStatus(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetProtectionStatus", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetProtectionStatus", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanAcceptFolderShare_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanAcceptFolderShare_args __args = new S_CanAcceptFolderShare_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanAcceptFolderShare_result __result = new S_CanAcceptFolderShare_result();
        try
        {
          __result.Success = iface_.S_CanAcceptFolderShare(__args.Path, __args.RecipientEmail);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanAcceptFolderShare", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanAcceptFolderShare", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanAcceptSyncPointShare_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanAcceptSyncPointShare_args __args = new S_CanAcceptSyncPointShare_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanAcceptSyncPointShare_result __result = new S_CanAcceptSyncPointShare_result();
        try
        {
          __result.Success = iface_.S_CanAcceptSyncPointShare(__args.SyncPointId, __args.RecipientEmail);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanAcceptSyncPointShare", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanAcceptSyncPointShare", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanAcceptLinkShare_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanAcceptLinkShare_args __args = new S_CanAcceptLinkShare_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanAcceptLinkShare_result __result = new S_CanAcceptLinkShare_result();
        try
        {
          __result.Success = iface_.S_CanAcceptLinkShare(__args.Path, __args.RecipientEmail);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanAcceptLinkShare", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanAcceptLinkShare", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_RefreshStorageEndpointSet_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_RefreshStorageEndpointSet_args __args = new S_RefreshStorageEndpointSet_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_RefreshStorageEndpointSet_result __result = new S_RefreshStorageEndpointSet_result();
        try
        {
          iface_.S_RefreshStorageEndpointSet(__args.GetNow);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_RefreshStorageEndpointSet", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_RefreshStorageEndpointSet", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SetStorageEndpointCertificate_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SetStorageEndpointCertificate_args __args = new S_SetStorageEndpointCertificate_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SetStorageEndpointCertificate_result __result = new S_SetStorageEndpointCertificate_result();
        try
        {
          iface_.S_SetStorageEndpointCertificate(__args.StorageEndpointId, __args.CertificateThumbprint);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SetStorageEndpointCertificate", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SetStorageEndpointCertificate", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_IsSyncPointUploading_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_IsSyncPointUploading_args __args = new S_IsSyncPointUploading_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_IsSyncPointUploading_result __result = new S_IsSyncPointUploading_result();
        try
        {
          __result.Success = iface_.S_IsSyncPointUploading(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_IsSyncPointUploading", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_IsSyncPointUploading", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UnMapSyncPointWithConfirmation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UnMapSyncPointWithConfirmation_args __args = new S_UnMapSyncPointWithConfirmation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UnMapSyncPointWithConfirmation_result __result = new S_UnMapSyncPointWithConfirmation_result();
        try
        {
          iface_.S_UnMapSyncPointWithConfirmation(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UnMapSyncPointWithConfirmation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UnMapSyncPointWithConfirmation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_BrowseSyncPointOnlineById_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_BrowseSyncPointOnlineById_args __args = new S_BrowseSyncPointOnlineById_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_BrowseSyncPointOnlineById_result __result = new S_BrowseSyncPointOnlineById_result();
        try
        {
          iface_.S_BrowseSyncPointOnlineById(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_BrowseSyncPointOnlineById", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_BrowseSyncPointOnlineById", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_BrowseSyncPointOnlineByPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_BrowseSyncPointOnlineByPath_args __args = new S_BrowseSyncPointOnlineByPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_BrowseSyncPointOnlineByPath_result __result = new S_BrowseSyncPointOnlineByPath_result();
        try
        {
          __result.Success = iface_.S_BrowseSyncPointOnlineByPath(__args.ShortcutOrFolderPath);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_BrowseSyncPointOnlineByPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_BrowseSyncPointOnlineByPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayMapSyncPointUI_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayMapSyncPointUI_args __args = new S_DisplayMapSyncPointUI_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayMapSyncPointUI_result __result = new S_DisplayMapSyncPointUI_result();
        try
        {
          iface_.S_DisplayMapSyncPointUI(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayMapSyncPointUI", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayMapSyncPointUI", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayDeleteSyncPointUI_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayDeleteSyncPointUI_args __args = new S_DisplayDeleteSyncPointUI_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayDeleteSyncPointUI_result __result = new S_DisplayDeleteSyncPointUI_result();
        try
        {
          iface_.S_DisplayDeleteSyncPointUI(__args.ShortcutOrFolderPath);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayDeleteSyncPointUI", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayDeleteSyncPointUI", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanDeleteSyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanDeleteSyncPoint_args __args = new S_CanDeleteSyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanDeleteSyncPoint_result __result = new S_CanDeleteSyncPoint_result();
        try
        {
          __result.Success = iface_.S_CanDeleteSyncPoint(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanDeleteSyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanDeleteSyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanDeleteSyncPointByPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanDeleteSyncPointByPath_args __args = new S_CanDeleteSyncPointByPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanDeleteSyncPointByPath_result __result = new S_CanDeleteSyncPointByPath_result();
        try
        {
          __result.Success = iface_.S_CanDeleteSyncPointByPath(__args.ShortcutOrFolderPath);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanDeleteSyncPointByPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanDeleteSyncPointByPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanDeleteLocalFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanDeleteLocalFolder_args __args = new S_CanDeleteLocalFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanDeleteLocalFolder_result __result = new S_CanDeleteLocalFolder_result();
        try
        {
          __result.Success = iface_.S_CanDeleteLocalFolder(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanDeleteLocalFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanDeleteLocalFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ShouldShowDataLossNotification_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ShouldShowDataLossNotification_args __args = new S_ShouldShowDataLossNotification_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ShouldShowDataLossNotification_result __result = new S_ShouldShowDataLossNotification_result();
        try
        {
          __result.Success = iface_.S_ShouldShowDataLossNotification(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ShouldShowDataLossNotification", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ShouldShowDataLossNotification", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_IsSyncPointMappingAllowed_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_IsSyncPointMappingAllowed_args __args = new S_IsSyncPointMappingAllowed_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_IsSyncPointMappingAllowed_result __result = new S_IsSyncPointMappingAllowed_result();
        try
        {
          __result.Success = iface_.S_IsSyncPointMappingAllowed(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_IsSyncPointMappingAllowed", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_IsSyncPointMappingAllowed", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_EndObservingFolderInShell_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_EndObservingFolderInShell_args __args = new S_EndObservingFolderInShell_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_EndObservingFolderInShell_result __result = new S_EndObservingFolderInShell_result();
        try
        {
          iface_.S_EndObservingFolderInShell(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_EndObservingFolderInShell", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_EndObservingFolderInShell", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_TryGetSyncPointParticipants_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_TryGetSyncPointParticipants_args __args = new S_TryGetSyncPointParticipants_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_TryGetSyncPointParticipants_result __result = new S_TryGetSyncPointParticipants_result();
        try
        {
          __result.Success = iface_.S_TryGetSyncPointParticipants(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_TryGetSyncPointParticipants", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_TryGetSyncPointParticipants", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetBandwidthProfile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetBandwidthProfile_args __args = new S_GetBandwidthProfile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetBandwidthProfile_result __result = new S_GetBandwidthProfile_result();
        try
        {
          __result.Success = iface_.S_GetBandwidthProfile();
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetBandwidthProfile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetBandwidthProfile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UpdateSyncPointResharingSettings_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UpdateSyncPointResharingSettings_args __args = new S_UpdateSyncPointResharingSettings_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UpdateSyncPointResharingSettings_result __result = new S_UpdateSyncPointResharingSettings_result();
        try
        {
          __result.Success = iface_.S_UpdateSyncPointResharingSettings(__args.SyncPointId, __args.Permission, __args.NotifyOnReshare);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UpdateSyncPointResharingSettings", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UpdateSyncPointResharingSettings", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetOpenFileInOfficeOnlineUrl_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetOpenFileInOfficeOnlineUrl_args __args = new S_GetOpenFileInOfficeOnlineUrl_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetOpenFileInOfficeOnlineUrl_result __result = new S_GetOpenFileInOfficeOnlineUrl_result();
        try
        {
          __result.Success = iface_.S_GetOpenFileInOfficeOnlineUrl(__args.Path, __args.Action, __args.FileLockCase);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetOpenFileInOfficeOnlineUrl", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetOpenFileInOfficeOnlineUrl", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanOpenFileInOfficeOnline_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanOpenFileInOfficeOnline_args __args = new S_CanOpenFileInOfficeOnline_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanOpenFileInOfficeOnline_result __result = new S_CanOpenFileInOfficeOnline_result();
        try
        {
          __result.Success = iface_.S_CanOpenFileInOfficeOnline(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanOpenFileInOfficeOnline", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanOpenFileInOfficeOnline", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_OpenFileInOfficeOnline_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_OpenFileInOfficeOnline_args __args = new S_OpenFileInOfficeOnline_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_OpenFileInOfficeOnline_result __result = new S_OpenFileInOfficeOnline_result();
        try
        {
          iface_.S_OpenFileInOfficeOnline(__args.Path, __args.Action, __args.WopiFileLockCase);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_OpenFileInOfficeOnline", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_OpenFileInOfficeOnline", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_RequestOpenFileInOfficeOnline_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_RequestOpenFileInOfficeOnline_args __args = new S_RequestOpenFileInOfficeOnline_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_RequestOpenFileInOfficeOnline_result __result = new S_RequestOpenFileInOfficeOnline_result();
        try
        {
          iface_.S_RequestOpenFileInOfficeOnline(__args.Path, __args.Action);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_RequestOpenFileInOfficeOnline", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_RequestOpenFileInOfficeOnline", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayManageParticipants_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayManageParticipants_args __args = new S_DisplayManageParticipants_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayManageParticipants_result __result = new S_DisplayManageParticipants_result();
        try
        {
          iface_.S_DisplayManageParticipants(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayManageParticipants", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayManageParticipants", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CheckCanManageParticipants_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CheckCanManageParticipants_args __args = new S_CheckCanManageParticipants_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CheckCanManageParticipants_result __result = new S_CheckCanManageParticipants_result();
        try
        {
          __result.Success = iface_.S_CheckCanManageParticipants(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CheckCanManageParticipants", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CheckCanManageParticipants", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CheckCanManageSyncPointParticipants_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CheckCanManageSyncPointParticipants_args __args = new S_CheckCanManageSyncPointParticipants_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CheckCanManageSyncPointParticipants_result __result = new S_CheckCanManageSyncPointParticipants_result();
        try
        {
          __result.Success = iface_.S_CheckCanManageSyncPointParticipants(__args.SyncPointId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CheckCanManageSyncPointParticipants", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CheckCanManageSyncPointParticipants", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CloseFileInOffice_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CloseFileInOffice_args __args = new S_CloseFileInOffice_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CloseFileInOffice_result __result = new S_CloseFileInOffice_result();
        try
        {
          iface_.S_CloseFileInOffice(__args.Path, __args.CloseAppIfNoOpenFiles);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CloseFileInOffice", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CloseFileInOffice", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ShareFolder_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ShareFolder_args __args = new S_ShareFolder_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ShareFolder_result __result = new S_ShareFolder_result();
        try
        {
          __result.Success = iface_.S_ShareFolder(__args.FolderPath, __args.Participants);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ShareFolder", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ShareFolder", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_ShareSyncPoint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_ShareSyncPoint_args __args = new S_ShareSyncPoint_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_ShareSyncPoint_result __result = new S_ShareSyncPoint_result();
        try
        {
          __result.Success = iface_.S_ShareSyncPoint(__args.SyncPointId, __args.Participants);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_ShareSyncPoint", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_ShareSyncPoint", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetImmediateSyncPointForPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetImmediateSyncPointForPath_args __args = new S_GetImmediateSyncPointForPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetImmediateSyncPointForPath_result __result = new S_GetImmediateSyncPointForPath_result();
        try
        {
          __result.Success = iface_.S_GetImmediateSyncPointForPath(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetImmediateSyncPointForPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetImmediateSyncPointForPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanLockFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanLockFile_args __args = new S_CanLockFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanLockFile_result __result = new S_CanLockFile_result();
        try
        {
          __result.Success = iface_.S_CanLockFile(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanLockFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanLockFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanUnlockFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanUnlockFile_args __args = new S_CanUnlockFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanUnlockFile_result __result = new S_CanUnlockFile_result();
        try
        {
          __result.Success = iface_.S_CanUnlockFile(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanUnlockFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanUnlockFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_CanUpdateFileLock_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_CanUpdateFileLock_args __args = new S_CanUpdateFileLock_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_CanUpdateFileLock_result __result = new S_CanUpdateFileLock_result();
        try
        {
          __result.Success = iface_.S_CanUpdateFileLock(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_CanUpdateFileLock", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_CanUpdateFileLock", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayLockFileDialog_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayLockFileDialog_args __args = new S_DisplayLockFileDialog_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayLockFileDialog_result __result = new S_DisplayLockFileDialog_result();
        try
        {
          iface_.S_DisplayLockFileDialog(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayLockFileDialog", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayLockFileDialog", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_RequestUnlockFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_RequestUnlockFile_args __args = new S_RequestUnlockFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_RequestUnlockFile_result __result = new S_RequestUnlockFile_result();
        try
        {
          iface_.S_RequestUnlockFile(__args.Path, __args.TriggeringAction);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_RequestUnlockFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_RequestUnlockFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayLockSettingsDialog_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayLockSettingsDialog_args __args = new S_DisplayLockSettingsDialog_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayLockSettingsDialog_result __result = new S_DisplayLockSettingsDialog_result();
        try
        {
          iface_.S_DisplayLockSettingsDialog(__args.Path, __args.FileLock);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayLockSettingsDialog", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayLockSettingsDialog", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_LockFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_LockFile_args __args = new S_LockFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_LockFile_result __result = new S_LockFile_result();
        try
        {
          __result.Success = iface_.S_LockFile(__args.Path, __args.LockDuration, __args.TriggeringAction);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_LockFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_LockFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetFileLock_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetFileLock_args __args = new S_GetFileLock_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetFileLock_result __result = new S_GetFileLock_result();
        try
        {
          __result.Success = iface_.S_GetFileLock(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetFileLock", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetFileLock", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UpdateFileLock_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UpdateFileLock_args __args = new S_UpdateFileLock_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UpdateFileLock_result __result = new S_UpdateFileLock_result();
        try
        {
          __result.Success = iface_.S_UpdateFileLock(__args.Path, __args.LockDuration, __args.TriggeringAction);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UpdateFileLock", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UpdateFileLock", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_UnlockFile_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_UnlockFile_args __args = new S_UnlockFile_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_UnlockFile_result __result = new S_UnlockFile_result();
        try
        {
          iface_.S_UnlockFile(__args.Path, __args.TriggeringAction);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_UnlockFile", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_UnlockFile", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_TryGetCachedFileLock_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_TryGetCachedFileLock_args __args = new S_TryGetCachedFileLock_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_TryGetCachedFileLock_result __result = new S_TryGetCachedFileLock_result();
        try
        {
          __result.Success = iface_.S_TryGetCachedFileLock(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_TryGetCachedFileLock", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_TryGetCachedFileLock", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetFileLockOrigin_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetFileLockOrigin_args __args = new S_GetFileLockOrigin_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetFileLockOrigin_result __result = new S_GetFileLockOrigin_result();
        try
        {
          __result.Success = iface_.S_GetFileLockOrigin(__args.FileLock);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetFileLockOrigin", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetFileLockOrigin", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SetShowLinksToSubFolderSharesInDriveSetting_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SetShowLinksToSubFolderSharesInDriveSetting_args __args = new S_SetShowLinksToSubFolderSharesInDriveSetting_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SetShowLinksToSubFolderSharesInDriveSetting_result __result = new S_SetShowLinksToSubFolderSharesInDriveSetting_result();
        try
        {
          iface_.S_SetShowLinksToSubFolderSharesInDriveSetting(__args.SetShowLinksToSubFolderSharesInDrive);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SetShowLinksToSubFolderSharesInDriveSetting", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SetShowLinksToSubFolderSharesInDriveSetting", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_SwitchToLatestVersion_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_SwitchToLatestVersion_args __args = new S_SwitchToLatestVersion_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_SwitchToLatestVersion_result __result = new S_SwitchToLatestVersion_result();
        try
        {
          iface_.S_SwitchToLatestVersion(__args.Path, __args.ShouldSaveLocalChanges);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_SwitchToLatestVersion", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_SwitchToLatestVersion", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_FindLocalFileInUse_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_FindLocalFileInUse_args __args = new S_FindLocalFileInUse_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_FindLocalFileInUse_result __result = new S_FindLocalFileInUse_result();
        try
        {
          __result.Success = iface_.S_FindLocalFileInUse(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_FindLocalFileInUse", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_FindLocalFileInUse", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetFileInUseInformation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetFileInUseInformation_args __args = new S_GetFileInUseInformation_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetFileInUseInformation_result __result = new S_GetFileInUseInformation_result();
        try
        {
          __result.Success = iface_.S_GetFileInUseInformation(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetFileInUseInformation", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetFileInUseInformation", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_TryGetUserById_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_TryGetUserById_args __args = new S_TryGetUserById_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_TryGetUserById_result __result = new S_TryGetUserById_result();
        try
        {
          __result.Success = iface_.S_TryGetUserById(__args.RegionalOrchestrationLayerId, __args.UserId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_TryGetUserById", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_TryGetUserById", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetUsersById_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetUsersById_args __args = new S_GetUsersById_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetUsersById_result __result = new S_GetUsersById_result();
        try
        {
          __result.Success = iface_.S_GetUsersById(__args.UserIds, __args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetUsersById", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetUsersById", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetAvatars_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetAvatars_args __args = new S_GetAvatars_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetAvatars_result __result = new S_GetAvatars_result();
        try
        {
          __result.Success = iface_.S_GetAvatars(__args.Emails, __args.Size);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetAvatars", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetAvatars", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_IsFileInCache_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_IsFileInCache_args __args = new S_IsFileInCache_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_IsFileInCache_result __result = new S_IsFileInCache_result();
        try
        {
          __result.Success = iface_.S_IsFileInCache(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_IsFileInCache", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_IsFileInCache", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetFileInUseToSwitchVersion_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetFileInUseToSwitchVersion_args __args = new S_GetFileInUseToSwitchVersion_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetFileInUseToSwitchVersion_result __result = new S_GetFileInUseToSwitchVersion_result();
        try
        {
          __result.Success = iface_.S_GetFileInUseToSwitchVersion(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetFileInUseToSwitchVersion", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetFileInUseToSwitchVersion", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_FileHasRemoteEdits_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_FileHasRemoteEdits_args __args = new S_FileHasRemoteEdits_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_FileHasRemoteEdits_result __result = new S_FileHasRemoteEdits_result();
        try
        {
          __result.Success = iface_.S_FileHasRemoteEdits(__args.Path, __args.FileinUseVersionId);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_FileHasRemoteEdits", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_FileHasRemoteEdits", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_DisplayMigrateLocalFolderToSyncDriveDialog_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_DisplayMigrateLocalFolderToSyncDriveDialog_args __args = new S_DisplayMigrateLocalFolderToSyncDriveDialog_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_DisplayMigrateLocalFolderToSyncDriveDialog_result __result = new S_DisplayMigrateLocalFolderToSyncDriveDialog_result();
        try
        {
          iface_.S_DisplayMigrateLocalFolderToSyncDriveDialog(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_DisplayMigrateLocalFolderToSyncDriveDialog", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_DisplayMigrateLocalFolderToSyncDriveDialog", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_TryGetSyncPointByShortcutOrFolderPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_TryGetSyncPointByShortcutOrFolderPath_args __args = new S_TryGetSyncPointByShortcutOrFolderPath_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_TryGetSyncPointByShortcutOrFolderPath_result __result = new S_TryGetSyncPointByShortcutOrFolderPath_result();
        try
        {
          __result.Success = iface_.S_TryGetSyncPointByShortcutOrFolderPath(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_TryGetSyncPointByShortcutOrFolderPath", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_TryGetSyncPointByShortcutOrFolderPath", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_MigrateFolderToSyncDrive_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_MigrateFolderToSyncDrive_args __args = new S_MigrateFolderToSyncDrive_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_MigrateFolderToSyncDrive_result __result = new S_MigrateFolderToSyncDrive_result();
        try
        {
          iface_.S_MigrateFolderToSyncDrive(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_MigrateFolderToSyncDrive", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_MigrateFolderToSyncDrive", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_GetSyncPointsWithOpenedFiles_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_GetSyncPointsWithOpenedFiles_args __args = new S_GetSyncPointsWithOpenedFiles_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_GetSyncPointsWithOpenedFiles_result __result = new S_GetSyncPointsWithOpenedFiles_result();
        try
        {
          __result.Success = iface_.S_GetSyncPointsWithOpenedFiles(__args.SyncPoints);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_GetSyncPointsWithOpenedFiles", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_GetSyncPointsWithOpenedFiles", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_HasDirectoryExcludedFiles_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_HasDirectoryExcludedFiles_args __args = new S_HasDirectoryExcludedFiles_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_HasDirectoryExcludedFiles_result __result = new S_HasDirectoryExcludedFiles_result();
        try
        {
          __result.Success = iface_.S_HasDirectoryExcludedFiles(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_HasDirectoryExcludedFiles", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_HasDirectoryExcludedFiles", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void S_HasDirectoryOpenFiles_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        S_HasDirectoryOpenFiles_args __args = new S_HasDirectoryOpenFiles_args();
        __args.Read(iprot);
        iprot.ReadMessageEnd();
        S_HasDirectoryOpenFiles_result __result = new S_HasDirectoryOpenFiles_result();
        try
        {
          __result.Success = iface_.S_HasDirectoryOpenFiles(__args.Path);
        }
        catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))
        {
          __result.Exception = ex;
        }
        catch (Exception ex)
        {
          global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);
          oprot.WriteMessageBegin(new TMessage("S_HasDirectoryOpenFiles", TMessageType.Exception, seqid));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return;
        }
        oprot.WriteMessageBegin(new TMessage("S_HasDirectoryOpenFiles", TMessageType.Reply, seqid));
        __result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }

    public static class Throws
    {
      public static bool IsDeclared(Exception ex)
      {
        return ex is ThriftException || ex is SyncPointNotFoundException || ex is InvalidPathException || ex is ConcurrencyException || ex is FileUploadingException || ex is NotPartOfASyncPointException || ex is CanNotExcludeDefaultSyncpointLocationException || ex is CanNotExcludeInFoldersToMapLocationException || ex is CantLoadSyncPointParticipantsException || ex is InvalidPasswordException || ex is NoConnectionException || ex is InvalidStorageEndpointToken || ex is CantCreateSyncpointException || ex is PathAlreadyMappedException || ex is CantShareException || ex is CanNotDeleteSyncPointException || ex is CanNotFavoriteException || ex is PolicyProtectedShareException || ex is ArgumentNullException;
      }

      public static bool Read(TProtocol iprot, TField field, ref global::Thrift.TException exception)
      {
        if (field.Type != TType.Struct) {
          return false;
        }
        switch (field.ID)
        {
          case 1:
            ThriftException ex1 = new ThriftException();
            ex1.Read(iprot);
            exception = ex1;
            return true;
          case 2:
            SyncPointNotFoundException ex2 = new SyncPointNotFoundException();
            ex2.Read(iprot);
            exception = ex2;
            return true;
          case 3:
            InvalidPathException ex3 = new InvalidPathException();
            ex3.Read(iprot);
            exception = ex3;
            return true;
          case 4:
            ConcurrencyException ex4 = new ConcurrencyException();
            ex4.Read(iprot);
            exception = ex4;
            return true;
          case 5:
            FileUploadingException ex5 = new FileUploadingException();
            ex5.Read(iprot);
            exception = ex5;
            return true;
          case 6:
            NotPartOfASyncPointException ex6 = new NotPartOfASyncPointException();
            ex6.Read(iprot);
            exception = ex6;
            return true;
          case 7:
            CanNotExcludeDefaultSyncpointLocationException ex7 = new CanNotExcludeDefaultSyncpointLocationException();
            ex7.Read(iprot);
            exception = ex7;
            return true;
          case 8:
            CanNotExcludeInFoldersToMapLocationException ex8 = new CanNotExcludeInFoldersToMapLocationException();
            ex8.Read(iprot);
            exception = ex8;
            return true;
          case 9:
            CantLoadSyncPointParticipantsException ex9 = new CantLoadSyncPointParticipantsException();
            ex9.Read(iprot);
            exception = ex9;
            return true;
          case 10:
            InvalidPasswordException ex10 = new InvalidPasswordException();
            ex10.Read(iprot);
            exception = ex10;
            return true;
          case 11:
            NoConnectionException ex11 = new NoConnectionException();
            ex11.Read(iprot);
            exception = ex11;
            return true;
          case 12:
            InvalidStorageEndpointToken ex12 = new InvalidStorageEndpointToken();
            ex12.Read(iprot);
            exception = ex12;
            return true;
          case 13:
            CantCreateSyncpointException ex13 = new CantCreateSyncpointException();
            ex13.Read(iprot);
            exception = ex13;
            return true;
          case 14:
            PathAlreadyMappedException ex14 = new PathAlreadyMappedException();
            ex14.Read(iprot);
            exception = ex14;
            return true;
          case 15:
            CantShareException ex15 = new CantShareException();
            ex15.Read(iprot);
            exception = ex15;
            return true;
          case 16:
            CanNotDeleteSyncPointException ex16 = new CanNotDeleteSyncPointException();
            ex16.Read(iprot);
            exception = ex16;
            return true;
          case 17:
            CanNotFavoriteException ex17 = new CanNotFavoriteException();
            ex17.Read(iprot);
            exception = ex17;
            return true;
          case 18:
            PolicyProtectedShareException ex18 = new PolicyProtectedShareException();
            ex18.Read(iprot);
            exception = ex18;
            return true;
          case 19:
            ArgumentNullException ex19 = new ArgumentNullException();
            ex19.Read(iprot);
            exception = ex19;
            return true;
        }
        return false;
      }

      public static void Write(TProtocol oprot, global::Thrift.TException exception)
      {
        if (exception is ThriftException) {
          oprot.WriteFieldBegin(new TField("ex1", TType.Struct, 1));
          ((ThriftException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is SyncPointNotFoundException) {
          oprot.WriteFieldBegin(new TField("ex2", TType.Struct, 2));
          ((SyncPointNotFoundException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is InvalidPathException) {
          oprot.WriteFieldBegin(new TField("ex3", TType.Struct, 3));
          ((InvalidPathException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is ConcurrencyException) {
          oprot.WriteFieldBegin(new TField("ex4", TType.Struct, 4));
          ((ConcurrencyException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is FileUploadingException) {
          oprot.WriteFieldBegin(new TField("ex5", TType.Struct, 5));
          ((FileUploadingException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is NotPartOfASyncPointException) {
          oprot.WriteFieldBegin(new TField("ex6", TType.Struct, 6));
          ((NotPartOfASyncPointException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CanNotExcludeDefaultSyncpointLocationException) {
          oprot.WriteFieldBegin(new TField("ex7", TType.Struct, 7));
          ((CanNotExcludeDefaultSyncpointLocationException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CanNotExcludeInFoldersToMapLocationException) {
          oprot.WriteFieldBegin(new TField("ex8", TType.Struct, 8));
          ((CanNotExcludeInFoldersToMapLocationException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CantLoadSyncPointParticipantsException) {
          oprot.WriteFieldBegin(new TField("ex9", TType.Struct, 9));
          ((CantLoadSyncPointParticipantsException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is InvalidPasswordException) {
          oprot.WriteFieldBegin(new TField("ex10", TType.Struct, 10));
          ((InvalidPasswordException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is NoConnectionException) {
          oprot.WriteFieldBegin(new TField("ex11", TType.Struct, 11));
          ((NoConnectionException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is InvalidStorageEndpointToken) {
          oprot.WriteFieldBegin(new TField("ex12", TType.Struct, 12));
          ((InvalidStorageEndpointToken)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CantCreateSyncpointException) {
          oprot.WriteFieldBegin(new TField("ex13", TType.Struct, 13));
          ((CantCreateSyncpointException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is PathAlreadyMappedException) {
          oprot.WriteFieldBegin(new TField("ex14", TType.Struct, 14));
          ((PathAlreadyMappedException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CantShareException) {
          oprot.WriteFieldBegin(new TField("ex15", TType.Struct, 15));
          ((CantShareException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CanNotDeleteSyncPointException) {
          oprot.WriteFieldBegin(new TField("ex16", TType.Struct, 16));
          ((CanNotDeleteSyncPointException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is CanNotFavoriteException) {
          oprot.WriteFieldBegin(new TField("ex17", TType.Struct, 17));
          ((CanNotFavoriteException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is PolicyProtectedShareException) {
          oprot.WriteFieldBegin(new TField("ex18", TType.Struct, 18));
          ((PolicyProtectedShareException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
        if (exception is ArgumentNullException) {
          oprot.WriteFieldBegin(new TField("ex19", TType.Struct, 19));
          ((ArgumentNullException)exception).Write(oprot);
          oprot.WriteFieldEnd();
          return;
        }
      }
    }

    [System.Serializable]
    public class S_Dispose_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_Dispose_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_Dispose_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Dispose_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_UpdateCredentials_args : TBase
    {
      public byte[] MachineIdBytes;
      public SecureString MachineToken;
      public string MachineTokenValidUntilUtcString;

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
            if (field.ID == 1 && field.Type == TType.String) {
              MachineIdBytes = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              MachineToken = new SecureString();
              MachineToken.Read(iprot);
            }
            else if (field.ID == 3 && field.Type == TType.String) {
              MachineTokenValidUntilUtcString = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_UpdateCredentials_args"));
          if (MachineIdBytes != null) {
            oprot.WriteFieldBegin(new TField("machineIdBytes", TType.String, 1));
            oprot.WriteBinary(MachineIdBytes);
            oprot.WriteFieldEnd();
          }
          if (MachineToken != null) {
            oprot.WriteFieldBegin(new TField("machineToken", TType.Struct, 2));
            MachineToken.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (MachineTokenValidUntilUtcString != null) {
            oprot.WriteFieldBegin(new TField("machineTokenValidUntilUtcString", TType.String, 3));
            oprot.WriteString(MachineTokenValidUntilUtcString);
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

    [System.Serializable]
    public class S_UpdateCredentials_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UpdateCredentials_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_Quit_args : TBase
    {
      public bool ForceQuit;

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
            if (field.ID == 1 && field.Type == TType.Bool) {
              ForceQuit = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_Quit_args"));
          {
            oprot.WriteFieldBegin(new TField("forceQuit", TType.Bool, 1));
            oprot.WriteBool(ForceQuit);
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

    [System.Serializable]
    public class S_Quit_result : TBase
    {
      public CancelExitResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new CancelExitResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Quit_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_Pause_args : TBase
    {
      public PauseReason Reason;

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
            if (field.ID == 1 && field.Type == TType.I32) {
              Reason = (PauseReason)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_Pause_args"));
          {
            oprot.WriteFieldBegin(new TField("reason", TType.I32, 1));
            oprot.WriteI32((int)Reason);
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

    [System.Serializable]
    public class S_Pause_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Pause_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_Resume_args : TBase
    {
      public PauseReason Reason;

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
            if (field.ID == 1 && field.Type == TType.I32) {
              Reason = (PauseReason)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_Resume_args"));
          {
            oprot.WriteFieldBegin(new TField("reason", TType.I32, 1));
            oprot.WriteI32((int)Reason);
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

    [System.Serializable]
    public class S_Resume_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Resume_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPoint_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPoint_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_GetSyncPoint_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_Map_args : TBase
    {
      public SyncPointId SyncPointId;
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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_Map_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_Map_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Map_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_UnMap_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_UnMap_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_UnMap_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UnMap_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_Delete_args : TBase
    {
      public SyncPointId SyncPointId;
      public bool AlsoDeleteLocalFolder;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              AlsoDeleteLocalFolder = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_Delete_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("alsoDeleteLocalFolder", TType.Bool, 2));
            oprot.WriteBool(AlsoDeleteLocalFolder);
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

    [System.Serializable]
    public class S_Delete_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Delete_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_Rename_args : TBase
    {
      public SyncPointId SyncPointId;
      public string NewName;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              NewName = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_Rename_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (NewName != null) {
            oprot.WriteFieldBegin(new TField("newName", TType.String, 2));
            oprot.WriteString(NewName);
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

    [System.Serializable]
    public class S_Rename_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Rename_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_Add_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_Add_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_Add_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Add_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_DisplayAdd_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayAdd_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayAdd_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayAdd_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPoints_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPoints_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPoints_result : TBase
    {
      public List<SyncPoint> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<SyncPoint>();
              {
                TList _list1 = iprot.ReadListBegin();
                for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  SyncPoint _elem3;
                  _elem3 = new SyncPoint();
                  _elem3.Read(iprot);
                  Success.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPoints_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (SyncPoint _iter4 in Success)
              {
                _iter4.Write(oprot);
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

    [System.Serializable]
    public class S_RefreshSyncPoints_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_RefreshSyncPoints_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_RefreshSyncPoints_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_RefreshSyncPoints_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ScheduleRefreshSyncPoints_args : TBase
    {
      public int RegionalOrchestrationLayerId;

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
            if (field.ID == 1 && field.Type == TType.I32) {
              RegionalOrchestrationLayerId = iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_ScheduleRefreshSyncPoints_args"));
          {
            oprot.WriteFieldBegin(new TField("regionalOrchestrationLayerId", TType.I32, 1));
            oprot.WriteI32(RegionalOrchestrationLayerId);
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

    [System.Serializable]
    public class S_ScheduleRefreshSyncPoints_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ScheduleRefreshSyncPoints_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetStorageEndpoints_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetStorageEndpoints_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetStorageEndpoints_result : TBase
    {
      public List<StorageEndpoint> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<StorageEndpoint>();
              {
                TList _list5 = iprot.ReadListBegin();
                for(int _i6 = 0; _i6 < _list5.Count; ++_i6)
                {
                  StorageEndpoint _elem7;
                  _elem7 = new StorageEndpoint();
                  _elem7.Read(iprot);
                  Success.Add(_elem7);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetStorageEndpoints_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (StorageEndpoint _iter8 in Success)
              {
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

    [System.Serializable]
    public class S_GetRegionalOrchestrationLayers_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetRegionalOrchestrationLayers_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetRegionalOrchestrationLayers_result : TBase
    {
      public List<RegionalOrchestrationLayer> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<RegionalOrchestrationLayer>();
              {
                TList _list9 = iprot.ReadListBegin();
                for(int _i10 = 0; _i10 < _list9.Count; ++_i10)
                {
                  RegionalOrchestrationLayer _elem11;
                  _elem11 = new RegionalOrchestrationLayer();
                  _elem11.Read(iprot);
                  Success.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetRegionalOrchestrationLayers_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (RegionalOrchestrationLayer _iter12 in Success)
              {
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

    [System.Serializable]
    public class S_GetHomeRegionalOrchestrationLayer_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetHomeRegionalOrchestrationLayer_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetHomeRegionalOrchestrationLayer_result : TBase
    {
      public RegionalOrchestrationLayer Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new RegionalOrchestrationLayer();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetHomeRegionalOrchestrationLayer_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetMyDordalorUrl_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetMyDordalorUrl_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetMyDordalorUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetMyDordalorUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_GetOnlineFileBrowserUrl_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetOnlineFileBrowserUrl_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetOnlineFileBrowserUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetOnlineFileBrowserUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_GetHelpUrl_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetHelpUrl_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetHelpUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetHelpUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_GetFeedbackUrl_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetFeedbackUrl_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetFeedbackUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetFeedbackUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_DisplayShareFolder_args : TBase
    {
      public string ShareFolder;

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
            if (field.ID == 1 && field.Type == TType.String) {
              ShareFolder = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_DisplayShareFolder_args"));
          if (ShareFolder != null) {
            oprot.WriteFieldBegin(new TField("shareFolder", TType.String, 1));
            oprot.WriteString(ShareFolder);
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

    [System.Serializable]
    public class S_DisplayShareFolder_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayShareFolder_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetFolderProtectionStatusForSharing_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetFolderProtectionStatusForSharing_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetFolderProtectionStatusForSharing_result : TBase
    {
      public List<PolicyProtectionStatus> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<PolicyProtectionStatus>();
              {
                TList _list13 = iprot.ReadListBegin();
                for(int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  PolicyProtectionStatus _elem15;
                  _elem15 = new PolicyProtectionStatus();
                  _elem15.Read(iprot);
                  Success.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetFolderProtectionStatusForSharing_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (PolicyProtectionStatus _iter16 in Success)
              {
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

    [System.Serializable]
    public class S_GetSyncPointProtectionStatusForSharing_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointProtectionStatusForSharing_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_GetSyncPointProtectionStatusForSharing_result : TBase
    {
      public List<PolicyProtectionStatus> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<PolicyProtectionStatus>();
              {
                TList _list17 = iprot.ReadListBegin();
                for(int _i18 = 0; _i18 < _list17.Count; ++_i18)
                {
                  PolicyProtectionStatus _elem19;
                  _elem19 = new PolicyProtectionStatus();
                  _elem19.Read(iprot);
                  Success.Add(_elem19);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointProtectionStatusForSharing_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (PolicyProtectionStatus _iter20 in Success)
              {
                _iter20.Write(oprot);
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

    [System.Serializable]
    public class S_DisplayShareFileUrl_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayShareFileUrl_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayShareFileUrl_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayShareFileUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_CanExclude_args : TBase
    {
      public string Path;
      public ExclusionType ExclusionType;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              ExclusionType = (ExclusionType)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_CanExclude_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("exclusionType", TType.I32, 2));
            oprot.WriteI32((int)ExclusionType);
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

    [System.Serializable]
    public class S_CanExclude_result : TBase
    {
      public CanExcludePath Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanExcludePath)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanExclude_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_Exclude_args : TBase
    {
      public ExclusionType ExclusionType;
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
            if (field.ID == 1 && field.Type == TType.I32) {
              ExclusionType = (ExclusionType)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_Exclude_args"));
          {
            oprot.WriteFieldBegin(new TField("exclusionType", TType.I32, 1));
            oprot.WriteI32((int)ExclusionType);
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

    [System.Serializable]
    public class S_Exclude_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_Exclude_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ExcludeWithErrorNotification_args : TBase
    {
      public ExclusionType ExclusionType;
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
            if (field.ID == 1 && field.Type == TType.I32) {
              ExclusionType = (ExclusionType)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_ExcludeWithErrorNotification_args"));
          {
            oprot.WriteFieldBegin(new TField("exclusionType", TType.I32, 1));
            oprot.WriteI32((int)ExclusionType);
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

    [System.Serializable]
    public class S_ExcludeWithErrorNotification_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ExcludeWithErrorNotification_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayExcludeFile_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayExcludeFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayExcludeFile_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayExcludeFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayCanNotExcludeDefaultSyncpointLocation_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotExcludeDefaultSyncpointLocation_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayCanNotExcludeDefaultSyncpointLocation_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotExcludeDefaultSyncpointLocation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayCanNotExcludeInFoldersToMapLocation_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotExcludeInFoldersToMapLocation_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayCanNotExcludeInFoldersToMapLocation_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotExcludeInFoldersToMapLocation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayCanNotIncludeInsideExcludedFolder_args : TBase
    {
      public string Path;
      public bool Mandatory;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              Mandatory = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotIncludeInsideExcludedFolder_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("mandatory", TType.Bool, 2));
            oprot.WriteBool(Mandatory);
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

    [System.Serializable]
    public class S_DisplayCanNotIncludeInsideExcludedFolder_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotIncludeInsideExcludedFolder_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_RemoveExclusions_args : TBase
    {
      public List<int> ExclusionIdsToRemove;
      public List<int> ExpectedRemainingExclusionIds;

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
            if (field.ID == 1 && field.Type == TType.List) {
              ExclusionIdsToRemove = new List<int>();
              {
                TList _list21 = iprot.ReadListBegin();
                for(int _i22 = 0; _i22 < _list21.Count; ++_i22)
                {
                  int _elem23;
                  _elem23 = iprot.ReadI32();
                  ExclusionIdsToRemove.Add(_elem23);
                }
                iprot.ReadListEnd();
              }
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              ExpectedRemainingExclusionIds = new List<int>();
              {
                TList _list24 = iprot.ReadListBegin();
                for(int _i25 = 0; _i25 < _list24.Count; ++_i25)
                {
                  int _elem26;
                  _elem26 = iprot.ReadI32();
                  ExpectedRemainingExclusionIds.Add(_elem26);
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
          oprot.WriteStructBegin(new TStruct("S_RemoveExclusions_args"));
          if (ExclusionIdsToRemove != null) {
            oprot.WriteFieldBegin(new TField("exclusionIdsToRemove", TType.List, 1));
            {
              oprot.WriteListBegin(new TList(TType.I32, ExclusionIdsToRemove.Count));
              foreach (int _iter27 in ExclusionIdsToRemove)
              {
                oprot.WriteI32(_iter27);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          if (ExpectedRemainingExclusionIds != null) {
            oprot.WriteFieldBegin(new TField("expectedRemainingExclusionIds", TType.List, 2));
            {
              oprot.WriteListBegin(new TList(TType.I32, ExpectedRemainingExclusionIds.Count));
              foreach (int _iter28 in ExpectedRemainingExclusionIds)
              {
                oprot.WriteI32(_iter28);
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

    [System.Serializable]
    public class S_RemoveExclusions_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_RemoveExclusions_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetExclusions_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetExclusions_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetExclusions_result : TBase
    {
      public List<Exclusion> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<Exclusion>();
              {
                TList _list29 = iprot.ReadListBegin();
                for(int _i30 = 0; _i30 < _list29.Count; ++_i30)
                {
                  Exclusion _elem31;
                  _elem31 = new Exclusion();
                  _elem31.Read(iprot);
                  Success.Add(_elem31);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetExclusions_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (Exclusion _iter32 in Success)
              {
                _iter32.Write(oprot);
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

    [System.Serializable]
    public class S_IsExcluded_args : TBase
    {
      public string Path;
      public bool IsDirectory;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              IsDirectory = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_IsExcluded_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("isDirectory", TType.Bool, 2));
            oprot.WriteBool(IsDirectory);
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

    [System.Serializable]
    public class S_IsExcluded_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_IsExcluded_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_GetStatus_args : TBase
    {
      public string Path;
      public bool IsDirectory;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              IsDirectory = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_GetStatus_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("isDirectory", TType.Bool, 2));
            oprot.WriteBool(IsDirectory);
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

    [System.Serializable]
    public class S_GetStatus_result : TBase
    {
      public FileSystemItemState Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new FileSystemItemState();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetStatus_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetTransferInformation_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetTransferInformation_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetTransferInformation_result : TBase
    {
      public TransferInformation Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new TransferInformation();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetTransferInformation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetUploadQueue_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetUploadQueue_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetUploadQueue_result : TBase
    {
      public List<PathAndSize> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<PathAndSize>();
              {
                TList _list33 = iprot.ReadListBegin();
                for(int _i34 = 0; _i34 < _list33.Count; ++_i34)
                {
                  PathAndSize _elem35;
                  _elem35 = new PathAndSize();
                  _elem35.Read(iprot);
                  Success.Add(_elem35);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetUploadQueue_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (PathAndSize _iter36 in Success)
              {
                _iter36.Write(oprot);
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

    [System.Serializable]
    public class S_GetDownloadQueue_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetDownloadQueue_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetDownloadQueue_result : TBase
    {
      public List<PathAndSize> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<PathAndSize>();
              {
                TList _list37 = iprot.ReadListBegin();
                for(int _i38 = 0; _i38 < _list37.Count; ++_i38)
                {
                  PathAndSize _elem39;
                  _elem39 = new PathAndSize();
                  _elem39.Read(iprot);
                  Success.Add(_elem39);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetDownloadQueue_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (PathAndSize _iter40 in Success)
              {
                _iter40.Write(oprot);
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

    [System.Serializable]
    public class S_GetQuota_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetQuota_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetQuota_result : TBase
    {
      public Quota Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new Quota();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetQuota_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_UnlinkAccount_args : TBase
    {
      public bool SkipUnlinkMachineWhenNetworkOff;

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
            if (field.ID == 1 && field.Type == TType.Bool) {
              SkipUnlinkMachineWhenNetworkOff = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_UnlinkAccount_args"));
          {
            oprot.WriteFieldBegin(new TField("skipUnlinkMachineWhenNetworkOff", TType.Bool, 1));
            oprot.WriteBool(SkipUnlinkMachineWhenNetworkOff);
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

    [System.Serializable]
    public class S_UnlinkAccount_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UnlinkAccount_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ResetDataStore_args : TBase
    {
      public string LogMessage;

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
            if (field.ID == 1 && field.Type == TType.String) {
              LogMessage = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_ResetDataStore_args"));
          if (LogMessage != null) {
            oprot.WriteFieldBegin(new TField("logMessage", TType.String, 1));
            oprot.WriteString(LogMessage);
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

    [System.Serializable]
    public class S_ResetDataStore_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ResetDataStore_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetCompanyPolicy_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyPolicy_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetCompanyPolicy_result : TBase
    {
      public Policy Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new Policy();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyPolicy_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetBrowseSyncPointUrl_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.Struct) {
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
          oprot.WriteStructBegin(new TStruct("S_GetBrowseSyncPointUrl_args"));
          if (BrowseSyncpointDetails != null) {
            oprot.WriteFieldBegin(new TField("browseSyncpointDetails", TType.Struct, 1));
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

    [System.Serializable]
    public class S_GetBrowseSyncPointUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetBrowseSyncPointUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_GetSelectInOnlineBrowserUrl_args : TBase
    {
      public string FolderPath;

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
            if (field.ID == 1 && field.Type == TType.String) {
              FolderPath = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_GetSelectInOnlineBrowserUrl_args"));
          if (FolderPath != null) {
            oprot.WriteFieldBegin(new TField("folderPath", TType.String, 1));
            oprot.WriteString(FolderPath);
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

    [System.Serializable]
    public class S_GetSelectInOnlineBrowserUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSelectInOnlineBrowserUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_SetStorageEndpointToken_args : TBase
    {
      public byte[] StorageEndpointId;
      public string Token;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Token = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_SetStorageEndpointToken_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
            oprot.WriteFieldEnd();
          }
          if (Token != null) {
            oprot.WriteFieldBegin(new TField("token", TType.String, 2));
            oprot.WriteString(Token);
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

    [System.Serializable]
    public class S_SetStorageEndpointToken_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SetStorageEndpointToken_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetStorageEndpointToken_args : TBase
    {
      public byte[] StorageEndpointId;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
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
          oprot.WriteStructBegin(new TStruct("S_GetStorageEndpointToken_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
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

    [System.Serializable]
    public class S_GetStorageEndpointToken_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetStorageEndpointToken_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_SendExternalUserConfirmationCodeEmail_args : TBase
    {
      public byte[] StorageEndpointId;
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_SendExternalUserConfirmationCodeEmail_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
            oprot.WriteFieldEnd();
          }
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 2));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_SendExternalUserConfirmationCodeEmail_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SendExternalUserConfirmationCodeEmail_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_args : TBase
    {
      public byte[] StorageEndpointId;
      public string ConfirmationCode;
      public string Password;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              ConfirmationCode = iprot.ReadString();
            }
            else if (field.ID == 3 && field.Type == TType.String) {
              Password = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
            oprot.WriteFieldEnd();
          }
          if (ConfirmationCode != null) {
            oprot.WriteFieldBegin(new TField("confirmationCode", TType.String, 2));
            oprot.WriteString(ConfirmationCode);
            oprot.WriteFieldEnd();
          }
          if (Password != null) {
            oprot.WriteFieldBegin(new TField("password", TType.String, 3));
            oprot.WriteString(Password);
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

    [System.Serializable]
    public class S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ObtainAndSetStorageEndpointTokenViaConfirmationCode_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ObtainStorageEndpointCookie_args : TBase
    {
      public byte[] StorageEndpointId;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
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
          oprot.WriteStructBegin(new TStruct("S_ObtainStorageEndpointCookie_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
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

    [System.Serializable]
    public class S_ObtainStorageEndpointCookie_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ObtainStorageEndpointCookie_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_ValidateConfirmationCode_args : TBase
    {
      public byte[] StorageEndpointId;
      public string ConfirmationCode;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              ConfirmationCode = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_ValidateConfirmationCode_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
            oprot.WriteFieldEnd();
          }
          if (ConfirmationCode != null) {
            oprot.WriteFieldBegin(new TField("confirmationCode", TType.String, 2));
            oprot.WriteString(ConfirmationCode);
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

    [System.Serializable]
    public class S_ValidateConfirmationCode_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ValidateConfirmationCode_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_ObtainAndSetStorageEndpointTokenViaPassword_args : TBase
    {
      public byte[] StorageEndpointId;
      public string Password;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              Password = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_ObtainAndSetStorageEndpointTokenViaPassword_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
            oprot.WriteFieldEnd();
          }
          if (Password != null) {
            oprot.WriteFieldBegin(new TField("password", TType.String, 2));
            oprot.WriteString(Password);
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

    [System.Serializable]
    public class S_ObtainAndSetStorageEndpointTokenViaPassword_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ObtainAndSetStorageEndpointTokenViaPassword_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetCompanyUsersEmail_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyUsersEmail_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetCompanyUsersEmail_result : TBase
    {
      public List<string> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<string>();
              {
                TList _list41 = iprot.ReadListBegin();
                for(int _i42 = 0; _i42 < _list41.Count; ++_i42)
                {
                  string _elem43;
                  _elem43 = iprot.ReadString();
                  Success.Add(_elem43);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyUsersEmail_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.String, Success.Count));
              foreach (string _iter44 in Success)
              {
                oprot.WriteString(_iter44);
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

    [System.Serializable]
    public class S_GetCompanyGroups_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyGroups_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetCompanyGroups_result : TBase
    {
      public List<Group> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<Group>();
              {
                TList _list45 = iprot.ReadListBegin();
                for(int _i46 = 0; _i46 < _list45.Count; ++_i46)
                {
                  Group _elem47;
                  _elem47 = new Group();
                  _elem47.Read(iprot);
                  Success.Add(_elem47);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyGroups_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (Group _iter48 in Success)
              {
                _iter48.Write(oprot);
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

    [System.Serializable]
    public class S_GetCompanyGroupSuggestions_args : TBase
    {
      public string Keyword;
      public int Count;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Keyword = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Count = iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyGroupSuggestions_args"));
          if (Keyword != null) {
            oprot.WriteFieldBegin(new TField("keyword", TType.String, 1));
            oprot.WriteString(Keyword);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("count", TType.I32, 2));
            oprot.WriteI32(Count);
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

    [System.Serializable]
    public class S_GetCompanyGroupSuggestions_result : TBase
    {
      public List<Group> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<Group>();
              {
                TList _list49 = iprot.ReadListBegin();
                for(int _i50 = 0; _i50 < _list49.Count; ++_i50)
                {
                  Group _elem51;
                  _elem51 = new Group();
                  _elem51.Read(iprot);
                  Success.Add(_elem51);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyGroupSuggestions_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (Group _iter52 in Success)
              {
                _iter52.Write(oprot);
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

    [System.Serializable]
    public class S_CanMap_args : TBase
    {
      public SyncPointId SyncPointId;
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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_CanMap_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_CanMap_result : TBase
    {
      public CanMapAtPathResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new CanMapAtPathResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanMap_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_CanAdd_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_CanAdd_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_CanAdd_result : TBase
    {
      public CanMapAtPathResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new CanMapAtPathResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanAdd_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_CanShare_args : TBase
    {
      public string Path;
      public bool IsDirectory;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              IsDirectory = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_CanShare_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("isDirectory", TType.Bool, 2));
            oprot.WriteBool(IsDirectory);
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

    [System.Serializable]
    public class S_CanShare_result : TBase
    {
      public CanShareSyncPathResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new CanShareSyncPathResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanShare_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_CanShareById_args : TBase
    {
      public SyncPointId Id;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              Id = new SyncPointId();
              Id.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_CanShareById_args"));
          if (Id != null) {
            oprot.WriteFieldBegin(new TField("id", TType.Struct, 1));
            Id.Write(oprot);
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

    [System.Serializable]
    public class S_CanShareById_result : TBase
    {
      public CanShareSyncPathResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new CanShareSyncPathResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanShareById_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetDefaultStorageEndpointQuota_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetDefaultStorageEndpointQuota_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetDefaultStorageEndpointQuota_result : TBase
    {
      public Quota Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new Quota();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetDefaultStorageEndpointQuota_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetOwnedStorageEndpointsQuota_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetOwnedStorageEndpointsQuota_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetOwnedStorageEndpointsQuota_result : TBase
    {
      public List<Quota> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<Quota>();
              {
                TList _list53 = iprot.ReadListBegin();
                for(int _i54 = 0; _i54 < _list53.Count; ++_i54)
                {
                  Quota _elem55;
                  _elem55 = new Quota();
                  _elem55.Read(iprot);
                  Success.Add(_elem55);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetOwnedStorageEndpointsQuota_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (Quota _iter56 in Success)
              {
                _iter56.Write(oprot);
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

    [System.Serializable]
    public class S_GetSharedStorageEndpointsQuota_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetSharedStorageEndpointsQuota_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSharedStorageEndpointsQuota_result : TBase
    {
      public List<Quota> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<Quota>();
              {
                TList _list57 = iprot.ReadListBegin();
                for(int _i58 = 0; _i58 < _list57.Count; ++_i58)
                {
                  Quota _elem59;
                  _elem59 = new Quota();
                  _elem59.Read(iprot);
                  Success.Add(_elem59);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSharedStorageEndpointsQuota_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (Quota _iter60 in Success)
              {
                _iter60.Write(oprot);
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

    [System.Serializable]
    public class S_DisplayExcludedByAdminPolicy_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_DisplayExcludedByAdminPolicy_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayExcludedByAdminPolicy_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayExcludedByAdminPolicy_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayManage_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayManage_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayManage_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayManage_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayIncludeFile_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayIncludeFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayIncludeFile_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayIncludeFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayExcludeFolder_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayExcludeFolder_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayExcludeFolder_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayExcludeFolder_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayIncludeFolder_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayIncludeFolder_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayIncludeFolder_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayIncludeFolder_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPointFromMappedPath_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointFromMappedPath_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetSyncPointFromMappedPath_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointFromMappedPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_DisplayHelpUrl_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_DisplayHelpUrl_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayHelpUrl_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayHelpUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_HasWritePermissionAtPath_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_HasWritePermissionAtPath_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_HasWritePermissionAtPath_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_HasWritePermissionAtPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_GetCompanyUsers_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyUsers_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetCompanyUsers_result : TBase
    {
      public List<User> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<User>();
              {
                TList _list61 = iprot.ReadListBegin();
                for(int _i62 = 0; _i62 < _list61.Count; ++_i62)
                {
                  User _elem63;
                  _elem63 = new User();
                  _elem63.Read(iprot);
                  Success.Add(_elem63);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyUsers_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (User _iter64 in Success)
              {
                _iter64.Write(oprot);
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

    [System.Serializable]
    public class S_GetCompanyUserSuggestions_args : TBase
    {
      public string Keyword;
      public int Count;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Keyword = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Count = iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyUserSuggestions_args"));
          if (Keyword != null) {
            oprot.WriteFieldBegin(new TField("keyword", TType.String, 1));
            oprot.WriteString(Keyword);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("count", TType.I32, 2));
            oprot.WriteI32(Count);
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

    [System.Serializable]
    public class S_GetCompanyUserSuggestions_result : TBase
    {
      public List<UserSuggestion> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<UserSuggestion>();
              {
                TList _list65 = iprot.ReadListBegin();
                for(int _i66 = 0; _i66 < _list65.Count; ++_i66)
                {
                  UserSuggestion _elem67;
                  _elem67 = new UserSuggestion();
                  _elem67.Read(iprot);
                  Success.Add(_elem67);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetCompanyUserSuggestions_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (UserSuggestion _iter68 in Success)
              {
                _iter68.Write(oprot);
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

    [System.Serializable]
    public class S_GetSyncPointForPath_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointForPath_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetSyncPointForPath_result : TBase
    {
      public NullableSyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new NullableSyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointForPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetSyncPointByShortcutPath_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointByShortcutPath_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetSyncPointByShortcutPath_result : TBase
    {
      public NullableSyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new NullableSyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointByShortcutPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_CanUnmapSyncPoint_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_CanUnmapSyncPoint_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_CanUnmapSyncPoint_result : TBase
    {
      public CanUnmap Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanUnmap)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanUnmapSyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_DisplayStartupUI_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_DisplayStartupUI_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayStartupUI_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayStartupUI_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetDescendentsForSyncPoint_args : TBase
    {
      public SyncPointId ParentSyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              ParentSyncPointId = new SyncPointId();
              ParentSyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_GetDescendentsForSyncPoint_args"));
          if (ParentSyncPointId != null) {
            oprot.WriteFieldBegin(new TField("parentSyncPointId", TType.Struct, 1));
            ParentSyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_GetDescendentsForSyncPoint_result : TBase
    {
      public List<SyncPoint> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<SyncPoint>();
              {
                TList _list69 = iprot.ReadListBegin();
                for(int _i70 = 0; _i70 < _list69.Count; ++_i70)
                {
                  SyncPoint _elem71;
                  _elem71 = new SyncPoint();
                  _elem71.Read(iprot);
                  Success.Add(_elem71);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetDescendentsForSyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (SyncPoint _iter72 in Success)
              {
                _iter72.Write(oprot);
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

    [System.Serializable]
    public class S_GetExplicitlyMappedDescendentsForSyncPoint_args : TBase
    {
      public SyncPointId ParentSyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              ParentSyncPointId = new SyncPointId();
              ParentSyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_GetExplicitlyMappedDescendentsForSyncPoint_args"));
          if (ParentSyncPointId != null) {
            oprot.WriteFieldBegin(new TField("parentSyncPointId", TType.Struct, 1));
            ParentSyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_GetExplicitlyMappedDescendentsForSyncPoint_result : TBase
    {
      public List<SyncPoint> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<SyncPoint>();
              {
                TList _list73 = iprot.ReadListBegin();
                for(int _i74 = 0; _i74 < _list73.Count; ++_i74)
                {
                  SyncPoint _elem75;
                  _elem75 = new SyncPoint();
                  _elem75.Read(iprot);
                  Success.Add(_elem75);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetExplicitlyMappedDescendentsForSyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (SyncPoint _iter76 in Success)
              {
                _iter76.Write(oprot);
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

    [System.Serializable]
    public class S_GetInUseState_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetInUseState_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetInUseState_result : TBase
    {
      public InUseState Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (InUseState)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetInUseState_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_GetDordalorDrivePath_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetDordalorDrivePath_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetDordalorDrivePath_result : TBase
    {
      public NullableString Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new NullableString();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetDordalorDrivePath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetDordalorDriveState_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetDordalorDriveState_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetDordalorDriveState_result : TBase
    {
      public DriveState Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (DriveState)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetDordalorDriveState_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_GetDordalorEntryFolderPath_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetDordalorEntryFolderPath_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetDordalorEntryFolderPath_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetDordalorEntryFolderPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_SetDriveCacheSize_args : TBase
    {
      public long CacheSizeInBytes;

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
              CacheSizeInBytes = iprot.ReadI64();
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
          oprot.WriteStructBegin(new TStruct("S_SetDriveCacheSize_args"));
          {
            oprot.WriteFieldBegin(new TField("cacheSizeInBytes", TType.I64, 1));
            oprot.WriteI64(CacheSizeInBytes);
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

    [System.Serializable]
    public class S_SetDriveCacheSize_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SetDriveCacheSize_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPointPath_args : TBase
    {
      public SyncPointId SyncPointId;
      public string ParentPath;
      public string UserSelectedName;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              ParentPath = iprot.ReadString();
            }
            else if (field.ID == 3 && field.Type == TType.String) {
              UserSelectedName = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointPath_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (ParentPath != null) {
            oprot.WriteFieldBegin(new TField("parentPath", TType.String, 2));
            oprot.WriteString(ParentPath);
            oprot.WriteFieldEnd();
          }
          if (UserSelectedName != null) {
            oprot.WriteFieldBegin(new TField("userSelectedName", TType.String, 3));
            oprot.WriteString(UserSelectedName);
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

    [System.Serializable]
    public class S_GetSyncPointPath_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_SetFavorite_args : TBase
    {
      public string Path;
      public bool Enabled;
      public bool IsDirectory;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              Enabled = iprot.ReadBool();
            }
            else if (field.ID == 3 && field.Type == TType.Bool) {
              IsDirectory = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_SetFavorite_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("enabled", TType.Bool, 2));
            oprot.WriteBool(Enabled);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("isDirectory", TType.Bool, 3));
            oprot.WriteBool(IsDirectory);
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

    [System.Serializable]
    public class S_SetFavorite_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SetFavorite_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_SetAvailableOfflineWithConfirmation_args : TBase
    {
      public string Path;
      public bool Enabled;
      public bool IsDirectory;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              Enabled = iprot.ReadBool();
            }
            else if (field.ID == 3 && field.Type == TType.Bool) {
              IsDirectory = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_SetAvailableOfflineWithConfirmation_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("enabled", TType.Bool, 2));
            oprot.WriteBool(Enabled);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("isDirectory", TType.Bool, 3));
            oprot.WriteBool(IsDirectory);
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

    [System.Serializable]
    public class S_SetAvailableOfflineWithConfirmation_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SetAvailableOfflineWithConfirmation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayCanNotFavorite_args : TBase
    {
      public string Path;
      public CanNotFavoriteReason Reason;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Reason = (CanNotFavoriteReason)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotFavorite_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("reason", TType.I32, 2));
            oprot.WriteI32((int)Reason);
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

    [System.Serializable]
    public class S_DisplayCanNotFavorite_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayCanNotFavorite_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayFavoriteLowFreeSpace_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayFavoriteLowFreeSpace_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayFavoriteLowFreeSpace_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayFavoriteLowFreeSpace_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayNotPartOfASyncPoint_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayNotPartOfASyncPoint_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayNotPartOfASyncPoint_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayNotPartOfASyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_LoadRegionalOrchestrationLayersDuringInstallation_args : TBase
    {
      public string Email;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Email = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_LoadRegionalOrchestrationLayersDuringInstallation_args"));
          if (Email != null) {
            oprot.WriteFieldBegin(new TField("email", TType.String, 1));
            oprot.WriteString(Email);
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

    [System.Serializable]
    public class S_LoadRegionalOrchestrationLayersDuringInstallation_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_LoadRegionalOrchestrationLayersDuringInstallation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPointsInitializedStatus_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointsInitializedStatus_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPointsInitializedStatus_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointsInitializedStatus_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_GetLocalStorageSpaceInfo_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetLocalStorageSpaceInfo_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetLocalStorageSpaceInfo_result : TBase
    {
      public LocalStorageSpaceInfo Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new LocalStorageSpaceInfo();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetLocalStorageSpaceInfo_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_ClearFavorites_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_ClearFavorites_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ClearFavorites_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ClearFavorites_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ClearDriveCache_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_ClearDriveCache_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ClearDriveCache_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ClearDriveCache_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetTrackedItemSize_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetTrackedItemSize_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetTrackedItemSize_result : TBase
    {
      public long Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I64) {
              Success = iprot.ReadI64();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetTrackedItemSize_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I64, 0));
            oprot.WriteI64(Success);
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

    [System.Serializable]
    public class S_RetryConnecting_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_RetryConnecting_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_RetryConnecting_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_RetryConnecting_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetProtectionStatus_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetProtectionStatus_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetProtectionStatus_result : TBase
    {
      public List<PolicyProtectionStatus> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<PolicyProtectionStatus>();
              {
                TList _list77 = iprot.ReadListBegin();
                for(int _i78 = 0; _i78 < _list77.Count; ++_i78)
                {
                  PolicyProtectionStatus _elem79;
                  _elem79 = new PolicyProtectionStatus();
                  _elem79.Read(iprot);
                  Success.Add(_elem79);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetProtectionStatus_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (PolicyProtectionStatus _iter80 in Success)
              {
                _iter80.Write(oprot);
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

    [System.Serializable]
    public class S_CanAcceptFolderShare_args : TBase
    {
      public string Path;
      public string RecipientEmail;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              RecipientEmail = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_CanAcceptFolderShare_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          if (RecipientEmail != null) {
            oprot.WriteFieldBegin(new TField("recipientEmail", TType.String, 2));
            oprot.WriteString(RecipientEmail);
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

    [System.Serializable]
    public class S_CanAcceptFolderShare_result : TBase
    {
      public CanAcceptFolderShareStatus Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanAcceptFolderShareStatus)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanAcceptFolderShare_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_CanAcceptSyncPointShare_args : TBase
    {
      public SyncPointId SyncPointId;
      public string RecipientEmail;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              RecipientEmail = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_CanAcceptSyncPointShare_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (RecipientEmail != null) {
            oprot.WriteFieldBegin(new TField("recipientEmail", TType.String, 2));
            oprot.WriteString(RecipientEmail);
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

    [System.Serializable]
    public class S_CanAcceptSyncPointShare_result : TBase
    {
      public CanAcceptFolderShareStatus Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanAcceptFolderShareStatus)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanAcceptSyncPointShare_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_CanAcceptLinkShare_args : TBase
    {
      public string Path;
      public string RecipientEmail;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              RecipientEmail = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_CanAcceptLinkShare_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          if (RecipientEmail != null) {
            oprot.WriteFieldBegin(new TField("recipientEmail", TType.String, 2));
            oprot.WriteString(RecipientEmail);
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

    [System.Serializable]
    public class S_CanAcceptLinkShare_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanAcceptLinkShare_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_RefreshStorageEndpointSet_args : TBase
    {
      public bool GetNow;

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
            if (field.ID == 1 && field.Type == TType.Bool) {
              GetNow = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_RefreshStorageEndpointSet_args"));
          {
            oprot.WriteFieldBegin(new TField("getNow", TType.Bool, 1));
            oprot.WriteBool(GetNow);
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

    [System.Serializable]
    public class S_RefreshStorageEndpointSet_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_RefreshStorageEndpointSet_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_SetStorageEndpointCertificate_args : TBase
    {
      public byte[] StorageEndpointId;
      public string CertificateThumbprint;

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
            if (field.ID == 1 && field.Type == TType.String) {
              StorageEndpointId = iprot.ReadBinary();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              CertificateThumbprint = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_SetStorageEndpointCertificate_args"));
          if (StorageEndpointId != null) {
            oprot.WriteFieldBegin(new TField("storageEndpointId", TType.String, 1));
            oprot.WriteBinary(StorageEndpointId);
            oprot.WriteFieldEnd();
          }
          if (CertificateThumbprint != null) {
            oprot.WriteFieldBegin(new TField("certificateThumbprint", TType.String, 2));
            oprot.WriteString(CertificateThumbprint);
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

    [System.Serializable]
    public class S_SetStorageEndpointCertificate_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SetStorageEndpointCertificate_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_IsSyncPointUploading_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_IsSyncPointUploading_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_IsSyncPointUploading_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_IsSyncPointUploading_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_UnMapSyncPointWithConfirmation_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_UnMapSyncPointWithConfirmation_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_UnMapSyncPointWithConfirmation_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UnMapSyncPointWithConfirmation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_BrowseSyncPointOnlineById_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_BrowseSyncPointOnlineById_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_BrowseSyncPointOnlineById_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_BrowseSyncPointOnlineById_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_BrowseSyncPointOnlineByPath_args : TBase
    {
      public string ShortcutOrFolderPath;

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
            if (field.ID == 1 && field.Type == TType.String) {
              ShortcutOrFolderPath = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_BrowseSyncPointOnlineByPath_args"));
          if (ShortcutOrFolderPath != null) {
            oprot.WriteFieldBegin(new TField("shortcutOrFolderPath", TType.String, 1));
            oprot.WriteString(ShortcutOrFolderPath);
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

    [System.Serializable]
    public class S_BrowseSyncPointOnlineByPath_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_BrowseSyncPointOnlineByPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_DisplayMapSyncPointUI_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayMapSyncPointUI_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_DisplayMapSyncPointUI_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayMapSyncPointUI_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayDeleteSyncPointUI_args : TBase
    {
      public string ShortcutOrFolderPath;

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
            if (field.ID == 1 && field.Type == TType.String) {
              ShortcutOrFolderPath = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_DisplayDeleteSyncPointUI_args"));
          if (ShortcutOrFolderPath != null) {
            oprot.WriteFieldBegin(new TField("shortcutOrFolderPath", TType.String, 1));
            oprot.WriteString(ShortcutOrFolderPath);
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

    [System.Serializable]
    public class S_DisplayDeleteSyncPointUI_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayDeleteSyncPointUI_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_CanDeleteSyncPoint_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_CanDeleteSyncPoint_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_CanDeleteSyncPoint_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanDeleteSyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_CanDeleteSyncPointByPath_args : TBase
    {
      public string ShortcutOrFolderPath;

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
            if (field.ID == 1 && field.Type == TType.String) {
              ShortcutOrFolderPath = iprot.ReadString();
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
          oprot.WriteStructBegin(new TStruct("S_CanDeleteSyncPointByPath_args"));
          if (ShortcutOrFolderPath != null) {
            oprot.WriteFieldBegin(new TField("shortcutOrFolderPath", TType.String, 1));
            oprot.WriteString(ShortcutOrFolderPath);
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

    [System.Serializable]
    public class S_CanDeleteSyncPointByPath_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanDeleteSyncPointByPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_CanDeleteLocalFolder_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_CanDeleteLocalFolder_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_CanDeleteLocalFolder_result : TBase
    {
      public CanDeleteLocalFolderResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanDeleteLocalFolderResult)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanDeleteLocalFolder_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_ShouldShowDataLossNotification_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_ShouldShowDataLossNotification_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_ShouldShowDataLossNotification_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ShouldShowDataLossNotification_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_IsSyncPointMappingAllowed_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_IsSyncPointMappingAllowed_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_IsSyncPointMappingAllowed_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_IsSyncPointMappingAllowed_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_EndObservingFolderInShell_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_EndObservingFolderInShell_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_EndObservingFolderInShell_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_EndObservingFolderInShell_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_TryGetSyncPointParticipants_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_TryGetSyncPointParticipants_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_TryGetSyncPointParticipants_result : TBase
    {
      public CanViewParticipantsMessage Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new CanViewParticipantsMessage();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_TryGetSyncPointParticipants_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetBandwidthProfile_args : TBase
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
          oprot.WriteStructBegin(new TStruct("S_GetBandwidthProfile_args"));
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetBandwidthProfile_result : TBase
    {
      public BandwidthProfile Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new BandwidthProfile();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetBandwidthProfile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_UpdateSyncPointResharingSettings_args : TBase
    {
      public SyncPointId SyncPointId;
      public SyncPointResharingPermission Permission;
      public bool NotifyOnReshare;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Permission = (SyncPointResharingPermission)iprot.ReadI32();
            }
            else if (field.ID == 3 && field.Type == TType.Bool) {
              NotifyOnReshare = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_UpdateSyncPointResharingSettings_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("permission", TType.I32, 2));
            oprot.WriteI32((int)Permission);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("notifyOnReshare", TType.Bool, 3));
            oprot.WriteBool(NotifyOnReshare);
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

    [System.Serializable]
    public class S_UpdateSyncPointResharingSettings_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UpdateSyncPointResharingSettings_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetOpenFileInOfficeOnlineUrl_args : TBase
    {
      public string Path;
      public WopiOpenFileAction Action;
      public WopiFileLockCase FileLockCase;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Action = (WopiOpenFileAction)iprot.ReadI32();
            }
            else if (field.ID == 3 && field.Type == TType.I32) {
              FileLockCase = (WopiFileLockCase)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_GetOpenFileInOfficeOnlineUrl_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("action", TType.I32, 2));
            oprot.WriteI32((int)Action);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("fileLockCase", TType.I32, 3));
            oprot.WriteI32((int)FileLockCase);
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

    [System.Serializable]
    public class S_GetOpenFileInOfficeOnlineUrl_result : TBase
    {
      public string Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
              Success = iprot.ReadString();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetOpenFileInOfficeOnlineUrl_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.String, 0));
            oprot.WriteString(Success);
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

    [System.Serializable]
    public class S_CanOpenFileInOfficeOnline_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_CanOpenFileInOfficeOnline_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_CanOpenFileInOfficeOnline_result : TBase
    {
      public CanOpenFileInOfficeOnlineResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanOpenFileInOfficeOnlineResult)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanOpenFileInOfficeOnline_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_OpenFileInOfficeOnline_args : TBase
    {
      public string Path;
      public WopiOpenFileAction Action;
      public WopiFileLockCase WopiFileLockCase;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Action = (WopiOpenFileAction)iprot.ReadI32();
            }
            else if (field.ID == 3 && field.Type == TType.I32) {
              WopiFileLockCase = (WopiFileLockCase)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_OpenFileInOfficeOnline_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("action", TType.I32, 2));
            oprot.WriteI32((int)Action);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("wopiFileLockCase", TType.I32, 3));
            oprot.WriteI32((int)WopiFileLockCase);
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

    [System.Serializable]
    public class S_OpenFileInOfficeOnline_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_OpenFileInOfficeOnline_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_RequestOpenFileInOfficeOnline_args : TBase
    {
      public string Path;
      public WopiOpenFileAction Action;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Action = (WopiOpenFileAction)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_RequestOpenFileInOfficeOnline_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("action", TType.I32, 2));
            oprot.WriteI32((int)Action);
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

    [System.Serializable]
    public class S_RequestOpenFileInOfficeOnline_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_RequestOpenFileInOfficeOnline_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayManageParticipants_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayManageParticipants_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayManageParticipants_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayManageParticipants_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_CheckCanManageParticipants_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_CheckCanManageParticipants_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_CheckCanManageParticipants_result : TBase
    {
      public CanShareSyncPathStatus Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanShareSyncPathStatus)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CheckCanManageParticipants_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_CheckCanManageSyncPointParticipants_args : TBase
    {
      public SyncPointId SyncPointId;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_CheckCanManageSyncPointParticipants_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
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

    [System.Serializable]
    public class S_CheckCanManageSyncPointParticipants_result : TBase
    {
      public CanShareSyncPathStatus Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanShareSyncPathStatus)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CheckCanManageSyncPointParticipants_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_CloseFileInOffice_args : TBase
    {
      public string Path;
      public bool CloseAppIfNoOpenFiles;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              CloseAppIfNoOpenFiles = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_CloseFileInOffice_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("closeAppIfNoOpenFiles", TType.Bool, 2));
            oprot.WriteBool(CloseAppIfNoOpenFiles);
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

    [System.Serializable]
    public class S_CloseFileInOffice_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CloseFileInOffice_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_ShareFolder_args : TBase
    {
      public string FolderPath;
      public List<Participant> Participants;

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
            if (field.ID == 1 && field.Type == TType.String) {
              FolderPath = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              Participants = new List<Participant>();
              {
                TList _list81 = iprot.ReadListBegin();
                for(int _i82 = 0; _i82 < _list81.Count; ++_i82)
                {
                  Participant _elem83;
                  _elem83 = new Participant();
                  _elem83.Read(iprot);
                  Participants.Add(_elem83);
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
          oprot.WriteStructBegin(new TStruct("S_ShareFolder_args"));
          if (FolderPath != null) {
            oprot.WriteFieldBegin(new TField("folderPath", TType.String, 1));
            oprot.WriteString(FolderPath);
            oprot.WriteFieldEnd();
          }
          if (Participants != null) {
            oprot.WriteFieldBegin(new TField("participants", TType.List, 2));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Participants.Count));
              foreach (Participant _iter84 in Participants)
              {
                _iter84.Write(oprot);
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

    [System.Serializable]
    public class S_ShareFolder_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ShareFolder_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_ShareSyncPoint_args : TBase
    {
      public SyncPointId SyncPointId;
      public List<Participant> Participants;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              SyncPointId = new SyncPointId();
              SyncPointId.Read(iprot);
            }
            else if (field.ID == 2 && field.Type == TType.List) {
              Participants = new List<Participant>();
              {
                TList _list85 = iprot.ReadListBegin();
                for(int _i86 = 0; _i86 < _list85.Count; ++_i86)
                {
                  Participant _elem87;
                  _elem87 = new Participant();
                  _elem87.Read(iprot);
                  Participants.Add(_elem87);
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
          oprot.WriteStructBegin(new TStruct("S_ShareSyncPoint_args"));
          if (SyncPointId != null) {
            oprot.WriteFieldBegin(new TField("syncPointId", TType.Struct, 1));
            SyncPointId.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (Participants != null) {
            oprot.WriteFieldBegin(new TField("participants", TType.List, 2));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Participants.Count));
              foreach (Participant _iter88 in Participants)
              {
                _iter88.Write(oprot);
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

    [System.Serializable]
    public class S_ShareSyncPoint_result : TBase
    {
      public SyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new SyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_ShareSyncPoint_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetImmediateSyncPointForPath_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetImmediateSyncPointForPath_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetImmediateSyncPointForPath_result : TBase
    {
      public NullableSyncPoint Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new NullableSyncPoint();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetImmediateSyncPointForPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_CanLockFile_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_CanLockFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_CanLockFile_result : TBase
    {
      public CanChangeFileLock Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanChangeFileLock)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanLockFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_CanUnlockFile_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_CanUnlockFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_CanUnlockFile_result : TBase
    {
      public CanChangeFileLock Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanChangeFileLock)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanUnlockFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_CanUpdateFileLock_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_CanUpdateFileLock_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_CanUpdateFileLock_result : TBase
    {
      public CanChangeFileLock Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (CanChangeFileLock)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_CanUpdateFileLock_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_DisplayLockFileDialog_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayLockFileDialog_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayLockFileDialog_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayLockFileDialog_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_RequestUnlockFile_args : TBase
    {
      public string Path;
      public FileLockTriggeringAction TriggeringAction;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              TriggeringAction = (FileLockTriggeringAction)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_RequestUnlockFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("triggeringAction", TType.I32, 2));
            oprot.WriteI32((int)TriggeringAction);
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

    [System.Serializable]
    public class S_RequestUnlockFile_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_RequestUnlockFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_DisplayLockSettingsDialog_args : TBase
    {
      public string Path;
      public FileLock FileLock;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              FileLock = new FileLock();
              FileLock.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayLockSettingsDialog_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          if (FileLock != null) {
            oprot.WriteFieldBegin(new TField("fileLock", TType.Struct, 2));
            FileLock.Write(oprot);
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

    [System.Serializable]
    public class S_DisplayLockSettingsDialog_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayLockSettingsDialog_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_LockFile_args : TBase
    {
      public string Path;
      public long LockDuration;
      public FileLockTriggeringAction TriggeringAction;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I64) {
              LockDuration = iprot.ReadI64();
            }
            else if (field.ID == 3 && field.Type == TType.I32) {
              TriggeringAction = (FileLockTriggeringAction)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_LockFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("lockDuration", TType.I64, 2));
            oprot.WriteI64(LockDuration);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("triggeringAction", TType.I32, 3));
            oprot.WriteI32((int)TriggeringAction);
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

    [System.Serializable]
    public class S_LockFile_result : TBase
    {
      public FileLock Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new FileLock();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_LockFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetFileLock_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetFileLock_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetFileLock_result : TBase
    {
      public FileLock Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new FileLock();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetFileLock_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_UpdateFileLock_args : TBase
    {
      public string Path;
      public long LockDuration;
      public FileLockTriggeringAction TriggeringAction;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I64) {
              LockDuration = iprot.ReadI64();
            }
            else if (field.ID == 3 && field.Type == TType.I32) {
              TriggeringAction = (FileLockTriggeringAction)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_UpdateFileLock_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("lockDuration", TType.I64, 2));
            oprot.WriteI64(LockDuration);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("triggeringAction", TType.I32, 3));
            oprot.WriteI32((int)TriggeringAction);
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

    [System.Serializable]
    public class S_UpdateFileLock_result : TBase
    {
      public FileLock Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new FileLock();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UpdateFileLock_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_UnlockFile_args : TBase
    {
      public string Path;
      public FileLockTriggeringAction TriggeringAction;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              TriggeringAction = (FileLockTriggeringAction)iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_UnlockFile_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("triggeringAction", TType.I32, 2));
            oprot.WriteI32((int)TriggeringAction);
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

    [System.Serializable]
    public class S_UnlockFile_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_UnlockFile_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_TryGetCachedFileLock_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_TryGetCachedFileLock_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_TryGetCachedFileLock_result : TBase
    {
      public TryGetFileLockResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new TryGetFileLockResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_TryGetCachedFileLock_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetFileLockOrigin_args : TBase
    {
      public FileLock FileLock;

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
            if (field.ID == 1 && field.Type == TType.Struct) {
              FileLock = new FileLock();
              FileLock.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_GetFileLockOrigin_args"));
          if (FileLock != null) {
            oprot.WriteFieldBegin(new TField("fileLock", TType.Struct, 1));
            FileLock.Write(oprot);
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

    [System.Serializable]
    public class S_GetFileLockOrigin_result : TBase
    {
      public FileLockOrigin Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.I32) {
              Success = (FileLockOrigin)iprot.ReadI32();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetFileLockOrigin_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.I32, 0));
            oprot.WriteI32((int)Success);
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

    [System.Serializable]
    public class S_SetShowLinksToSubFolderSharesInDriveSetting_args : TBase
    {
      public bool SetShowLinksToSubFolderSharesInDrive;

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
            if (field.ID == 1 && field.Type == TType.Bool) {
              SetShowLinksToSubFolderSharesInDrive = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_SetShowLinksToSubFolderSharesInDriveSetting_args"));
          {
            oprot.WriteFieldBegin(new TField("setShowLinksToSubFolderSharesInDrive", TType.Bool, 1));
            oprot.WriteBool(SetShowLinksToSubFolderSharesInDrive);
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

    [System.Serializable]
    public class S_SetShowLinksToSubFolderSharesInDriveSetting_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SetShowLinksToSubFolderSharesInDriveSetting_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_SwitchToLatestVersion_args : TBase
    {
      public string Path;
      public bool ShouldSaveLocalChanges;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Bool) {
              ShouldSaveLocalChanges = iprot.ReadBool();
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
          oprot.WriteStructBegin(new TStruct("S_SwitchToLatestVersion_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("shouldSaveLocalChanges", TType.Bool, 2));
            oprot.WriteBool(ShouldSaveLocalChanges);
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

    [System.Serializable]
    public class S_SwitchToLatestVersion_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_SwitchToLatestVersion_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_FindLocalFileInUse_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_FindLocalFileInUse_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_FindLocalFileInUse_result : TBase
    {
      public FileInUse Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new FileInUse();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_FindLocalFileInUse_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetFileInUseInformation_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetFileInUseInformation_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetFileInUseInformation_result : TBase
    {
      public List<FileInUse> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<FileInUse>();
              {
                TList _list89 = iprot.ReadListBegin();
                for(int _i90 = 0; _i90 < _list89.Count; ++_i90)
                {
                  FileInUse _elem91;
                  _elem91 = new FileInUse();
                  _elem91.Read(iprot);
                  Success.Add(_elem91);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetFileInUseInformation_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (FileInUse _iter92 in Success)
              {
                _iter92.Write(oprot);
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

    [System.Serializable]
    public class S_TryGetUserById_args : TBase
    {
      public int RegionalOrchestrationLayerId;
      public byte[] UserId;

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
            if (field.ID == 1 && field.Type == TType.I32) {
              RegionalOrchestrationLayerId = iprot.ReadI32();
            }
            else if (field.ID == 2 && field.Type == TType.String) {
              UserId = iprot.ReadBinary();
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
          oprot.WriteStructBegin(new TStruct("S_TryGetUserById_args"));
          {
            oprot.WriteFieldBegin(new TField("regionalOrchestrationLayerId", TType.I32, 1));
            oprot.WriteI32(RegionalOrchestrationLayerId);
            oprot.WriteFieldEnd();
          }
          if (UserId != null) {
            oprot.WriteFieldBegin(new TField("userId", TType.String, 2));
            oprot.WriteBinary(UserId);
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

    [System.Serializable]
    public class S_TryGetUserById_result : TBase
    {
      public TryGetUserResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new TryGetUserResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_TryGetUserById_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_GetUsersById_args : TBase
    {
      public List<byte[]> UserIds;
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
            if (field.ID == 1 && field.Type == TType.List) {
              UserIds = new List<byte[]>();
              {
                TList _list93 = iprot.ReadListBegin();
                for(int _i94 = 0; _i94 < _list93.Count; ++_i94)
                {
                  byte[] _elem95;
                  _elem95 = iprot.ReadBinary();
                  UserIds.Add(_elem95);
                }
                iprot.ReadListEnd();
              }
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
          oprot.WriteStructBegin(new TStruct("S_GetUsersById_args"));
          if (UserIds != null) {
            oprot.WriteFieldBegin(new TField("userIds", TType.List, 1));
            {
              oprot.WriteListBegin(new TList(TType.String, UserIds.Count));
              foreach (byte[] _iter96 in UserIds)
              {
                oprot.WriteBinary(_iter96);
              }
              oprot.WriteListEnd();
            }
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

    [System.Serializable]
    public class S_GetUsersById_result : TBase
    {
      public List<User> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<User>();
              {
                TList _list97 = iprot.ReadListBegin();
                for(int _i98 = 0; _i98 < _list97.Count; ++_i98)
                {
                  User _elem99;
                  _elem99 = new User();
                  _elem99.Read(iprot);
                  Success.Add(_elem99);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetUsersById_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (User _iter100 in Success)
              {
                _iter100.Write(oprot);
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

    [System.Serializable]
    public class S_GetAvatars_args : TBase
    {
      public List<string> Emails;
      public int Size;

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
            if (field.ID == 1 && field.Type == TType.List) {
              Emails = new List<string>();
              {
                TList _list101 = iprot.ReadListBegin();
                for(int _i102 = 0; _i102 < _list101.Count; ++_i102)
                {
                  string _elem103;
                  _elem103 = iprot.ReadString();
                  Emails.Add(_elem103);
                }
                iprot.ReadListEnd();
              }
            }
            else if (field.ID == 2 && field.Type == TType.I32) {
              Size = iprot.ReadI32();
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
          oprot.WriteStructBegin(new TStruct("S_GetAvatars_args"));
          if (Emails != null) {
            oprot.WriteFieldBegin(new TField("emails", TType.List, 1));
            {
              oprot.WriteListBegin(new TList(TType.String, Emails.Count));
              foreach (string _iter104 in Emails)
              {
                oprot.WriteString(_iter104);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          {
            oprot.WriteFieldBegin(new TField("size", TType.I32, 2));
            oprot.WriteI32(Size);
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

    [System.Serializable]
    public class S_GetAvatars_result : TBase
    {
      public List<AvatarResult> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<AvatarResult>();
              {
                TList _list105 = iprot.ReadListBegin();
                for(int _i106 = 0; _i106 < _list105.Count; ++_i106)
                {
                  AvatarResult _elem107;
                  _elem107 = new AvatarResult();
                  _elem107.Read(iprot);
                  Success.Add(_elem107);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetAvatars_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (AvatarResult _iter108 in Success)
              {
                _iter108.Write(oprot);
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

    [System.Serializable]
    public class S_IsFileInCache_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_IsFileInCache_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_IsFileInCache_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_IsFileInCache_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_GetFileInUseToSwitchVersion_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_GetFileInUseToSwitchVersion_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_GetFileInUseToSwitchVersion_result : TBase
    {
      public FileInUse Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new FileInUse();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetFileInUseToSwitchVersion_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_FileHasRemoteEdits_args : TBase
    {
      public string Path;
      public NullableI64 FileinUseVersionId;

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
            if (field.ID == 1 && field.Type == TType.String) {
              Path = iprot.ReadString();
            }
            else if (field.ID == 2 && field.Type == TType.Struct) {
              FileinUseVersionId = new NullableI64();
              FileinUseVersionId.Read(iprot);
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
          oprot.WriteStructBegin(new TStruct("S_FileHasRemoteEdits_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
            oprot.WriteString(Path);
            oprot.WriteFieldEnd();
          }
          if (FileinUseVersionId != null) {
            oprot.WriteFieldBegin(new TField("fileinUseVersionId", TType.Struct, 2));
            FileinUseVersionId.Write(oprot);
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

    [System.Serializable]
    public class S_FileHasRemoteEdits_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_FileHasRemoteEdits_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_DisplayMigrateLocalFolderToSyncDriveDialog_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_DisplayMigrateLocalFolderToSyncDriveDialog_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_DisplayMigrateLocalFolderToSyncDriveDialog_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_DisplayMigrateLocalFolderToSyncDriveDialog_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_TryGetSyncPointByShortcutOrFolderPath_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_TryGetSyncPointByShortcutOrFolderPath_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_TryGetSyncPointByShortcutOrFolderPath_result : TBase
    {
      public TryGetSyncPointByShortcutOrFolderPathResult Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Struct) {
              Success = new TryGetSyncPointByShortcutOrFolderPathResult();
              Success.Read(iprot);
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_TryGetSyncPointByShortcutOrFolderPath_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.Struct, 0));
            Success.Write(oprot);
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

    [System.Serializable]
    public class S_MigrateFolderToSyncDrive_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_MigrateFolderToSyncDrive_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_MigrateFolderToSyncDrive_result : TBase
    {
      public global::Thrift.TException Exception;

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
            if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_MigrateFolderToSyncDrive_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    [System.Serializable]
    public class S_GetSyncPointsWithOpenedFiles_args : TBase
    {
      public List<SyncPoint> SyncPoints;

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
            if (field.ID == 1 && field.Type == TType.List) {
              SyncPoints = new List<SyncPoint>();
              {
                TList _list109 = iprot.ReadListBegin();
                for(int _i110 = 0; _i110 < _list109.Count; ++_i110)
                {
                  SyncPoint _elem111;
                  _elem111 = new SyncPoint();
                  _elem111.Read(iprot);
                  SyncPoints.Add(_elem111);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointsWithOpenedFiles_args"));
          if (SyncPoints != null) {
            oprot.WriteFieldBegin(new TField("syncPoints", TType.List, 1));
            {
              oprot.WriteListBegin(new TList(TType.Struct, SyncPoints.Count));
              foreach (SyncPoint _iter112 in SyncPoints)
              {
                _iter112.Write(oprot);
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

    [System.Serializable]
    public class S_GetSyncPointsWithOpenedFiles_result : TBase
    {
      public List<SyncPoint> Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.List) {
              Success = new List<SyncPoint>();
              {
                TList _list113 = iprot.ReadListBegin();
                for(int _i114 = 0; _i114 < _list113.Count; ++_i114)
                {
                  SyncPoint _elem115;
                  _elem115 = new SyncPoint();
                  _elem115.Read(iprot);
                  Success.Add(_elem115);
                }
                iprot.ReadListEnd();
              }
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_GetSyncPointsWithOpenedFiles_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null && Success != null) {
            oprot.WriteFieldBegin(new TField("success", TType.List, 0));
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (SyncPoint _iter116 in Success)
              {
                _iter116.Write(oprot);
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

    [System.Serializable]
    public class S_HasDirectoryExcludedFiles_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_HasDirectoryExcludedFiles_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_HasDirectoryExcludedFiles_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_HasDirectoryExcludedFiles_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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

    [System.Serializable]
    public class S_HasDirectoryOpenFiles_args : TBase
    {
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
            if (field.ID == 1 && field.Type == TType.String) {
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
          oprot.WriteStructBegin(new TStruct("S_HasDirectoryOpenFiles_args"));
          if (Path != null) {
            oprot.WriteFieldBegin(new TField("path", TType.String, 1));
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

    [System.Serializable]
    public class S_HasDirectoryOpenFiles_result : TBase
    {
      public bool Success;
      public bool HasSuccess;
      public global::Thrift.TException Exception;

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
            if (field.ID == 0 && field.Type == TType.Bool) {
              Success = iprot.ReadBool();
              HasSuccess = true;
            }
            else if (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);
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
          oprot.WriteStructBegin(new TStruct("S_HasDirectoryOpenFiles_result"));
          if (Exception != null) Throws.Write(oprot, Exception);
          if (Exception == null) {
            oprot.WriteFieldBegin(new TField("success", TType.Bool, 0));
            oprot.WriteBool(Success);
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
  }
}
