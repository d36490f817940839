using System.Globalization;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// The texts the interop types put in log lines and exceptions, looked up by culture.
    /// </summary>
    public static class InteropStrings
    {
        public static string Kernel32_Unknown(this CultureInfo culture) => "Unknown flags: ";

        public static string Kernel32_KnownAndUnknownFlags(this CultureInfo culture) => "{0}, unknown flags: {1}";

        public static string Kernel32_InvalidDateTimeString(this CultureInfo culture) => "(invalid date)";

        public static string Kernel32_FILETIME(this CultureInfo culture) => "FILETIME {0} ({1})";

        public static string Kernel32_FILE_OBJ(this CultureInfo culture) => "FILE_OBJ ";

        public static string Common_ApartmentStateMustBeSTA(this CultureInfo culture) => "The apartment state must be STA.";
    }
}
