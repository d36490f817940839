/*
 * Shows a certificate-not-found message window when the UI events report a storage endpoint
 * without its certificate, and limits repeats per endpoint according to the requested notification
 * mode. Initialize must run first, because it stores the locator and subscribes both handlers on
 * the locator's fiber. Once mode is tracked by a set of endpoint ids, which the
 * certificate-changed handler clears when the endpoint no longer lacks a certificate. Periodic
 * mode is tracked by a per-endpoint next-allowed time. The dialog names the reporting sync point,
 * or else up to five sync points on the endpoint, preferring mapped ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Certificates;
using Dordalor.Client.Resources;
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF.Model
{
    public class CertificateErrorMessageController: IUIInitializable
    {
        /// <summary>
        /// Holds ids of endpoints whose Once-mode dialog was already shown; an id stays here until
        /// a certificate-changed event reports the certificate present or no longer required.
        /// </summary>
        private readonly HashSet<Guid> storageEndpointsWithNoCertificateDialogShown = new HashSet<Guid>();
        /// <summary>
        /// Each value is the show time plus DELAY_FOR_PERIODIC_SHOW_DIALOG, so it holds the
        /// earliest UTC time the Periodic dialog may appear again for that endpoint.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> storageEndpointsWithPeriodicTimer = new Dictionary<Guid,DateTime>();
        private UILocator uiLocator;

        public void Initialize(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            this.uiLocator.Events.StorageEndpointCertificateNotFound.Subscribe(this.uiLocator.Fiber, msg => this.ShowMessage(msg.StorageEndpoint, msg.SyncPoint, msg.UserNotificationMode));
            this.uiLocator.Events.StorageEndpointCertificateChanged.Subscribe(this.uiLocator.Fiber, this.HandleStorageEndpointCertificateChanged);
        }

        private void ShowMessage(StorageEndpoint storageEndpoint, SyncPoint syncPoint, UserNotificationMode userNotificationMode)
        {
            switch (userNotificationMode)
            {
                case UserNotificationMode.Implicit:
                {
                    this.ShowMessageDialog(storageEndpoint, syncPoint);
                    break;
                }
                case UserNotificationMode.Once:
                {
                    // HashSet.Add returns false for an id already present, so only the first
                    // report shows the dialog until the id is removed.
                    if (this.storageEndpointsWithNoCertificateDialogShown.Add(storageEndpoint.Id))
                        this.ShowMessageDialog(storageEndpoint, syncPoint);
                    break;
                }
                case UserNotificationMode.Periodic:
                {
                    DateTime lastShownDateTime;
                    // The dialog shows when the endpoint has no entry or its stored time has
                    // passed; for example, a show at time T stores T+30s, so a report at T+10s is
                    // dropped and one at T+31s shows again.
                    if (!this.storageEndpointsWithPeriodicTimer.TryGetValue(storageEndpoint.Id, out lastShownDateTime) || lastShownDateTime <= this.uiLocator.GetUtcNow())
                    {
                        this.storageEndpointsWithPeriodicTimer[storageEndpoint.Id] = this.uiLocator.GetUtcNow() + CertificateErrorMessageController.DELAY_FOR_PERIODIC_SHOW_DIALOG;
                        this.ShowMessageDialog(storageEndpoint, syncPoint);
                    }
                    break;
                }
                case UserNotificationMode.None:
                {
                    break;
                }
            }
        }

        private void HandleStorageEndpointCertificateChanged(StorageEndpoint storageEndpoint)
        {
            // This reduces to "certificate not required, or a thumbprint is set"; only then is the
            // Once flag cleared, so a later missing-certificate report shows the dialog again.
            if ((storageEndpoint.CertificateRequired && (storageEndpoint.CertificateThumbprint != null)) || !storageEndpoint.CertificateRequired)
            {
                this.storageEndpointsWithNoCertificateDialogShown.Remove(storageEndpoint.Id);
            }
        }

        private void ShowMessageDialog(StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            string syncPointNames;
            if (syncPoint != null)
            {
                syncPointNames = syncPoint.Name;
            }
            else
            {
                // we don't know exactly which root caused this error, or there were probably multiple, so we use storageEndpoint instead.
                SyncPoint[] syncPoints= this.uiLocator.SyncService.GetSyncPoints().Where(sp => sp.StorageEndpointId == storageEndpoint.Id).ToArray();
                // With no sync point on this endpoint there is nothing to name, so no window is
                // shown.
                if (!syncPoints.Any())
                    return;

                // try to only show those that are currently mapped to make it clearer / less overwhelming
                SyncPoint[] mappedSyncPoints = syncPoints.Where(sp => sp.State.IsMapped()).Take(CertificateErrorMessageController.MAX_SYNCPOINTS_LISTED).ToArray();
                if (mappedSyncPoints.Length > 0)
                {
                    syncPoint = mappedSyncPoints.First();
                    syncPointNames = string.Join(", ", mappedSyncPoints.Select(sp => sp.Name).ToArray());
                }
                else
                {
                    // The first sync point supplies the owner company for the message, even when
                    // several names are listed.
                    syncPoint = syncPoints.First();
                    // show at most first MAX_SYNCPOINTS_LISTED syncpoints to not overwhelm the user
                    syncPointNames = string.Join(", ", syncPoints.Select(sp => sp.Name).Take(CertificateErrorMessageController.MAX_SYNCPOINTS_LISTED).ToArray());
                }
            }
            // syncPoint is non-null here, either passed in or picked above; its OwnerCompanyName
            // fills the first placeholder and the joined names fill the second.
            this.uiLocator.ShowMessageWindow(
                string.Format(Messages.CertificateNotFound_Content, syncPoint.OwnerCompanyName, syncPointNames),
                Messages.CertificateNotFound_Title, null, null);
        }

        private const int MAX_SYNCPOINTS_LISTED = 5;
        private static readonly TimeSpan DELAY_FOR_PERIODIC_SHOW_DIALOG = TimeSpan.FromSeconds(30);
    }
}
