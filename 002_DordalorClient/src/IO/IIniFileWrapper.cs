/*
 * Writes one key's value into a section of a given INI file.
 */
namespace Dordalor.Client.IO
{
    public interface IIniFileWrapper
    {
        void WriteValue(string section, string key, string value, string filePath);
    }
}
