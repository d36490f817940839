/*
 * Code-behind for the folder management window: it binds the window to its view model, opens
 * storage vault details as modal dialogs owned by this window, and sets the minimum width from the
 * view model after the toolbar reports its width. The selected view options are saved to user
 * settings when closing, and the view model is disposed once the window has closed.
 */
using System;
using System.ComponentModel;
using Dordalor.Client.Message;
using Dordalor.Client.UI.WPF.UIExtensions;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using Dordalor.Client.UI.WPF.Properties;

    /// <summary>
    /// Interaction logic for ManageFolders.xaml.
    /// </summary>
    public partial class ManageFoldersWindow : Window, IManageFoldersWindow, IDialogWindow
    {
        private IManageFoldersVM manageFoldersVM;

        public ManageFoldersWindow(IManageFoldersVM manageFoldersVM)
        {
            // DataContext is set before InitializeComponent, so bindings created while the markup
            // loads resolve against the view model.
            DataContext = this.manageFoldersVM = manageFoldersVM;
            InitializeComponent();

            Closed += (sender, e) => this.manageFoldersVM.Dispose();
            // Closing runs before Closed, so the settings handler reads the view model before the
            // Closed handler disposes it.
            Closing += this.ManageFoldersWindow_Closing;

            this.manageFoldersVM.ShowStorageDetails += id => new StorageVaultDetailsWindow(this.manageFoldersVM.UiLocator, id).ShowDialog(this);
            
            this.toolBarControl.WidthCalulated += toolBarControl_WidthCalulated;           
        }

        private void toolBarControl_WidthCalulated(object sender, EventArgs e)
        {
            // The width comes from the view model, not from the event arguments.
            MinWidth = manageFoldersVM.UserControlWidth;
        }

        private void ManageFoldersWindow_Closing(object sender, CancelEventArgs e)
        {
            Settings.Default.SelectedFolderOption = (int)this.manageFoldersVM.SelectedFolderOption;
            Settings.Default.SelectedComputerOption = (int)this.manageFoldersVM.SelectedComputerOption;
            Settings.Default.SelectedSharedOption = (int)this.manageFoldersVM.SelectedSharedOption;
            Settings.Default.FolderViewIsSelected = this.manageFoldersVM.FolderViewIsSelected;
            Settings.Default.Save();
        }

        private void ListViewFolders_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Moves keyboard focus to the list when it becomes visible; hiding it does nothing.
            sender.IfIs<Control>(control => { if (control.IsVisible) { control.Focus(); } });
        }
    }
}
