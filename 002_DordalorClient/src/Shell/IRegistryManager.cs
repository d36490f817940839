/*
 * Registry access contract: read a named value under a key, write one, or delete a key.
 */
namespace Dordalor.Client.Shell {
    public interface IRegistryManager {
        object ReadValue(string key, string name);
        void DeleteKey(string key);
        void WriteValue(string key, string name, object value);
    }
}
