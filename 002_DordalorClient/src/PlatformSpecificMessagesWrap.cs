/*
 * Points the shared platform-specific message and help-link slots at their Windows texts and URLs.
 * SetUp has to run before any code reads those slots. Calling it again only assigns the same
 * values.
 */
namespace Dordalor.Client
{
    public static class PlatformSpecificMessagesWrap
    {
        public static void SetUp()
        {
            Resources.PlatformSpecificMessages.CanMapAtPath_ChildAlreadyMapped_Singular =
                Resources.Messages.CanMapAtPath_ChildAlreadyMapped_Singular_Windows;
            Resources.PlatformSpecificMessages.CanMapAtPath_ChildAlreadyMapped_Plural =
                Resources.Messages.CanMapAtPath_ChildAlreadyMapped_Plural_Windows;
            Resources.PlatformSpecificMessages.CanMapAtPath_ChildAlreadyMapped_HelpUrl =
                Resources.Urls.CanMapAtPath_ChildAlreadyMapped_HelpUrl_Windows;
            Resources.PlatformSpecificMessages.SyncDrive_HelpUrl =
                Resources.Urls.SyncDrive_Windows_HelpUrl;
        }
    }
}
