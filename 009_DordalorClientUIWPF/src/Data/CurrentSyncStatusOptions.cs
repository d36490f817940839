using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.UI.WPF.Data
{
    /// <summary>
    /// Filter choices of the sync-status window in the current form its callers use
    /// (SyncStatusPresenter, ViewModel/SyncStatusViewModel): item types Errors/UserExclusions/
    /// AdminExclusions, the Download/Upload operation filter and an on/off flag per (operation,
    /// reason) pair. Data/SyncStatusOptions.cs holds another version and stays out.
    /// </summary>
    internal sealed class SyncStatusOptions : IEquatable<SyncStatusOptions>
    {
        /// <summary>
        /// Excluded is no row of the reason list: the view model asks for it by the exclusion types.
        /// </summary>
        private static readonly SyncIssueReason[] UNUSED_REASONS = { SyncIssueReason.Excluded };

        internal struct ReasonKey : IComparable<ReasonKey>
        {
            public ReasonKey(SyncStatusItemOperation operation, SyncIssueReason reason)
            {
                this.Operation = operation;
                this.Reason = reason;
            }

            public SyncStatusItemOperation Operation { get; }
            public SyncIssueReason Reason { get; }

            public int CompareTo(ReasonKey other)
            {
                var operationComparison = Operation.CompareTo(other.Operation);
                return operationComparison != 0 ? operationComparison : Reason.CompareTo(other.Reason);
            }
        }

        /// <summary>
        /// All types, both operations and every reason of both operations selected.
        /// </summary>
        public static SyncStatusOptions GetDefault()
        {
            var options = new SyncStatusOptions
            {
                SelectedTypes = new[]
                {
                    SyncStatusItemTypeFilter.Errors,
                    SyncStatusItemTypeFilter.UserExclusions,
                    SyncStatusItemTypeFilter.AdminExclusions
                },
                SelectedOperation = SyncStatusItemOperationFilter.DownloadAndUpload
            };

            foreach (var reason in ((SyncIssueReason[])Enum.GetValues(typeof(SyncIssueReason))).Except(UNUSED_REASONS))
            {
                options.ReasonsSelectionStates[new ReasonKey(SyncStatusItemOperation.Download, reason)] = true;
                options.ReasonsSelectionStates[new ReasonKey(SyncStatusItemOperation.Upload, reason)] = true;
            }

            return options;
        }

        public void Reset()
        {
            var defaultValue = GetDefault();
            SelectedTypes = defaultValue.SelectedTypes;
            SelectedOperation = defaultValue.SelectedOperation;

            ReasonsSelectionStates.Clear();
            foreach (var kvp in defaultValue.ReasonsSelectionStates)
            {
                ReasonsSelectionStates.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Reasons the administrator's policy hides are unselected for the operation.
        /// </summary>
        public void ApplyPolicy(SyncStatusItemOperation operation, IEnumerable<SyncIssueReason> reasons)
        {
            if (reasons == null)
                throw new ArgumentNullException(nameof(reasons));

            foreach (var reason in reasons)
            {
                ReasonsSelectionStates[new ReasonKey(operation, reason)] = false;
                policyHiddenReasons.Add(new ReasonKey(operation, reason));
            }
        }

        public void Import(SyncStatusSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            if (settings.SelectedTypes != null)
                SelectedTypes = settings.SelectedTypes.Cast<SyncStatusItemTypeFilter>().ToArray();

            if (settings.SelectedOperation != null)
                SelectedOperation = (SyncStatusItemOperationFilter)settings.SelectedOperation;

            if (settings.UnselectedReasons != null)
            {
                foreach (var kvp in GetDefault().ReasonsSelectionStates)
                {
                    // A reason the policy hides stays unselected whatever was saved before.
                    ReasonsSelectionStates[kvp.Key] = kvp.Value && !policyHiddenReasons.Contains(kvp.Key);
                }

                foreach (var unselectedReason in settings.UnselectedReasons)
                {
                    ReasonsSelectionStates[new ReasonKey((SyncStatusItemOperation)unselectedReason.Operation, (SyncIssueReason)unselectedReason.Reason)] = false;
                }
            }
        }

        /// <summary>
        /// Types and operation are written only where they differ from the defaults; the
        /// unselected reasons always.
        /// </summary>
        public void Export(SyncStatusSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            var defaultValue = GetDefault();
            settings.SelectedTypes = defaultValue.SelectedTypes.SequenceEqual(SelectedTypes) ? null : SelectedTypes.Cast<int>().ToArray();
            settings.SelectedOperation = defaultValue.SelectedOperation == SelectedOperation ? null : (int?)SelectedOperation;
            settings.UnselectedReasons = ReasonsSelectionStates
                .Where(kvp => !kvp.Value)
                .Select(kvp => new SyncStatusSettings.ReasonKey { Operation = (int)kvp.Key.Operation, Reason = (int)kvp.Key.Reason })
                .ToArray();
        }

        public IEnumerable<SyncStatusItemTypeFilter> SelectedTypes { get; set; }
        public SyncStatusItemOperationFilter SelectedOperation { get; set; }
        public IDictionary<ReasonKey, bool> ReasonsSelectionStates { get; } = new Dictionary<ReasonKey, bool>();

        private readonly HashSet<ReasonKey> policyHiddenReasons = new HashSet<ReasonKey>();

        public bool Equals(SyncStatusOptions other)
        {
            if (other == null)
                return false;

            return ReferenceEquals(this, other)
                || (SelectedTypes.Cast<int>().SortedSequenceEqual(other.SelectedTypes.Cast<int>().ToArray(), x => x)
                    && SelectedOperation == other.SelectedOperation
                    && ReasonsSelectionStates.OrderBy(kvp => kvp.Key).SequenceEqual(other.ReasonsSelectionStates.OrderBy(kvp => kvp.Key)));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SyncStatusOptions);
        }

        public override int GetHashCode()
        {
            return SelectedOperation.GetHashCode();
        }
    }
}
