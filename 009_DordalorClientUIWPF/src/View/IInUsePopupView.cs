/*
 * View contract for a WPF popup. A presenter sets its DataContext, Owner and Visibility and reads
 * IsMouseOver. It calls show and hide methods for the whole popup and for its settings and
 * users-list sub-popups, and forwards mouse clicks to it.
 */
using Dordalor.Client.Input;
using Dordalor.Client.UI.WPF.Data;
using System.Windows;

namespace Dordalor.Client.UI.WPF.View
{
    public interface IInUsePopupView
    {
        object DataContext { get; set; }

        Window Owner { get; set; }

        bool IsMouseOver { get; }

        Visibility Visibility { get; set; }

        void HideSettingsPopup();

        void ShowSettingsPopup();

        void ShowUsersListPopup();

        void HideUsersListPopup();
        void ShowPopup(InUsePopupOpenType type);

        void HidePopup();

        void Dispose();

        void OnHideInUsePopup();

        void OnMouseClicked(MouseInputEventParams eventParams);
    }
}
