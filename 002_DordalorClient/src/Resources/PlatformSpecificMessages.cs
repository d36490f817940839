/*
 * Holds settable process-wide message strings; each stays null until some code assigns it, and
 * every reader sees the last value.
 */
namespace Dordalor.Client.Resources
{
    public class PlatformSpecificMessages
    {
        public static string CanMapAtPath_ChildAlreadyMapped_Singular { get; set; }
        public static string CanMapAtPath_ChildAlreadyMapped_Plural { get; set; }
        public static string CanMapAtPath_ChildAlreadyMapped_HelpUrl { get; set; }
        public static string SyncDrive_HelpUrl { get; set; }
    }
}
