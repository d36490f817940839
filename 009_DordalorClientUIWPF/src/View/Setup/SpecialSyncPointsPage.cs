/*
 * Code-behind for the special sync points setup page. It measures its content grid with unlimited
 * space and stores the rounded desired height in WindowHeight, once at construction and again when
 * loaded. It binds to the registration view model, toggles the selected item's check mark with the
 * space key, and advances past the special sync points step.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for SpecialSyncPointsPage.xaml
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    public partial class SpecialSyncPointsPage
    {
        public SpecialSyncPointsPage(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();
            // Measuring against infinite size gives the content's natural height; for example, a
            // desired 312.6 rounds to 313.
            GridContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            this.WindowHeight = System.Math.Round(GridContent.DesiredSize.Height);
            DataContext = registerViewModel;
            Loaded += this.OnSpecialSyncPointsPageLoaded;
        }

        private void OnSpecialSyncPointsPageLoaded(object sender, RoutedEventArgs e)
        {
            // The grid is measured again on load, so the height reflects the page as it then
            // stands, including bound data.
            GridContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            this.WindowHeight = System.Math.Round(GridContent.DesiredSize.Height);  
        }

        private void OnListViewPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                var listViewItem = this.ListFolders.SelectedItem;

                if (listViewItem != null)
                {
                    //ugly but it will do the job. Assumption here is that data binding will push back changes in IsChecked property back to the SyncPointViewToMap item.
                    if (listViewItem is SyncPointViewToMapViewModel)
                    {
                        SyncPointViewToMapViewModel syncPointViewToMap = listViewItem as SyncPointViewToMapViewModel;
                        // Any selected view-model item is toggled, whatever its other state.
                        syncPointViewToMap.IsChecked = !syncPointViewToMap.IsChecked;
                    }
                }
            }
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            ((IRegisterViewModel)this.DataContext).Next(RegistrationStep.SpecialSyncPoints);
        }
    }
}
