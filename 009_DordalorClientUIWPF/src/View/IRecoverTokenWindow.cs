using System;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interface representing token recovery window.
    /// </summary>
    public interface IRecoverTokenWindow
    {
        /// <summary>
        /// Shows the window.
        /// </summary>
        void Show();

        /// <summary>
        /// Tries to focus the window.
        /// </summary>
        /// <returns>True if windows gets focused, false otherwise.</returns>
        bool Focus();

        /// <summary>
        /// Occurs when window is closed.
        /// </summary>
        event EventHandler Closed;
    }
}
