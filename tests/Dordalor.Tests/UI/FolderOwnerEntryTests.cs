using System;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
using Xunit;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The folder's owner as the participants list shows it: built from the folder's owner fields,
    /// marked as owner, never editable.
    /// </summary>
    public class FolderOwnerEntryTests
    {
        [Fact]
        public void TheOwnerEntryIsTheFoldersOwnerAndCannotBeEdited()
        {
            var folder = new SyncPoint(new Dordalor.Client.Rest.SyncPoint
            {
                Id = 9, RegionalOrchestrationLayerId = 1, Name = "Board", Type = SyncPointType.Custom,
                StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RootFolderId = 90,
                OwnerFirstName = "Olga", OwnerLastName = "Berg", OwnerEmailAddress = "olga@example.com",
            });

            var owner = ParticipantsViewModelHelper.CreateOwnerViewModel(folder);

            Assert.True(owner.IsOwner);
            Assert.True(owner.IsReadOnly);
            Assert.Equal("Olga Berg", owner.Name);
            owner.Permission = SharingPermission.ReadOnly;
            Assert.False(owner.HasChanges);
        }
    }
}
