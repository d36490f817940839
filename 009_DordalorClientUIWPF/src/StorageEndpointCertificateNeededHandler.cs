/*
 * Gets and stores the client certificate that a sync point's storage endpoint requires. The
 * override of GetCertificateFromStorage lists the available certificates and publishes a not-found
 * event when there are none. Otherwise it shows the Windows certificate picker, keeps the chosen
 * thumbprint if it validates, and reopens the picker when it does not.
 * PromtForCertificateIfNeededAsync runs on a task: it finds the endpoint, keeps a certificate that
 * is still in the store, clears a stale thumbprint, then uses the picker or automatic selection
 * depending on ShowCertificateSelectionDialog. certificateManager is inherited from the base
 * handler.
 */
using Dordalor.Client.Certificates;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel;

using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Dordalor.Client.UI.WPF
{
    public sealed class StorageEndpointCertificateNeededHandler : StorageEndpointCertificateBaseHandler
    {
        private readonly UILocator uiLocator;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(StorageEndpointCertificateNeededHandler));

        public StorageEndpointCertificateNeededHandler(ServiceLocator serviceLocator, UILocator uiLocator)
            : base(serviceLocator)
        {
            this.uiLocator = uiLocator;
        }

        protected override CertificateSelectionResult GetCertificateFromStorage(
            StorageEndpoint storageEndpoint,
            SyncPoint syncPoint,
            UserNotificationMode userNotificationMode)
        {
            // The certificates are materialized once, so the length check and the collection
            // constructor see the same set.
            var certificates = certificateManager.GetAvailableCertificates().ToArray();

            if (certificates.Length == 0)
            {
                log.Warn("No certificates found in the store");
                uiLocator.Events.StorageEndpointCertificateNotFound.Publish(new CertificateRequiredMessage(storageEndpoint,
                                                                                    syncPoint,
                                                                                    userNotificationMode));
                // With an empty store, the event carries the caller's notification mode and no
                // dialog is shown.
                return CertificateSelectionResult.SilentFailOnMissingCertificate;
            }

            string messageTitle = Client.Resources.Messages.CertificatesDialog_Title;
            string message = String.Format(
                Client.Resources.Messages.CertificatesDialog_Subtitle,
                syncPoint.OwnerCompanyName);

            var foundCertificates = new X509Certificate2Collection(certificates);
            // The picker allows a single selection, and an empty result array means the user
            // closed it without choosing.
            var selectedCertificates = X509Certificate2UI.SelectFromCollection(
                    foundCertificates, messageTitle, message,
                    X509SelectionFlag.SingleSelection).Cast<X509Certificate2>().ToArray();

            if (!selectedCertificates.Any())
            {
                log.Warn("No certificate was selected");
                return CertificateSelectionResult.UserCancelled;
            }

            if (selectedCertificates.Length > 1)
            {
                log.Warn("Selected more than one certificates. Taking the first one");
            }

            var certificate = selectedCertificates.First();
            // The thumbprint is saved for the endpoint only when validation passes.
            if (certificateManager.ValidateStorageEndpointCertificate(storageEndpoint, certificate.Thumbprint, true))
            {
                uiLocator.SyncService.SetStorageEndpointCertificate(storageEndpoint.Id, certificate.Thumbprint);
                return CertificateSelectionResult.UserSetCertificate;
            }

            log.WarnFormat("Selected certificate {0} is not valid for StorageEndpoint: {1}.", certificate.Thumbprint, storageEndpoint.Name);
            // An invalid choice reopens the picker with the same arguments. The recursion ends
            // only when the user picks a valid certificate, cancels, or the store becomes empty.
            return GetCertificateFromStorage(storageEndpoint, syncPoint, userNotificationMode);
        }

        public Task<bool> PromtForCertificateIfNeededAsync(SyncPoint syncPoint)
        {
            // The task yields true when no certificate is needed, a stored certificate is still
            // found, the user sets one, or automatic selection succeeds.
            return Task.Factory.StartNew(() =>
            {
                if (!syncPoint.RequiresCertificate)
                {
                    return true;
                }

                var storageEndpoint = uiLocator.SyncService.GetStorageEndpoints().FirstOrDefault(
                    se => se.Id == syncPoint.StorageEndpointId);
                // No endpoint with a matching Id means the user sees a message and the task yields
                // false.
                if (storageEndpoint == null)
                {
                    log.WarnFormat("There is no matching storage endpoint for SyncPoint {0} ({1}) with storage endpoint id {2}", syncPoint.Name, syncPoint.Id, syncPoint.StorageEndpointId);
                    uiLocator.ShowDialogMessageWindow(
                        new MessageWindowOptions(String.Format(Resources.Messages.ManageFolders_StorageVaultUnknown, syncPoint.Name),
                        Resources.TitleMessages.ManageFolders_StorageVaultUnknownTitle
                        ));
                    return false;
                }

                // An empty thumbprint counts as no certificate, and the store is not searched for
                // it.
                var certificate = string.IsNullOrEmpty(storageEndpoint.CertificateThumbprint)
                    ? null
                    : certificateManager.GetCertificateByThumbprint(storageEndpoint.CertificateThumbprint);

                if (syncPoint.IsCertificateProvided && certificate != null)
                {
                    return true;
                }

                // The certificate is marked as provided but is missing from the store, so the
                // stale thumbprint is cleared before a new one is chosen.
                if (syncPoint.IsCertificateProvided && certificate == null)
                {
                    uiLocator.SyncService.SetStorageEndpointCertificate(storageEndpoint.Id, null);
                }

                if (uiLocator.UISettings.ShowCertificateSelectionDialog)
                {
                    var result = GetCertificateFromStorage(
                        storageEndpoint, syncPoint, UserNotificationMode.Implicit);
                    // For example, SilentFailOnMissingCertificate clears the stored thumbprint,
                    // while UserCancelled leaves the stored value untouched.
                    if (result != CertificateSelectionResult.UserSetCertificate
                        && result != CertificateSelectionResult.UserCancelled)
                    {
                        uiLocator.SyncService.SetStorageEndpointCertificate(storageEndpoint.Id, null);
                    }
                    return result == CertificateSelectionResult.UserSetCertificate;
                }
                else
                {
                    // The automatic attempt runs with UserNotificationMode.None, and only a
                    // failure publishes the not-found event, with Implicit.
                    var result = certificateManager.TrySetCertificateAutomatically(storageEndpoint, syncPoint,
                        UserNotificationMode.None);
                    if (!result)
                    {
                        uiLocator.Events.StorageEndpointCertificateNotFound.Publish(new CertificateRequiredMessage(storageEndpoint,
                            syncPoint,
                            UserNotificationMode.Implicit));
                    }
                    return result;
                }
            });
        }
    }
}
