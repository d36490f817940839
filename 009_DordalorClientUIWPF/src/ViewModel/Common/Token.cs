namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// Defines the <see cref="Token" />.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// Gets the Index.
        /// </summary>
        public int? Index { get; }

        /// <summary>
        /// Gets the Delimiter.
        /// </summary>
        public string Delimiter { get; }

        /// <summary>
        /// Gets or sets the Item.
        /// </summary>
        public ITokenItem Item { get; set; }

        /// <summary>
        /// Gets or sets the TokenKey.
        /// </summary>
        public string TokenKey { get; set; }

        /// <summary>
        /// Gets the TokenTextToCleanup.
        /// </summary>
        public string TokenTextToCleanup { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Token" /> class.
        /// </summary>
        /// <param name="delimiter">The delimiter.</param>
        /// <param name="tokenTextToCleanup">The tokenTextToCleanup.</param>
        /// <param name="index">The index.</param>
        public Token(string delimiter, string tokenTextToCleanup, int? index = null)
        {
            // Delimiter, TokenTextToCleanup and Index are get-only and set here once; only Item
            // and TokenKey may change after construction.
            this.Delimiter = delimiter;
            this.TokenTextToCleanup = tokenTextToCleanup;
            // Index defaults to null when the caller gives no position; consumers must handle a
            // token without an index.
            this.Index = index;
        }
    }
}
