using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The password a protected shared link or a storage endpoint asks for.
    /// </summary>
    public class SharedLinkPasswordTests
    {
        /// <summary>
        /// The per-criterion breakdown is dropped; only the verdict counts here.
        /// </summary>
        private static bool Meets(PasswordComplexityRequirements requirements, string password) =>
            requirements.MeetRequirements(password.ConvertStringToSecureString(), out _);

        [Fact]
        public void AComplexLinkPasswordNeedsEveryKindOfCharacterAndTheLength()
        {
            // "Abcdef1!" has all four kinds in exactly 8 characters; "Abcde1!" has them in 7 and
            // fails on length.
            var complex = new PasswordComplexityRequirements(ShareLinkPasswordComplexity.Complex, 8);
            Assert.True(Meets(complex, "Abcdef1!"));
            Assert.False(Meets(complex, "Abcde1!"));
            // The breakdown shows the one criterion that failed: the missing uppercase letter.
            Assert.False(complex.MeetRequirements("abcdefg1!".ConvertStringToSecureString(), out var strength));
            Assert.True(strength.FitLengthCriteria && strength.HasLowercase && strength.HasNumber && strength.HasSpecial);
            Assert.False(strength.HasUppercase);

            // Default complexity checks only the length: 8 passes, 7 fails.
            var simple = new PasswordComplexityRequirements(ShareLinkPasswordComplexity.Default, 8);
            Assert.True(Meets(simple, "abcdefgh"));
            Assert.False(Meets(simple, "abcdefg"));
        }

        [Fact]
        public void AStoragePasswordFollowsThePolicyOptionsOnlyWhenEnabled()
        {
            var options = PasswordComplexityOptions.Upper | PasswordComplexityOptions.NumberOrSpecialCharacter;
            // 6 to 10 characters with an uppercase letter and a digit or symbol: "Abcdefg" has
            // neither, "abcdef7" has no uppercase, "Abcdefghij7" has 11 characters.
            var enabled = new PasswordComplexityRequirements(StoragePasswordComplexityPolicy.Enabled, 6, 10, options);
            Assert.True(Meets(enabled, "Abcdef!"));
            Assert.True(Meets(enabled, "Abcdef7"));
            Assert.False(Meets(enabled, "Abcdefg"));
            Assert.False(Meets(enabled, "abcdef7"));
            Assert.False(Meets(enabled, "Abcdefghij7"));

            // Disabled ignores the options and the length: 16 lowercase letters pass.
            var disabled = new PasswordComplexityRequirements(StoragePasswordComplexityPolicy.Disabled, 6, null, options);
            Assert.True(Meets(disabled, "abcdefghijklmnop"));
        }

        [Fact]
        public void AGeneratedPasswordMeetsTheRulesItWasMadeFor()
        {
            var requirements = new[]
            {
                new PasswordComplexityRequirements(ShareLinkPasswordComplexity.Complex, 16),
                new PasswordComplexityRequirements(StoragePasswordComplexityPolicy.Enabled, 4, 6,
                    PasswordComplexityOptions.Lower | PasswordComplexityOptions.Upper | PasswordComplexityOptions.Number | PasswordComplexityOptions.SpecialCharacter)
            };
            // Each rule set is checked against 20 generated passwords; the storage rules demand
            // four kinds within at most 6 characters.
            foreach (var r in requirements)
                for (var i = 0; i < 20; i++)
                    Assert.True(r.MeetRequirements(r.Generate(), out _));
        }
    }
}
