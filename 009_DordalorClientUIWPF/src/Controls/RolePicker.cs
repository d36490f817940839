/*
 * Shows a list of items in a drop-down popup and lets the user pick one by mouse click or the
 * Return key. Each item is wrapped in a RolePickerItem container, which gets preview mouse and key
 * handlers when prepared and loses them when cleared. Selection changes are copied onto the
 * containers' IsSelected. The template may supply PART_Button and PART_Popup, and the null checks
 * allow either to be missing. Opening the popup moves focus to an item, and picking an item or
 * pressing Escape closes the popup and returns focus to the button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Dordalor.Client.UI.WPF.Controls
{
    internal sealed class RolePicker : Selector
    {
        /// <summary>
        /// Registered with no metadata, so the value is null until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemTemplateProperty
            = DependencyProperty.Register(
                nameof(SelectedItemTemplate),
                typeof(DataTemplate),
                typeof(RolePicker));

        /// <summary>
        /// Registered with no metadata, so it defaults to false; ClosePopup sets Popup.IsOpen
        /// directly and does not change this property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty
            = DependencyProperty.Register(
                nameof(IsDropDownOpen),
                typeof(bool),
                typeof(RolePicker));

        private UIElement button;
        private Popup popup;

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already RolePickerItem serve as their own containers, so no wrapper
            // is generated for them.
            return item is RolePickerItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RolePickerItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject d, object item)
        {
            base.PrepareContainerForItemOverride(d, item);
            if (d is RolePickerItem container)
            {
                // A container generated after the selection was made would not show it otherwise,
                // because OnSelectionChanged only reaches containers that existed at that time.
                if (Equals(item, this.SelectedItem))
                {
                    container.IsSelected = true;
                }

                // Preview events let the picker see the click or key before the item's content can
                // handle it.
                container.PreviewMouseLeftButtonDown += this.OnRolePickerItemMouseLeftButtonDown;
                container.PreviewKeyDown += this.OnRolePickerItemKeyDown;
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject d, object item)
        {
            base.ClearContainerForItemOverride(d, item);
            if (d is RolePickerItem container)
            {
                // This undoes the subscriptions made in PrepareContainerForItemOverride; without
                // it, a container that is prepared again would get a second handler.
                container.PreviewMouseLeftButtonDown -= this.OnRolePickerItemMouseLeftButtonDown;
                container.PreviewKeyDown -= this.OnRolePickerItemKeyDown;
                container.IsSelected = false;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            foreach (object item in e.RemovedItems)
            {
                // ContainerFromItem gives no RolePickerItem for items whose container has not been
                // generated, so the pattern check skips them.
                if (this.ItemContainerGenerator.ContainerFromItem(item) is RolePickerItem container)
                {
                    container.IsSelected = false;
                }
            }

            foreach (object item in e.AddedItems)
            {
                if (this.ItemContainerGenerator.ContainerFromItem(item) is RolePickerItem container)
                {
                    container.IsSelected = true;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.button = this.GetTemplateChild("PART_Button") as UIElement;

            // OnApplyTemplate can run more than once, and unhooking the old popup stops a
            // discarded template from still calling OnPopupOpened.
            if (this.popup != null)
            {
                this.popup.Opened -= this.OnPopupOpened;
            }

            this.popup = this.GetTemplateChild("PART_Popup") as Popup;

            if (this.popup != null)
            {
                this.popup.Opened += this.OnPopupOpened;
            }
        }

        public DataTemplate SelectedItemTemplate
        {
            get => (DataTemplate)this.GetValue(SelectedItemTemplateProperty);
            set => this.SetValue(SelectedItemTemplateProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)this.GetValue(IsDropDownOpenProperty);
            set => this.SetValue(IsDropDownOpenProperty, value);
        }

        private void ClosePopup()
        {
            if (this.popup != null)
            {
                this.popup.IsOpen = false;
            }
            if (this.button != null)
            {
                // Focusing the button keeps keyboard focus from staying inside the closed popup.
                this.button.Focus();
            }
        }

        private void OnPopupOpened(object sender, EventArgs e)
        {
            if (!this.Items.IsEmpty)
            {
                // For example, with no selection and items A and B, focus goes to A's container;
                // if that container has not been generated yet, nothing is focused.
                object obj = this.SelectedItem ?? this.Items[0];

                if (this.ItemContainerGenerator.ContainerFromItem(obj) is UIElement container)
                {
                    container.Focus();
                }
            }
        }

        private void OnRolePickerItemMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // The sender is the container the handler was attached to, and marking the event
            // handled stops the click from going further into the item.
            this.SelectedItem = this.ItemContainerGenerator.ItemFromContainer(sender as DependencyObject);
            this.ClosePopup();
            e.Handled = true;
        }

        private void OnRolePickerItemKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    this.SelectedItem = this.ItemContainerGenerator.ItemFromContainer(sender as DependencyObject);
                    this.ClosePopup();
                    e.Handled = true;
                    break;
                // Escape closes the popup without changing the selection.
                case Key.Escape:
                    this.ClosePopup();
                    e.Handled = true;
                    break;
            }
        }
    }
}
