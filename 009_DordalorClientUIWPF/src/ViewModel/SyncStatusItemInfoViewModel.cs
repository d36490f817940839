using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dordalor.Client.Sync;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The side panel of the sync status screen for the selected row: what the issue is, where to
    /// read about it, and whether it is ignored.
    /// </summary>
    public abstract class SyncStatusItemInfoViewModel : BindableObject
    {
        private readonly UILocator uiLocator;
        private readonly ICommand refreshEntriesUiCommand;
        private readonly ICommand manageAllIssuesByType;

        protected SyncStatusItemInfoViewModel(SyncIssueItem model, SyncStatusItemTargetType targetType, SyncStatusItemOperation operation,
            SyncPoint syncPoint, UILocator uiLocator, ISettings settings, ICommand refreshEntriesUiCommand, ICommand manageAllIssuesByType)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            TargetType = targetType;
            Operation = operation;
            SyncPoint = syncPoint;
            Settings = settings;
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.refreshEntriesUiCommand = refreshEntriesUiCommand;
            this.manageAllIssuesByType = manageAllIssuesByType;
            OriginalPath = model.SyncPath.CalculateOriginalPath();
            OpenSupportUrlCommand = new RelayCommand(_ => this.uiLocator.LaunchUrl(SupportUrl));
        }

        public SyncIssueItem Model { get; }

        public SyncStatusItemTargetType TargetType { get; }

        public SyncStatusItemOperation Operation { get; }

        public SyncPoint SyncPoint { get; }

        protected ISettings Settings { get; }

        public string OriginalPath { get; }

        public string Name => System.IO.Path.GetFileName(OriginalPath);

        public abstract string Description { get; }

        public abstract string SupportUrl { get; }

        public ICommand OpenSupportUrlCommand { get; }

        /// <summary>
        /// This one issue is ignored. An item whose choice differs from its reason's setting is kept
        /// as an override in the user settings; the list is then refreshed.
        /// </summary>
        public bool IsInstanceIgnored
        {
            get => Model.IsInstanceIgnored;
            set
            {
                if (Model.IsInstanceIgnored == value)
                    return;

                Model.IsInstanceIgnored = value;
                var overrides = uiLocator.UserSettings.OverridenRegistryItemSyncIssues.Where(x => x.Id != Model.TrackedItemId).ToList();
                if (value != Model.IsReasonIgnored)
                {
                    overrides.Add(new OverridenRegistryItemSyncIssue
                    {
                        Id = Model.TrackedItemId,
                        Reason = Model.SyncIssueReason,
                        State = Model.SyncState,
                        IsFolder = Model.IsFolder(),
                        IsReasonIgnoredInRegistry = Model.IsReasonIgnored
                    });
                }
                uiLocator.UserSettings.OverridenRegistryItemSyncIssues = overrides;
                uiLocator.UserSettings.Save();

                RaisePropertyChanged();
                refreshEntriesUiCommand?.Execute(Model);
            }
        }

        /// <summary>
        /// Every issue with this reason is ignored, in this direction: the choice is saved in the
        /// settings and applied to every row of the reason.
        /// </summary>
        public bool IsReasonIgnored
        {
            get => Model.IsReasonIgnored;
            set
            {
                if (Model.IsReasonIgnored == value)
                    return;

                if (Operation == SyncStatusItemOperation.Download)
                    Settings.SaveDownloadSyncIssueReason(Model.SyncIssueReason, value);
                else
                    Settings.SaveUploadSyncIssueReason(Model.SyncIssueReason, value);

                RaisePropertyChanged();
                manageAllIssuesByType?.Execute(new KeyValuePair<SyncIssueItem, bool>(Model, value));
            }
        }
    }

    public class SyncStatusErrorInfoViewModel : SyncStatusItemInfoViewModel
    {
        public SyncStatusErrorInfoViewModel(SyncIssueItem model, SyncStatusItemTargetType targetType, SyncStatusItemOperation operation,
            SyncPoint syncPoint, UILocator uiLocator, ISettings settings, ICommand refreshEntriesUiCommand, ICommand manageAllIssuesByType)
            : base(model, targetType, operation, syncPoint, uiLocator, settings, refreshEntriesUiCommand, manageAllIssuesByType)
        {
        }

        public override string Description => SyncIssueReasonFormatter.FormatLong(Model.SyncIssueReason, Operation);

        public override string SupportUrl => SyncStatusSupportUrlFormatter.FormatErrorSupportUrl(Model.SyncIssueReason, Operation);
    }

    public class SyncStatusExclusionInfoViewModel : SyncStatusItemInfoViewModel
    {
        public SyncStatusExclusionInfoViewModel(SyncIssueItem model, SyncStatusItemTargetType targetType, SyncStatusItemOperation operation,
            SyncPoint syncPoint, UILocator uiLocator, SyncStatusExclusionType exclusionType, SyncStatusExclusionPolicyType exclusionPolicyType,
            ISettings settings, ICommand refreshEntriesUiCommand, ICommand manageAllIssuesByType)
            : base(model, targetType, operation, syncPoint, uiLocator, settings, refreshEntriesUiCommand, manageAllIssuesByType)
        {
            ExclusionType = exclusionType;
            ExclusionPolicyType = exclusionPolicyType;
        }

        public SyncStatusExclusionType ExclusionType { get; }

        public SyncStatusExclusionPolicyType ExclusionPolicyType { get; }

        public override string Description => SyncIssueExclusionFormatter.FormatLong(ExclusionType, ExclusionPolicyType);

        public override string SupportUrl => SyncStatusSupportUrlFormatter.FormatExclusionSupportUrl(ExclusionType, ExclusionPolicyType);
    }
}
