/*
 * Window that hosts the storage vault details control and passes it the UI locator and an optional
 * storage endpoint id.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interaction logic for StorageVaultDetailsWindow.xaml
    /// </summary>
    internal sealed partial class StorageVaultDetailsWindow : Window
    {
        public StorageVaultDetailsWindow(global::Dordalor.Client.UI.WPF.UILocator uiLocator, Guid? storageEndpointId = null)
        {
            if (uiLocator == null)
            {
                throw new ArgumentNullException("uiLocator");
            }

            InitializeComponent();

            // Must follow InitializeComponent, which creates StorageVaultDetailsControl; a null
            // storageEndpointId is passed on unchanged.
            StorageVaultDetailsControl.Initialize(uiLocator, storageEndpointId);
        }
    }
}
