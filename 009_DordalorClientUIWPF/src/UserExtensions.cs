using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// The user's name as the lock windows and the in-use popup show it. Its
    /// callers (NonOwnerFileLockDetailsViewModel, OpeningLockedFileInOfficeOnlineViewModel)
    /// treat a blank result as "no name known".
    /// </summary>
    internal static class UserExtensions
    {
        public static string ToFullUserNameString(this User user) => $"{user.FirstName} {user.LastName}".Trim();
    }
}
