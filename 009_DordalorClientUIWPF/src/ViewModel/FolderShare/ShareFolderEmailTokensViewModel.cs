using System.Linq;
using System.Threading.Tasks;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    /// <summary>
    /// Email recipient picker of the share-folder window. A recipient is valid when the sync
    /// service says it can accept the folder (by path) or the sync point (by id) with the
    /// permission being granted. ShareFolderViewModel makes it.
    /// </summary>
    public class ShareFolderEmailTokensViewModel : EmailTokensViewModelBase
    {
        private readonly SyncPointId syncPointId;
        private SharingPermission desiredSharingPermission;

        public ShareFolderEmailTokensViewModel(UILocator uiLocator, ServiceLocator serviceLocator, bool allowExternalUsers,
            string folderPath, SharingPermission sharingPermission, bool warnSSOExternalUsers)
            : base(uiLocator, serviceLocator, allowExternalUsers, warnSSOExternalUsers)
        {
            FolderPath = folderPath;
            desiredSharingPermission = sharingPermission;
        }

        public ShareFolderEmailTokensViewModel(UILocator uiLocator, ServiceLocator serviceLocator, bool allowExternalUsers,
            SyncPointId syncPointId, SharingPermission sharingPermission, bool warnSSOExternalUsers)
            : base(uiLocator, serviceLocator, allowExternalUsers, warnSSOExternalUsers)
        {
            this.syncPointId = syncPointId;
            desiredSharingPermission = sharingPermission;
        }

        /// <summary>Original path of a folder that is not yet a sync point; null for a sync point.</summary>
        public string FolderPath { get; set; }

        public bool HasInvalidContacts()
        {
            return ContactTokens.Any(c => !c.IsValid);
        }

        /// <summary>A recipient may accept one permission and not another, so all are checked again.</summary>
        public async Task UpdateDesiredSharingPermissionAsync(SharingPermission sharingPermission)
        {
            desiredSharingPermission = sharingPermission;
            canAcceptShareCache.Clear();
            await ValidateContacts();
        }

        protected override ContactValidationResult CheckCanAcceptShare(string recipientId, string recipientName)
        {
            var status = FolderPath != null
                ? UiLocator.SyncService.CanAcceptFolderShare(FolderPath, recipientId)
                : UiLocator.SyncService.CanAcceptSyncPointShare(syncPointId, recipientId);

            if (status == CanAcceptFolderShareStatus.ReadWrite
                || (status == CanAcceptFolderShareStatus.ReadOnly && desiredSharingPermission == SharingPermission.ReadOnly))
            {
                return new ContactValidationResult(true, null);
            }

            return new ContactValidationResult(false,
                string.Format(Resources.Messages.ShareLink_ShareWithContactRestricted, recipientName));
        }
    }
}
