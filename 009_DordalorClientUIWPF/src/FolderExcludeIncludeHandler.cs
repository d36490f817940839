/*
 * Asks the user to confirm including or excluding a folder, and passes the request to the sync
 * service from UILocator only if the user confirms. Both handlers follow the same steps: build a
 * confirmation dialog model from resource strings, show it as a dialog, then log any exception
 * from the service call rather than rethrow it.
 */
using System;
using System.Linq;
using log4net;
using Dordalor.Client.Resources;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF
{
	public static class FolderExcludeIncludeHandler
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(FolderExcludeIncludeHandler));

        public static void HandleDisplayIncludeFolder(UILocator uiLocator, IncludePathMessage message)
        {
            var excludingParentConfirmationDialogModel = new ConfirmationDialogViewModel(
                Messages.Common_Exclusions_Title,
                string.Empty,
                Messages.FolderUnexclusion_Exactly_Mapped,
                Messages.Common_Exclusions_IncludeButton,
                Messages.Common_Exclusions_CancleButton);

            // A null dialog result is treated the same as cancel.
            if (uiLocator.ShowDialogWindow(excludingParentConfirmationDialogModel) ?? false)
            {
                try
                {
                    // Sends the ids of the exclusions to drop together with the ids of those that
                    // stay.
                    uiLocator.SyncService.RemoveExclusions(message.ExclusionsToRemove.Select(e => e.Id), message.RemainingExclusions.Select(e => e.Id));
                }
                catch (Exception exception)
                {
                    // Failures are only logged, so the caller never sees the exception.
                    log.Error("Error during folder '" + message.Path + "' inclusion.", exception);
                }
            }
        }

        public static void HandleDisplayExcludeFolder(UILocator uiLocator, string excludePath)
        {
            var excludingParentConfirmationDialogModel = new ConfirmationDialogViewModel(
                Messages.Common_Exclusions_Title,
                string.Empty,
                Messages.FolderExclusion_Mapped,
                Messages.Common_Exclusions_ExcludeButton,
                Messages.Common_Exclusions_CancleButton);

            if (uiLocator.ShowDialogWindow(excludingParentConfirmationDialogModel) ?? false)
            {
                try
                {
                    uiLocator.SyncService.ExcludeWithErrorNotification(Dordalor.Client.Exclude.ExclusionType.IndividualFolder, excludePath);
                }
                catch (Exception exception)
                {
                    // As with inclusion, the exception is logged with the path and swallowed.
                    log.Error("Error during folder '" + excludePath + "' exclusion.", exception);
                }                
            }
        }		
	}
}
