using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// The user's name as the lock windows and the in-use popup show it. Written for issue 8 from
    /// its callers (NonOwnerFileLockDetailsViewModel, OpeningLockedFileInOfficeOnlineViewModel),
    /// which treat a blank result as "no name known".
    /// </summary>
    internal static class UserExtensions
    {
        public static string ToFullUserNameString(this User user) => $"{user.FirstName} {user.LastName}".Trim();
    }
}
