/*
 * Two message types that carry no data; their only content is the text that ToString returns.
 */
namespace Dordalor.Client
{
    public class SyncPointsReadyMessage
    {
        public override string ToString()
        {
            return "SyncPoint is ready";
        }
    }
    public class ScannerStartedMessage
    {
        public override string ToString()
        {
            return "Scanner started";
        }
    }
}
