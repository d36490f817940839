/*
 * Holds the sync-status filter state and moves it to and from a SyncStatusSettings object. The
 * state is a set of selected item types, one operation filter, and a dictionary that marks each
 * (operation, reason) pair as selected or not. GetDefault selects three types and the
 * download-and-upload filter, and marks every reason outside UNUSED_REASONS as selected for both
 * Download and Upload. Reset, Import and Export each build a fresh default to copy from or compare
 * against. ApplyPolicy forces given reasons off for one operation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.UI.WPF.Data
{
    internal sealed class SyncStatusOptions: IEquatable<SyncStatusOptions>
    {
        /// <summary>
        /// GetDefault adds no dictionary entry for these reasons; only ApplyPolicy or Import can
        /// add one for them, always as false.
        /// </summary>
        private static readonly IImmutableSet<SyncIssueReason> UNUSED_REASONS = ImmutableHashSet.Create(SyncIssueReason.Excluded);

        #region Construction

        public static SyncStatusOptions Default
        {
            get
            {
                return @default;
            }
        }

        /// <summary>
        /// Built once when the type is initialised, so every read of Default returns this same
        /// instance, including its dictionary.
        /// </summary>
        private static readonly SyncStatusOptions @default = GetDefault();

        /// <summary>
        /// Key of the selection dictionary. The ordering lets ReasonsSelectionStatesComparer sort
        /// two dictionaries the same way.
        /// </summary>
        internal struct ReasonKey: IComparable<ReasonKey>
        {
            public ReasonKey(SyncStatusItemOperation operation, SyncIssueReason reason)
            {
                this.Operation = operation;
                this.Reason = reason;
            }

            public SyncStatusItemOperation Operation { get; }
            public SyncIssueReason Reason { get; }

            /// <summary>
            /// Orders by Operation first, and only when the operations are equal does Reason
            /// decide.
            /// </summary>
            public int CompareTo(ReasonKey other)
            {
                var operationComparison = Operation.CompareTo(other.Operation);
                if (operationComparison != 0)
                {
                    return operationComparison;
                }

                return Reason.CompareTo(other.Reason);
            }

            public override bool Equals(object obj)
            {
                if (obj is ReasonKey)
                {
                    var other = (ReasonKey)obj;
                    return (Operation == other.Operation) && (Reason == other.Reason);
                }

                return false;
            }

            public override int GetHashCode()
            {
                // The anonymous type's hash combines both properties, which keeps it consistent
                // with Equals.
                return new { Operation, Reason }.GetHashCode();
            }
        }

        /// <summary>
        /// Every reason except UNUSED_REASONS starts selected for both Download and Upload.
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

            // Enum.GetValues returns a typed array, so the cast to SyncIssueReason[] holds.
            foreach (var syncIssueReason in ((SyncIssueReason[])Enum.GetValues(typeof(SyncIssueReason)))
                .Where(syncIssueReason => !UNUSED_REASONS.Contains(syncIssueReason)))
            {
                // Each kept reason adds two entries, so n kept reasons give a dictionary of 2n
                // entries.
                options.ReasonsSelectionStates[new ReasonKey(SyncStatusItemOperation.Download, syncIssueReason)] = true;
                options.ReasonsSelectionStates[new ReasonKey(SyncStatusItemOperation.Upload, syncIssueReason)] = true;
            }

            return options;
        }

        #endregion

        /// <summary>
        /// The dictionary property is get-only, so Reset clears it and refills it from the default
        /// instead of replacing it.
        /// </summary>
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

        public void ApplyPolicy(SyncStatusItemOperation operation, IEnumerable<SyncIssueReason> reasons)
        {
            if (reasons == null)
            {
                throw new ArgumentNullException("reasons");
            }

            foreach (var reason in reasons)
            {
                // The indexer adds a missing key or overwrites an existing one, so a reason listed
                // twice is harmless.
                ReasonsSelectionStates[new ReasonKey(operation, reason)] = false;
            }
        }

        #region Load and save

        public void Import(SyncStatusSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            if (settings.SelectedTypes != null)
            {
                SelectedTypes = settings.SelectedTypes.Cast<SyncStatusItemTypeFilter>();
            }

            if (settings.SelectedOperation != null)
            {
                SelectedOperation = (SyncStatusItemOperationFilter)settings.SelectedOperation;
            }

            // A null list leaves every pair as it is. Otherwise all default pairs are first set
            // back to true, so the stored list alone decides which of them are off.
            if (settings.UnselectedReasons != null)
            {
                foreach (var kvp in GetDefault().ReasonsSelectionStates)
                {
                    ReasonsSelectionStates[kvp.Key] = kvp.Value;
                }

                foreach (var unselectedReason in settings.UnselectedReasons)
                {
                    // Example: a stored entry with the Upload operation's int and reason r sets
                    // the pair (Upload, r) to false.
                    ReasonsSelectionStates[new ReasonKey((SyncStatusItemOperation)unselectedReason.Operation, (SyncIssueReason)unselectedReason.Reason)] = false;
                }
            }
        }

        public void Export(SyncStatusSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            var defaultValue = GetDefault();
            // SequenceEqual compares element by element in order, and a match is stored as null,
            // meaning the default.
            settings.SelectedTypes = defaultValue.SelectedTypes.SequenceEqual(SelectedTypes) ? null : SelectedTypes.Cast<int>().ToArray();
            settings.SelectedOperation = (defaultValue.SelectedOperation == SelectedOperation) ? null : (int?)SelectedOperation;

            // UnselectedReasons is always written as an array, empty when every pair is selected.
            // Import therefore resets the pairs to their defaults when it reads the settings back.
            var unselectedReasons = new List<SyncStatusSettings.ReasonKey>();
            foreach (var kvp in ReasonsSelectionStates)
            {
                if (!kvp.Value)
                {
                    var unselectedReason = new SyncStatusSettings.ReasonKey {Operation = (int)kvp.Key.Operation, Reason = (int)kvp.Key.Reason};
                    unselectedReasons.Add(unselectedReason);
                }
            }
            settings.UnselectedReasons = unselectedReasons.ToArray();
        }

        #endregion

        public IEnumerable<SyncStatusItemTypeFilter> SelectedTypes { get; set; }
        public SyncStatusItemOperationFilter SelectedOperation { get; set; }
        public IDictionary<ReasonKey, bool> ReasonsSelectionStates { get; } = new Dictionary<ReasonKey, bool>();

        #region IEquatable<SyncStatusOptions> implementation

        /// <summary>
        /// Sorting both dictionaries by ReasonKey makes the comparison independent of insertion
        /// order. They are equal only when they hold the same keys with the same values.
        /// </summary>
        internal sealed class ReasonsSelectionStatesComparer: IEqualityComparer<IDictionary<ReasonKey, bool>>
        {
            private static readonly ReasonsSelectionStatesComparer @default = new ReasonsSelectionStatesComparer();

            public bool Equals(IDictionary<ReasonKey, bool> x, IDictionary<ReasonKey, bool> y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (x == null)
                {
                    return false;
                }

                if (y == null)
                {
                    return false;
                }

                return x.OrderBy(kvp => kvp.Key).SequenceEqual(y.OrderBy(kvp => kvp.Key));
            }

            public int GetHashCode(IDictionary<ReasonKey, bool> obj)
            {
                return obj.GetHashCode();
            }

            public static ReasonsSelectionStatesComparer Default
            {
                get
                {
                    return @default;
                }
            }
        }

        public bool Equals(SyncStatusOptions other)
        {
            if (other == null)
            {
                return false;
            }

            // All three parts must match. The types are compared as ints, and the dictionaries are
            // compared through ReasonsSelectionStatesComparer.
            return ReferenceEquals(this, other) || (SelectedTypes.Cast<int>().SortedSequenceEqual(other.SelectedTypes.Cast<int>().ToArray(), x => x)) && 
                                                   (SelectedOperation == other.SelectedOperation) &&
                                                   ReasonsSelectionStatesComparer.Default.Equals(ReasonsSelectionStates, other.ReasonsSelectionStates);
        }

        public override bool Equals(object obj)
        {
            // The as-cast yields null for any other type, and the typed Equals returns false for
            // null.
            return Equals(obj as SyncStatusOptions);
        }

        public override int GetHashCode()
        {
            return ReasonsSelectionStates.GetHashCode();
        }

        #endregion
    }
}
