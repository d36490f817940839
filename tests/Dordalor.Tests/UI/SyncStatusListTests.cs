using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Resources;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.ViewModel;
using Xunit;
using static Dordalor.Client.SyncStatus.SyncIssueReason;
using static Dordalor.Client.SyncStatus.SyncStatusItemOperation;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The sync-status list: what SyncStatusViewModel asks the sync status manager for under the
    /// window's options, which exclusions it keeps, and how the search text narrows the rows.
    /// </summary>
    public class SyncStatusListTests
    {
        private readonly SetupRig rig = new SetupRig();
        private readonly Fake<ISyncStatusManager> manager = Fake<ISyncStatusManager>.New();
        /// <summary>
        /// For each call, this records the reasons passed, sorted, so both the number of calls and
        /// the reasons can be checked.
        /// </summary>
        private readonly Dictionary<string, List<SyncIssueReason[]>> asked = new Dictionary<string, List<SyncIssueReason[]>>
        {
            ["GetDownloadSyncIssueItems"] = new List<SyncIssueReason[]>(), ["GetUploadSyncIssueItems"] = new List<SyncIssueReason[]>()
        };

        private class Issue : SyncIssueItem
        {
            public Issue(string name, SyncIssueReason reason, int minutesAgo)
            {
                // The row's Name is the last part of this path, which is what the assertions
                // compare.
                SyncPath = new SyncPath(Path.Combine(Path.GetTempPath(), "sync", name));
                SyncIssueReason = reason;
                LastSyncErrorTimeUtc = DateTime.UtcNow.AddMinutes(-minutesAgo);
            }

            /// <summary>
            /// Every issue here is a file.
            /// </summary>
            public override bool IsFolder() => false;
        }

        /// <summary>
        /// An exclusion carries Excluded as its reason and a policy. The list keeps or drops it by
        /// that policy.
        /// </summary>
        private sealed class Exclusion : Issue, IExclusionSyncIssueItem
        {
            public Exclusion(string name, SyncStatusExclusionPolicyType policy, int minutesAgo) : base(name, Excluded, minutesAgo)
            {
                ExclusionPolicyType = policy;
            }

            public SyncStatusExclusionPolicyType ExclusionPolicyType { get; }
        }

        public SyncStatusListTests()
        {
            // For downloads, Unanticipated stands for the reasons given by
            // get_DownloadUnanticipatedSyncIssueReasons, here EmbeddedSyncpoint.
            manager.On("get_DownloadSyncIssueReasons", a => new[] { PathTooLong, InvalidPath, Unanticipated })
                .On("get_UploadSyncIssueReasons", a => new[] { PathTooLong, NetworkErrors })
                .On("get_DownloadUnanticipatedSyncIssueReasons", a => new[] { EmbeddedSyncpoint })
                .On("get_SyncIssuesCount", a => 5)
                .On("GetDownloadSyncIssueItems", a => Answer("GetDownloadSyncIssueItems", a, new Issue("report.docx", InvalidPath, 1),
                    new Exclusion("cache.tmp", SyncStatusExclusionPolicyType.User, 2), new Exclusion("disk.iso", SyncStatusExclusionPolicyType.Administrator, 3)))
                .On("GetUploadSyncIssueItems", a => Answer("GetUploadSyncIssueItems", a, new Issue("notes.txt", NetworkErrors, 0)));
        }

        private SyncIssueItem[] Answer(string method, object[] args, params SyncIssueItem[] items)
        {
            // Sorting makes the comparison ignore the order in which the view model passes the
            // reasons.
            asked[method].Add(((IEnumerable<SyncIssueReason>)args[0]).OrderBy(r => r).ToArray());
            return items;
        }

        private static string Reasons(params SyncIssueReason[] reasons) => string.Join(",", reasons.OrderBy(r => r));

        [Fact]
        public void TheListAsksForTheChosenReasonsAndKeepsOnlyTheChosenKindOfExclusion()
        {
            var options = SyncStatusOptions.GetDefault();
            options.SelectedTypes = new[] { SyncStatusItemTypeFilter.Errors, SyncStatusItemTypeFilter.AdminExclusions };
            // Download PathTooLong is unticked. It is left out of the download request but still
            // asked for uploads.
            options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(Download, PathTooLong)] = false;
            var viewModel = new SyncStatusViewModel(rig.UILocator, manager.Object, rig.Settings.Object, options);

            viewModel.RefreshEntriesCommand.Execute(null);

            // Unanticipated brings the reasons it stands for; any exclusion type brings Excluded.
            Assert.Equal(Reasons(Excluded, InvalidPath, EmbeddedSyncpoint, Unanticipated), Reasons(asked["GetDownloadSyncIssueItems"].Single()));
            Assert.Equal(Reasons(Excluded, PathTooLong, NetworkErrors), Reasons(asked["GetUploadSyncIssueItems"].Single()));
            // cache.tmp is a user exclusion and is dropped, because only administrator exclusions
            // are chosen.
            Assert.Equal(new[] { "notes.txt", "report.docx", "disk.iso" }, viewModel.Items.Select(i => i.Name));
            // 3 rows are shown out of the manager's 5 issues.
            Assert.Equal(string.Format(Messages.SyncStatus_Status_Plural, 3, 5), viewModel.StatusText);
            Assert.True(viewModel.IsAnyFilterApplied);

            viewModel.FilterString = "report";
            Assert.Equal(new[] { "report.docx" }, viewModel.Items.Select(i => i.Name));
            // The search narrows the rows already fetched. The manager is not asked again.
            Assert.Single(asked["GetDownloadSyncIssueItems"]);
        }

        [Fact]
        public void IgnoringAReasonShowsTheListAsTheManagerNowGivesIt()
        {
            var viewModel = new SyncStatusViewModel(rig.UILocator, manager.Object, rig.Settings.Object, SyncStatusOptions.GetDefault());
            viewModel.RefreshEntriesCommand.Execute(null);
            viewModel.SelectedItem = viewModel.Items.Single(i => i.Name == "notes.txt");
            // From now on the manager returns no upload issues. The list after the change must
            // reflect that, so notes.txt disappears.
            manager.On("GetUploadSyncIssueItems", a => Answer("GetUploadSyncIssueItems", a));

            viewModel.SelectedItemInfo.IsReasonIgnored = true;

            // The default options keep user exclusions too, so cache.tmp is shown.
            Assert.Equal(new[] { "report.docx", "cache.tmp", "disk.iso" }, viewModel.Items.Select(i => i.Name));
        }

        [Fact]
        public void OneDirectionAloneIsAskedForAndResetReturnsToTheUnfilteredList()
        {
            var options = SyncStatusOptions.GetDefault();
            var viewModel = new SyncStatusViewModel(rig.UILocator, manager.Object, rig.Settings.Object, options);
            Assert.False(viewModel.IsAnyFilterApplied);

            viewModel.SelectedOperationItem = SyncStatusItemOperationFilter.Upload;

            // With Upload alone chosen, downloads are never asked for.
            Assert.Empty(asked["GetDownloadSyncIssueItems"]);
            Assert.Equal(new[] { "notes.txt" }, viewModel.Items.Select(i => i.Name));
            // The reason rows offered are limited to upload.
            Assert.All(viewModel.ErrorTypeItems, row => Assert.Equal(Upload, row.Operation));
            Assert.True(viewModel.IsAnyFilterApplied);

            viewModel.ResetOptionsCommand.Execute(null);

            Assert.False(viewModel.IsAnyFilterApplied);
            Assert.Equal(new[] { "notes.txt", "report.docx", "cache.tmp", "disk.iso" }, viewModel.Items.Select(i => i.Name));
        }
    }
}
