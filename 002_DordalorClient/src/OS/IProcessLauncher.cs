/*
 * Launches a process by name in a fire-and-forget manner.
 */
namespace Dordalor.Client.OS
{
    public interface IProcessLauncher
    {
        void StartAndForget(string processName);
    }
}
