/*
 * Builds a bindable list of storage vaults for a WPF view from the sync service's owned endpoint
 * quotas, and tracks which vault is selected. The constructor fills the list unless it runs in the
 * designer. A lazily created default collection view sorts the list with the default vault first,
 * then by name. SelectStorageVault picks a vault by endpoint id, falling back to the default vault
 * and then to the first item of the sorted view, and each assignment raises a change notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class StorageVaultsVM : BaseViewModel
    {
        /// <summary>
        /// Created on the first read of FilteredStorageVaultList and reused afterwards, so the sort
        /// descriptions are added only once.
        /// </summary>
        private ICollectionView filteredStorageVaultList = null;
        private StorageVaultVM selectedStorageVault = null;
        #region Fields (1) 

        /// <summary>
        /// When this is null, GetStorageVaults adds nothing and the list stays empty.
        /// </summary>
        private readonly UILocator uiLocator = null;
        #endregion Fields 

        #region Constructors (1) 
        public StorageVaultsVM(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            this.StorageVaultList = new ObservableCollection<StorageVaultVM>();
            // In design mode the list stays empty and the sync service is never queried.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            GetStorageVaults();
        }
        #endregion Constructors 

        #region Properties (4) 

        public ICollectionView FilteredStorageVaultList
        {
            get
            {
                if (this.filteredStorageVaultList == null)
                {
                    // GetDefaultView returns the collection's shared default view, so this sorting
                    // also applies to other bindings that use the same collection's default view.
                    this.filteredStorageVaultList = CollectionViewSource.GetDefaultView(this.StorageVaultList);
                    // Sorting the bool in descending order puts true, the default vault, ahead of
                    // false, and ties are then ordered by name ascending. For example, B
                    // (default), A and C sort as B, A, C.
                    this.filteredStorageVaultList.SortDescriptions.Add(
                        new SortDescription(
                            this.GetPropertyName((StorageVaultVM sv) => sv.IsDefaultStorageVaultName),
                            ListSortDirection.Descending));

                    this.filteredStorageVaultList.SortDescriptions.Add(
                        new SortDescription(
                            this.GetPropertyName((StorageVaultVM sv) => sv.StorageVaultName),
                            ListSortDirection.Ascending));
                }

                return this.filteredStorageVaultList;
            }
        }

        public ObservableCollection<StorageVaultVM> StorageVaultList { get; set; }

        public StorageVaultVM SelectedStorageVault
        {
            get
            {
                return this.selectedStorageVault;
            }

            set
            {
                this.selectedStorageVault = value;
                this.RaisePropertyChanged(() => this.SelectedStorageVault);
            }
        }
        #endregion Properties 

        #region Methods (2) 
        /// <summary>
        /// True only when the list holds two or more vaults.
        /// </summary>
        public bool HasMultipleStorageVaults
        {
            get {
                return this.StorageVaultList.Count > 1;
            }
        }

        private void GetStorageVaults()
        {
            if (this.uiLocator != null)
            {
                // Clearing first keeps a repeated load from duplicating entries.
                this.StorageVaultList.Clear();

                // Fetched once before the loop. Its Id decides which default endpoint counts as
                // the default vault.
                var orchestrationLayer = this.uiLocator.SyncService.GetHomeRegionalOrchestrationLayer();
                foreach (var quota in this.uiLocator.SyncService.GetOwnedStorageEndpointsQuota())
                {
                    // The endpoint list is requested again for each quota and matched on Id.
                    var endpoint = this.uiLocator.SyncService.GetStorageEndpoints().FirstOrDefault(
                        we => we.Id == quota.StorageEndpointId);
                    // A quota with no matching endpoint is skipped and gets no vault entry.
                    if (endpoint == null)
                    {
                        continue;
                    }

                    // IsDefaultStorageVaultName is true only for an endpoint marked default in the
                    // home orchestration layer. A default endpoint in another layer is not
                    // flagged.
                    this.StorageVaultList.Add(
                        new StorageVaultVM()
                        {
                            StorageVaultName = endpoint.Name,
                            StorageEndpointId = endpoint.Id,
                            ActiveUsage = quota.ActiveBytes,
                            DeletedUsage = quota.DeletedBytes,
                            PreviousVersionsUsage = quota.PreviousVersionBytes,
                            TotalAvailableSpace = quota.AvailableBytes,
                            LoggedInUserHasQuota = quota.QuotaAllocationType == Rest.QuotaAllocationType.IndividualQuota,
                            TotalStorageQuota = quota.StorageCapacityInBytes,
                            TotalUsedSpace = quota.StorageUsage,
                            IsDefaultStorageVaultName = endpoint.IsDefault && endpoint.RegionalOrchestrationLayerId == orchestrationLayer.Id,
                        });
                }
            }
        }

        /// <summary>
        /// Selects the specified storage vault.
        /// </summary>
        /// <param name="storageEndpoint">The storage endpoint id.</param>
        public void SelectStorageVault(Guid? storageEndpoint = null)
        {
            // A null argument, or an id that matches no vault, falls through to the default-vault
            // lookup.
            if (storageEndpoint.HasValue)
            {
                this.SelectedStorageVault = this.StorageVaultList.FirstOrDefault( sv => 
                    sv.StorageEndpointId == storageEndpoint);
                if (this.SelectedStorageVault != null)
                {
                    return;
                }
            }

            // Sets the property, so a change notification is raised when
            // the default or first vault is chosen.
            this.SelectedStorageVault = this.StorageVaultList.FirstOrDefault(
                sv => sv.IsDefaultStorageVaultName);
            if (this.SelectedStorageVault != null)
            {
                return;
            }

            // Reached when no vault is flagged default. The view's first item is then the vault
            // whose name sorts lowest, or null when the list is empty.
            this.FilteredStorageVaultList.MoveCurrentToFirst();
            this.SelectedStorageVault = this.FilteredStorageVaultList.CurrentItem as StorageVaultVM;
        }
        #endregion Methods 
    }
}
