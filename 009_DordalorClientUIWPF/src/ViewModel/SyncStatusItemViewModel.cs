using System;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// One row of the sync status list: an issue the sync engine reports for a file or folder in one
    /// direction.
    /// </summary>
    public abstract class SyncStatusItemViewModel : ActiveBindableObject
    {
        protected SyncStatusItemViewModel(SyncIssueItem model, SyncStatusItemOperation operation, SyncStatusItemTargetType targetType)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            Operation = operation;
            TargetType = targetType;
            OriginalPath = model.SyncPath.CalculateOriginalPath();
        }

        public SyncIssueItem Model { get; }

        public SyncStatusItemOperation Operation { get; }

        public SyncStatusItemTargetType TargetType { get; }

        public abstract SyncStatusItemType Type { get; }

        /// <summary>
        /// The short text of the issue.
        /// </summary>
        public abstract string Issue { get; }

        public string OriginalPath { get; }

        public string Name => System.IO.Path.GetFileName(OriginalPath);

        public string FolderPath => System.IO.Path.GetDirectoryName(OriginalPath);

        public DateTime? TimeUtc => Model.LastSyncErrorTimeUtc;

        public string OperationText => SyncStatusItemOperationFormatter.FormatShort(Operation);

        public string TypeText => SyncStatusItemTypeFormatter.FormatShort(Type);

        public bool IsIgnored => Model.IsInstanceIgnored;

        /// <summary>
        /// Tells the view that the issue's flags may have changed.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(nameof(IsIgnored));
            RaisePropertyChanged(nameof(Issue));
        }

        public string[] ToExportedData()
        {
            return SyncStatusExporter.FormatExportedData(Issue, Type, Name, Operation, FolderPath, TimeUtc, IsIgnored);
        }
    }

    public class SyncStatusErrorItemViewModel : SyncStatusItemViewModel
    {
        public SyncStatusErrorItemViewModel(SyncIssueItem model, SyncStatusItemOperation operation, SyncStatusItemTargetType targetType)
            : base(model, operation, targetType)
        {
        }

        public override SyncStatusItemType Type => SyncStatusItemType.Error;

        public override string Issue => SyncIssueReasonFormatter.FormatShort(Model.SyncIssueReason, Operation);
    }

    public class SyncStatusExclusionItemViewModel : SyncStatusItemViewModel
    {
        public SyncStatusExclusionItemViewModel(SyncIssueItem model, SyncStatusItemOperation operation, SyncStatusItemTargetType targetType, ISyncStatusManager syncStatusManager)
            : base(model, operation, targetType)
        {
            ExclusionPolicyType = (model as IExclusionSyncIssueItem)?.ExclusionPolicyType ?? SyncStatusExclusionPolicyType.None;
            ExclusionType = GetExclusionType(model, syncStatusManager);
        }

        public override SyncStatusItemType Type => SyncStatusItemType.Exclusion;

        public SyncStatusExclusionType ExclusionType { get; }

        public SyncStatusExclusionPolicyType ExclusionPolicyType { get; }

        public override string Issue => SyncIssueExclusionFormatter.FormatShort(ExclusionType, ExclusionPolicyType);

        /// <summary>
        /// The kinds of the exclusion rules that match the item's path.
        /// </summary>
        private static SyncStatusExclusionType GetExclusionType(SyncIssueItem model, ISyncStatusManager syncStatusManager)
        {
            var result = SyncStatusExclusionType.None;
            if (syncStatusManager.TryGetExclusionRulesBySyncPath(model.SyncPath, model.IsFolder(), out var exclusions))
            {
                foreach (var exclusion in exclusions)
                {
                    switch (exclusion.ExclusionType)
                    {
                        case Exclude.ExclusionType.Regex: result |= SyncStatusExclusionType.Pattern; break;
                        case Exclude.ExclusionType.IndividualFile: result |= SyncStatusExclusionType.File; break;
                        case Exclude.ExclusionType.FilesWithSameName: result |= SyncStatusExclusionType.FileName; break;
                        case Exclude.ExclusionType.FilesOfSameType: result |= SyncStatusExclusionType.FileType; break;
                        case Exclude.ExclusionType.IndividualFolder: result |= SyncStatusExclusionType.Folder; break;
                    }
                }
            }
            return result;
        }
    }
}
