/*
 * Starts logging with the service locator and stops it again.
 */
namespace Dordalor.Client.Startup
{
    public interface ILoggerRunner
    {
        void StartLogger(ServiceLocator serviceLocator);
        void StopLogger();
    }
}
