using System;
using System.Collections.Generic;
using System.Windows;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Startup;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.View.InUse;
using Dordalor.Client.UI.WPF.ViewModel.InUse;

// The in-use badge and popup presenters, which 009's Module creates and UILocator starts, after
// their interfaces, their views and the channels the in-use tracker publishes on:
// the tracker says beside which Office window a synced file's badge shows, the badge opens the
// popup, and the tracker's mouse hooks close it.
namespace Dordalor.Client.UI.WPF.Presenters
{
    /// <summary>
    /// Shows the badge beside the window the tracker names (InUseBadgeEvents.VisibilityChanged),
    /// bound to an InUseBadgeViewModel of that window's file, unless the user hid the badge.
    /// </summary>
    internal sealed class InUseBadgePresenter : IInUseBadgePresenter, IStartable, IDisposable
    {
        private readonly ServiceLocator serviceLocator;
        private readonly UILocator uiLocator;
        private IDisposable subscription;
        private InUseBadgeView view;
        private InUseBadgeViewModel viewModel;
        private SyncPath currentPath;

        public InUseBadgePresenter(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            this.serviceLocator = serviceLocator;
            this.uiLocator = uiLocator;
        }

        public Window Window => view;

        public void Start()
        {
            subscription = InUseBadgeEvents.VisibilityChanged.Subscribe(uiLocator.Fiber, OnVisibilityChanged);
        }

        private void OnVisibilityChanged(InUseBadgeVisibilityChangeEventArgs e)
        {
            if (e.Visibility != InUseBadgeVisibility.Visible || uiLocator.UISettings.HideInUseBadge)
            {
                uiLocator.InUsePopupPresenter?.HidePopup();
                HideBadge();
                return;
            }

            view = view ?? new InUseBadgeView(uiLocator);
            if (viewModel == null || !Equals(e.SyncPath, currentPath))
            {
                viewModel?.Uninitialize();
                currentPath = e.SyncPath;
                viewModel = new InUseBadgeViewModel(uiLocator, serviceLocator.Threading.CreateNewFiber, e.SyncPath);
                viewModel.Initialize();
                view.DataContext = viewModel;
            }
            view.ShowBadge(e.WindowHandle);
        }

        public void HideBadge()
        {
            view?.HideBadge();
        }

        public void Dispose()
        {
            subscription?.Dispose();
            viewModel?.Uninitialize();
            view?.Dispose();
        }
    }

    /// <summary>
    /// Opens the popup of the badge's file under the badge, with the popup view model the Module
    /// makes for the file, and hands the tracker's clicks and hide requests to the view.
    /// </summary>
    internal sealed class InUsePopupPresenter : IInUsePopupPresenter, IStartable, IDisposable
    {
        private readonly ServiceLocator serviceLocator;
        private readonly UILocator uiLocator;
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();
        private IInUsePopupView view;
        private ActiveBindableObject viewModel;
        private SyncPath currentPath;

        public InUsePopupPresenter(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            this.serviceLocator = serviceLocator;
            this.uiLocator = uiLocator;
        }

        public void Start()
        {
            subscriptions.Add(serviceLocator.InUseNotifications.MouseClicked.Subscribe(uiLocator.Fiber, e => view?.OnMouseClicked(e)));
            subscriptions.Add(serviceLocator.InUseNotifications.HideInUsePopup.Subscribe(uiLocator.Fiber, _ => view?.OnHideInUsePopup()));
        }

        public void ShowPopup(SyncPath syncPath)
        {
            view = view ?? uiLocator.CreateInUsePopupView();
            view.Owner = uiLocator.InUseBadgePresenter.Window;
            if (viewModel == null || !Equals(syncPath, currentPath))
            {
                viewModel?.Uninitialize();
                currentPath = syncPath;
                viewModel = uiLocator.CreateInUsePopupViewModel(syncPath);
                viewModel.Initialize();
                view.DataContext = viewModel;
            }
            view.ShowPopup(InUsePopupOpenType.Manual);
        }

        public void HidePopup()
        {
            view?.HidePopup();
        }

        public void ShowSettingsPopup()
        {
            view?.ShowSettingsPopup();
        }

        public void HideSettingsPopup()
        {
            view?.HideSettingsPopup();
        }

        public void Dispose()
        {
            subscriptions.ForEach(s => s.Dispose());
            viewModel?.Uninitialize();
            view?.Dispose();
        }
    }
}
