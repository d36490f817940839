/*
 * View model for an alert popup. The view binds its position, size, title, message and image. It
 * reports show, mouse enter and leave, click and close through the On methods. The model exposes
 * the Show, Closed, StopClosing and StartClosing events and a settable AutoCloseDelay.
 */
using System;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IAlertMessageViewModel
    {
        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        AlertMessage AlertMessage { get; set; }

        string Title { get; }

        string Message { get; }

        ImageSource Image { get; }

        TimeSpan AutoCloseDelay { get; set; }

        void OnShow();

        void OnMouseEnter();

        void OnMouseLeave();

        void OnClosed();

        void OnClick();

        event EventHandler Show;

        event EventHandler Closed;

        event EventHandler StopClosing;

        event EventHandler StartClosing;
    }
}
