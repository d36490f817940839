/*
 * Startup contract that hands components the service locator so they can initialize themselves.
 */
namespace Dordalor.Client.Startup {
    public interface IInitializable {
        void Initialize(ServiceLocator serviceLocator);
    }
}
