namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// A UI service that UILocator.Initialize hands the locator to before anything starts.
    /// </summary>
    public interface IUIInitializable
    {
        void Initialize(UILocator uiLocator);
    }
}
