namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    using Dordalor.Client.UI.WPF.Framework;

    /// <summary>
    /// Defines the <see cref="TagViewModel" />.
    /// </summary>
    public class TagViewModel
    {
        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the ClickUrlCommand.
        /// </summary>
        public IRelayCommand ClickUrlCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TagViewModel" /> class.
        /// </summary>
        /// <param name="uiLocator">The <see cref="UILocator" />.</param>
        /// <param name="url">The url.</param>
        public TagViewModel(UILocator uiLocator, string url)
        {
            // The tag text shown is the same string the command later passes to the search, so
            // both always agree.
            this.Description = url;
            // The lambda captures url and uiLocator, so the search target is fixed at
            // construction; the command parameter is ignored and a later change to Description
            // does not alter where a click browses.
            this.ClickUrlCommand = new RelayCommand(_ => uiLocator.BrowseToTagsSearch.Invoke(url));
        }
    }
}
