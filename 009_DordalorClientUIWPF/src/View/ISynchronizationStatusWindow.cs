/*
 * Status window contract: display the window, start a fade timer from a wait time and a fade
 * length, show recent files, and reset opacity.
 */
using System;
using System.Windows;

namespace Dordalor.Client.UI.WPF.View
{
    public interface ISynchronizationStatusWindow
    {
        void Display();
        void ActivateMainFaderTimer(TimeSpan waitForFade, TimeSpan fadeLength);
        Visibility Visibility { get; }
        void ShowRecentFiles();
        void ResetOpacity();
    }
}
