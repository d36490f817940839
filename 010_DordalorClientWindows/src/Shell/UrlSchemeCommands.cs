/*
 * Builds the bytes of an internet shortcut file whose URL browses a sync point through the syncp
 * scheme, encoded with Encoding.Default.
 */
using System.Text;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Windows.Shell
{
    public class UrlSchemeCommands
    {
        public const string SCHEME_NAME = "syncp"; // shortcut for Dordalor protocol
        public const string SYNCPOINT_BROWSE_COMMAND = "browse";
        /// <summary>
        /// The doubled braces are literal braces for string.Format. Only {0} is replaced.
        /// </summary>
        private const string URL_FILE_PATTERN = "[{{000214A0-0000-0000-C000-000000000046}}]\r\nProp3=19,0\r\n[InternetShortcut]\r\nIDList=\r\nURL={0}";

        public static byte[] CreateSyncPointBrowseCommandContent(SyncPointId syncPointId)
        {
            return CreateUrlCommandContent(string.Format("{0}://{1}/{2}/{3}/", SCHEME_NAME, SYNCPOINT_BROWSE_COMMAND, syncPointId.RegionalOrchestrationLayerId, syncPointId.Id));
        }

        private static byte[] CreateUrlCommandContent(string commandUrl)
        {
            string content = string.Format(URL_FILE_PATTERN, commandUrl);
            return Encoding.Default.GetBytes(content);
        }
    }
}
