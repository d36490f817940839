/*
 * Turns raw bytes into a Message and a Message into a string.
 */
namespace Dordalor.Client.Events
{
    public interface IMessageSerializer
    {
        Message DeserializeFromBytes(byte[] content);

        string Serialize(Message message);
    }
}
