namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Options of filtering contacts inside SFS
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        /// Instant applies on each keystroke; Delayed waits before searching contacts.
        /// </summary>
        Instant, // use flat search (contain filter + sort)
        Delayed  // use contacts search (ltrim filter)
    }
}
