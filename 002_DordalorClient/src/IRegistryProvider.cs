using Microsoft.Win32;

namespace Dordalor.Client
{
    /// <summary>
    /// Provided mockable access to simple operations from <see cref="Registry"/> class.
    /// </summary>
    public interface IRegistryProvider
    {
        /// <summary>
        /// Retrieves a subkey's value of any RegistryValueKind regardless if it is string or DWORD. 
        /// If the name/value pair doesn't exist, the given defaultValue will be returned.
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        object Registry_GetValue(string keyName, string valueName, object defaultValue);
        /// <summary>
        /// Sets the name/value pair on the given key.
        /// Createst the key if it does not exists
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <param name="valueKind"></param>
        void Registry_SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind);
        /// <summary>
        /// Deletes the given name/value pair.
        /// Does nothing if there is no pair or key with given path
        /// </summary>
        /// <param name="relativeRegistryPath">Navigation sublings</param>
        /// <param name="valueName">Settings name</param>
        void Registry_DeleteValue(string relativeRegistryPath, string valueName);
    }
}
