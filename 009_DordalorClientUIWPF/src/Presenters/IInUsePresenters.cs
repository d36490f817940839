using System.Windows;
using Dordalor.Client.Cache;

namespace Dordalor.Client.UI.WPF.Presenters
{
    /// <summary>
    /// The popup that lists who else has a file open.
    /// </summary>
    public interface IInUsePopupPresenter
    {
        void ShowPopup(SyncPath syncPath);

        void HidePopup();

        void ShowSettingsPopup();

        void HideSettingsPopup();
    }

    /// <summary>
    /// The badge shown beside the window of a file that is in use.
    /// </summary>
    public interface IInUseBadgePresenter
    {
        Window Window { get; }

        void HideBadge();
    }
}
