namespace Dordalor.Client
{
    /// <summary>
    /// How times are written where people read them beside the log (the sync status export's
    /// local and UTC columns): the same sortable date and time to the second.
    /// </summary>
    public static class LoggingHelper
    {
        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
