using Dordalor.Client.UI.WPF.Helpers;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The recipients a shared link is mailed to: typed text becomes addresses.
    /// </summary>
    public class SharedLinkRecipientsTests
    {
        [Fact]
        public void TypedTextYieldsEveryAddressWithoutItsBrackets()
        {
            // Both ";" and "," separate entries; the display name and brackets are dropped and
            // text without an address is skipped. Empty and null both give nothing.
            Assert.Equal(new[] { "ann.lee@example.com", "bob@mail.example.org" },
                EmailHelper.ExtractAddressesFromToken("Ann Lee <ann.lee@example.com>; bob@mail.example.org, not-an-address"));
            Assert.Empty(EmailHelper.ExtractAddressesFromToken(""));
            Assert.Empty(EmailHelper.ExtractAddressesFromToken(null));
        }

        [Fact]
        public void AnAddressIsValidOnlyWholeAndUpTo250Characters()
        {
            Assert.True(EmailHelper.IsValidEmail("ann.lee@example.com"));
            // The display-name form is refused, and so is a domain with no dot.
            Assert.False(EmailHelper.IsValidEmail("Ann <ann.lee@example.com>"));
            Assert.False(EmailHelper.IsValidEmail("ann.lee@example"));

            // 238 characters plus the 12 of "@example.com" make 250, which passes; one more makes
            // 251, which fails.
            var local = new string('a', 250 - "@example.com".Length);
            Assert.True(EmailHelper.IsValidEmail(local + "@example.com"));
            Assert.False(EmailHelper.IsValidEmail(local + "a@example.com"));
        }
    }
}
