/*
 * Drives the dialog that asks whether to include a previously excluded path. The constructor takes
 * everything it needs from an IncludePathMessage. IncludeCommand asks the sync service to remove
 * the listed exclusions by id, passing the ids of the remaining ones too. It logs any failure
 * instead of rethrowing, and then requests the window to close. CancelCommand only requests the
 * close.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Exclude;
    using Framework;
    using log4net;
    using Service;

    public class IncludeFileViewModel
    {
        public IncludeFileViewModel(UILocator uiLocator, IncludePathMessage message)
        {
            if (uiLocator == null) { throw new ArgumentNullException(nameof(uiLocator)); }

            if (message == null) { throw new ArgumentNullException(nameof(message)); }

            Path = message.Path;
            // Copied into an array so the view and the command enumerate the same fixed set.
            ExclusionsToRemove = message.ExclusionsToRemove.ToArray();
            // Captured by the command lambda and enumerated only when IncludeCommand executes.
            var remainingExclusions = message.RemainingExclusions;

            IncludeCommand = new RelayCommand(_ =>
            {
                try
                {
                    uiLocator.SyncService.RemoveExclusions(ExclusionsToRemove.Select(e => e.Id), remainingExclusions.Select(e => e.Id));
                }
                catch (Exception e)
                {
                    log.Error($"Error during file '{Path}' inclusion.", e);
                }

                // Raised after the try/catch, so the window closes whether or not removal
                // succeeded.
                RequestCloseWindow?.Invoke(this, EventArgs.Empty);
            });

            CancelCommand = new RelayCommand(_ => RequestCloseWindow?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler RequestCloseWindow;

        public string Path { get; }

        public IEnumerable<Exclusion> ExclusionsToRemove { get; }

        public System.Windows.Input.ICommand IncludeCommand { get; }

        public System.Windows.Input.ICommand CancelCommand { get; }

        private static readonly ILog log = LogManager.GetLogger(typeof(IncludeFileViewModel));
    }
}
