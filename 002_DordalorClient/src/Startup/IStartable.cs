/*
 * Minimal contract for components started by a parameterless Start call.
 */
namespace Dordalor.Client.Startup {
    public interface IStartable {
        void Start();
    }
}
