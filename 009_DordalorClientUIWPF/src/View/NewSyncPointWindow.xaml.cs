using System;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The window that announces new sync points (NewSyncpointWindowManager opens it): the user
    /// picks the ones to sync now or closes it. The view model carries the locator it needs.
    /// </summary>
    public partial class NewSyncPointWindow : INewSyncPointWindow
    {
        public NewSyncPointWindow(INewSyncPointViewModel newSyncPointViewModel, UILocator uiLocator)
        {
            this.ViewModel = newSyncPointViewModel ?? throw new ArgumentNullException(nameof(newSyncPointViewModel));
            InitializeComponent();
            DataContext = newSyncPointViewModel;

            notNowButton.Click += (sender, e) => Close();
            newSyncPointViewModel.Close += Close;
            Closed += (sender, e) =>
            {
                newSyncPointViewModel.Close -= Close;
                newSyncPointViewModel.Dispose();
            };
        }

        public INewSyncPointViewModel ViewModel { get; }
    }
}
