/*
 * Builds the bytes of a shortcut file whose URL is a sync point browse command in the custom
 * scheme. The id parts go into the URL, the URL goes into the fixed text template, and the text is
 * encoded with the runtime's default encoding.
 */
using System.Text;

namespace Dordalor.Client.Shell
{
    public class UrlSchemeCommands
    {
        public const string SCHEME_NAME = "syncp";
        public const string SYNCPOINT_BROWSE_COMMAND = "browse";

        /// <summary>
        /// The doubled braces are string.Format escapes, so the section header keeps its literal
        /// braces; only {0} is replaced, by the command URL.
        /// </summary>
        private const string URL_FILE_PATTERN =
            "[{{000214A0-0000-0000-C000-000000000046}}]\r\nProp3=19,0\r\n[InternetShortcut]\r\nIDList=\r\nURL={0}";

        public static byte[] CreateSyncPointBrowseCommandContent(Sync.SyncPointId syncPointId)
        {
            // The result has the form syncp://browse/<RegionalOrchestrationLayerId>/<Id>/.
            return CreateUrlCommandContent($"{SCHEME_NAME}://{SYNCPOINT_BROWSE_COMMAND}/{syncPointId.RegionalOrchestrationLayerId}/{syncPointId.Id}/");
        }

        private static byte[] CreateUrlCommandContent(string commandUrl)
        {
            var content = string.Format(URL_FILE_PATTERN, commandUrl);
            return Encoding.Default.GetBytes(content);
        }
    }
}
