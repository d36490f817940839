/*
 * Picks the data template for in-use popup content from the view type id of an
 * InUsePopupContentViewModelBase item, choosing among five templates supplied through its
 * properties.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel.InUse;

namespace Dordalor.Client.UI.WPF.View.InUse
{
    public class InUseContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SimpleStatusTemplate
        {
            get;
            set;
        }

        public DataTemplate NoLockTemplate
        {
            get;
            set;
        }

        public DataTemplate NonLockOwnerTemplate
        {
            get;
            set;
        }

        public DataTemplate LockOwnerTemplate
        {
            get;
            set;
        }

        public DataTemplate OfflineTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null for items of any other type and for ids without a case here; it also yields
        /// null when the matching template property was never set.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is InUsePopupContentViewModelBase)
            {
                switch (((InUsePopupContentViewModelBase)item).ViewTypeId)
                {
                    case ViewTypeId.Status:
                        return this.SimpleStatusTemplate;
                    case ViewTypeId.NotLocked:
                        return this.NoLockTemplate;
                    case ViewTypeId.NonLockOwner:
                        return this.NonLockOwnerTemplate;
                    case ViewTypeId.LockOwner:
                        return this.LockOwnerTemplate;
                    case ViewTypeId.Offline:
                        return this.OfflineTemplate;
                }
            }
            return null;
        }
    }
}
