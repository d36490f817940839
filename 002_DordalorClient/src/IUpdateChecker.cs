namespace Dordalor.Client
{
    /// <summary>
    /// The service that checks for client updates (<see cref="UpdateChecker"/>), as the
    /// ServiceLocator holds it.
    /// </summary>
    public interface IUpdateChecker
    {
    }
}
