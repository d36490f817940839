namespace Dordalor.Client
{
    /// <summary>
    /// The platform's own integration service, as the ServiceLocator holds and initializes it.
    /// </summary>
    public interface IPlatformInterface
    {
    }
}
