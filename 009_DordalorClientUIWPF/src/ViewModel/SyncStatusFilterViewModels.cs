using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// A check box of the type filter (errors, user exclusions, admin exclusions). A change is
    /// published on UIEvents.SyncStatusSelectionTypeUpdated, which reloads the list.
    /// </summary>
    public class SyncStatusReasonTypeViewModel : BindableObject
    {
        private readonly UIEvents uiEvents;
        private bool isSelected;

        public SyncStatusReasonTypeViewModel(UIEvents uiEvents, SyncStatusItemTypeFilter value, string visibleName)
        {
            this.uiEvents = uiEvents;
            Value = value;
            VisibleName = visibleName;
        }

        public SyncStatusItemTypeFilter Value { get; }

        public string VisibleName { get; }

        public bool IsSelected
        {
            get => isSelected;
            set => SetValue(ref isSelected, value, () => uiEvents.SyncStatusSelectionTypeUpdated.Publish(this));
        }
    }

    /// <summary>
    /// A check box of the error reason filter, one per reason and direction. A change is published
    /// on UIEvents.ErrorTypeFilterUpdated, which reloads the list.
    /// </summary>
    public class SyncStatusErrorTypeViewModel : BindableObject
    {
        private readonly UIEvents uiEvents;
        private bool isSelected;

        public SyncStatusErrorTypeViewModel(UIEvents uiEvents, SyncIssueReason reason, SyncStatusItemOperation operation)
        {
            this.uiEvents = uiEvents;
            Reason = reason;
            Operation = operation;
        }

        public SyncIssueReason Reason { get; }

        public SyncStatusItemOperation Operation { get; }

        public string VisibleName => SyncIssueReasonFormatter.FormatShort(Reason, Operation);

        public string OperationText => SyncStatusItemOperationFormatter.FormatShort(Operation);

        public bool IsSelected
        {
            get => isSelected;
            set => SetValue(ref isSelected, value, () => uiEvents.ErrorTypeFilterUpdated.Publish(this));
        }
    }
}
