 /*
  * A bindable view model for one contact entry, which can also stand for a group. Name, Display
  * and GroupId raise change notifications, and setting GroupId also refreshes IsGroup.
  */
 using System;

namespace Dordalor.Client.UI.WPF.ViewModel {
    public class Contact : BaseViewModel {
        private string name;
        private string display;
        private string comparisonName;
        private Guid? groupId;

        public string Name {
            get { return name; }
            set {
                name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Display {
            get { return display; }
            set {
                display = value; 
                RaisePropertyChanged(() => Display);
            }
        }

        public string ComparisonName {
            get { return comparisonName; }
            // Stored lowercased with the invariant culture, so "Ann" becomes "ann" whatever the
            // user's locale. A null value throws here, and no change notification is raised.
            set { comparisonName = value.ToLowerInvariant(); }
        }

        /// <summary>
        /// A contact counts as a group exactly when GroupId holds a value.
        /// </summary>
        public bool IsGroup {
            get { return GroupId.HasValue; }
        }

        public Guid? GroupId {
            get { return groupId; }
            set {
                groupId = value;
                RaisePropertyChanged(() => GroupId);
                RaisePropertyChanged(() => IsGroup);
            }
        }
    }
}
