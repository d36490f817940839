namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// View Model for the Title
    /// </summary>
    public class Title
    {
        /// <summary>
        /// Title displayed
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Text displayed
        /// </summary>
        public override string ToString()
        {
            // Returns Text unchanged, so an unset Text gives null, not an empty string.
            return Text;
        }
    }
}
