using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UserSettings;
using Newtonsoft.Json;
using Xunit;
using static Dordalor.Client.SyncStatus.SyncStatusItemOperation;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The sync-status list's filter as SyncStatusPresenter keeps it: the reasons the policy
    /// hides, the user's choice saved in the user settings on closing and restored on opening.
    /// </summary>
    public class SyncStatusFilterTests
    {
        private static readonly SyncIssueReason[] HiddenByPolicy = { SyncIssueReason.NetworkErrors };

        private static SyncStatusOptions Opened(SyncStatusSettings saved)
        {
            var options = SyncStatusOptions.GetDefault();
            if (saved != null)
                options.Import(saved);
            options.ApplyPolicy(Download, HiddenByPolicy);
            return options;
        }

        [Fact]
        public void TheUsersFilterSurvivesClosingAndThePolicysReasonsStayHidden()
        {
            var baseline = Opened(null);
            Assert.False(baseline.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Download, SyncIssueReason.NetworkErrors)]);
            Assert.True(baseline.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Upload, SyncIssueReason.NetworkErrors)]);

            var options = Opened(null);
            options.SelectedTypes = new[] { SyncStatusItemTypeFilter.Errors };
            options.SelectedOperation = SyncStatusItemOperationFilter.Upload;
            options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Upload, SyncIssueReason.PathTooLong)] = false;
            // The window counts a filter as applied when the options differ from the policy's.
            Assert.False(baseline.Equals(options));

            var saved = new SyncStatusSettings();
            options.Export(saved);
            var restored = Opened(JsonConvert.DeserializeObject<SyncStatusSettings>(JsonConvert.SerializeObject(saved)));

            Assert.True(options.Equals(restored));
            Assert.False(restored.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Download, SyncIssueReason.NetworkErrors)]);

            restored.Reset();
            restored.ApplyPolicy(Download, HiddenByPolicy);
            Assert.True(baseline.Equals(restored));
        }

        [Fact]
        public void UntouchedChoicesAreNotWrittenAndEveryListedReasonStartsSelected()
        {
            var saved = new SyncStatusSettings();
            SyncStatusOptions.GetDefault().Export(saved);

            Assert.Null(saved.SelectedTypes);
            Assert.Null(saved.SelectedOperation);
            Assert.Empty(saved.UnselectedReasons);

            var options = Opened(saved);
            Assert.Equal(SyncStatusItemOperationFilter.DownloadAndUpload, options.SelectedOperation);
            Assert.Equal(3, System.Linq.Enumerable.Count(options.SelectedTypes));
            // A reason the policy hid after the filter was saved stays hidden.
            Assert.False(options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Download, SyncIssueReason.NetworkErrors)]);
            // The window looks up every reason the manager lists, in both directions.
            foreach (var reason in new[] { SyncIssueReason.PathTooLong, SyncIssueReason.Unanticipated, SyncIssueReason.UserModifiedFolderInReadOnlySyncPoint })
            {
                Assert.True(options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Download, reason)]);
                Assert.True(options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Upload, reason)]);
            }
        }
    }
}
