/*
 * Exposes a favoriting-in-progress flag and a parameterless RequestClosePresenter event.
 */
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ILowFreeSpaceOnFavoriteViewModel
    {
        bool IsFavoritingInProgress { get; }

        event Action RequestClosePresenter;
    }
}
