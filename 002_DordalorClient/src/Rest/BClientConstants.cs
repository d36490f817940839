namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Element names of the file lock requests the client sends; each member's element is named
    /// after the member.
    /// </summary>
    public static class BClientConstants
    {
        public const string FilelockrequestElement = "filelockrequest";
        public const string FilelockpatchrequestElement = "filelockpatchrequest";

        public static class FileLockRequestElements
        {
            public const string DurationSeconds = "DurationSeconds";
            public const string LatestKnownFileVersionId = "LatestKnownFileVersionId";
            public const string TriggeringAction = "TriggeringAction";
        }

        public static class FilelockPatchRequestElements
        {
            public const string DurationSeconds = "DurationSeconds";
            public const string UpdateDurationSeconds = "UpdateDurationSeconds";
            public const string TriggeringAction = "TriggeringAction";
        }
    }
}
