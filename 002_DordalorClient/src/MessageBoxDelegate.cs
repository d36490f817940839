namespace Dordalor.Client {
    /// <summary>
    /// Creates Message box delegate.
    /// </summary>
    /// <param name="title">showns message box caption.</param>
    /// <param name="message">message to display.</param>
    public delegate void MessageBoxDelegate(string title, string message, string url);
}
