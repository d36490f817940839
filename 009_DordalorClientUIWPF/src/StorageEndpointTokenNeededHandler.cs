using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Signs the user in to a storage vault (the second layer of authentication) when the engine
    /// asks for a token or before a folder on such a vault is used: single sign-on vaults through
    /// the single sign-on page, the others through the storage vault sign-in window.
    /// </summary>
    public sealed class StorageEndpointTokenNeededHandler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StorageEndpointTokenNeededHandler));
        private readonly ServiceLocator serviceLocator;
        private readonly UILocator uiLocator;
        private readonly HashSet<Guid> promptsOpen = new HashSet<Guid>();

        public StorageEndpointTokenNeededHandler(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            this.serviceLocator = serviceLocator;
            this.uiLocator = uiLocator;
        }

        /// <summary>
        /// A vault that already has a prompt open is not asked for again.
        /// </summary>
        public void RenewToken(StorageEndpointTokenRequiredMessage message)
        {
            var storageEndpoint = message.StorageEndpoint;
            var syncPoint = serviceLocator.Sync.SyncPointSet.FirstOrDefault(sp => sp.StorageEndpointId == storageEndpoint.Id);
            if (syncPoint == null)
            {
                log.WarnFormat("No sync point on storage endpoint {0}; the token is not renewed", storageEndpoint.Id);
                return;
            }
            Authenticate(storageEndpoint, syncPoint);
        }

        /// <summary>
        /// True when the folder needs no vault sign-in, is signed in already, or the user signs in
        /// now.
        /// </summary>
        public bool PromptFor2ndLayerAuthIfNeeded(SyncPoint syncPoint)
        {
            if (!syncPoint.RequiresStorageAuthentication || syncPoint.IsAuthenticated)
            {
                return true;
            }
            var storageEndpoint = uiLocator.SyncService.GetStorageEndpoints().FirstOrDefault(se => se.Id == syncPoint.StorageEndpointId);
            if (storageEndpoint == null)
            {
                log.WarnFormat("There is no matching storage endpoint for SyncPoint {0} ({1})", syncPoint.Name, syncPoint.Id);
                uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(
                    string.Format(Messages.ManageFolders_StorageVaultUnknown, syncPoint.Name),
                    TitleMessages.ManageFolders_StorageVaultUnknownTitle));
                return false;
            }
            return Authenticate(storageEndpoint, syncPoint);
        }

        private bool Authenticate(StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            lock (promptsOpen)
            {
                if (!promptsOpen.Add(storageEndpoint.Id))
                {
                    return false;
                }
            }
            try
            {
                return storageEndpoint.AuthenticationMethod == AuthenticationMethod.SSO
                    ? AuthenticateWithSso(storageEndpoint)
                    : AuthenticateInWindow(storageEndpoint, syncPoint);
            }
            catch (Exception e)
            {
                log.Error(string.Format("Storage endpoint {0} authentication failed", storageEndpoint.Id), e);
                return false;
            }
            finally
            {
                lock (promptsOpen)
                {
                    promptsOpen.Remove(storageEndpoint.Id);
                }
            }
        }

        private bool AuthenticateWithSso(StorageEndpoint storageEndpoint)
        {
            var ssoViewModel = uiLocator.CreateSsoViewModel(false);
            var dialog = uiLocator.CreateSSODialog(ssoViewModel, TitleMessages.WindowTitle_StorageAuth);
            var authenticated = false;
            ssoViewModel.Completed += (sender, e) =>
            {
                uiLocator.SyncService.SetStorageEndpointToken(storageEndpoint.Id, e.Item.Id);
                authenticated = true;
            };
            ssoViewModel.RegisterStorageEndPoint(serviceLocator.Settings.RegistrySettings.MachineId.ToString(), storageEndpoint.GenerateSSOParameters());
            dialog.ShowDialog();
            return authenticated;
        }

        private bool AuthenticateInWindow(StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            var viewModel = uiLocator.CreateStorageEndpointAuthViewModel(storageEndpoint, syncPoint);
            var window = uiLocator.CreateStorageEndpointAuthWindow(viewModel);
            viewModel.Authenticate();
            return window.ShowDialog() == true && viewModel.SuccessfullyAuthenticated;
        }
    }
}
