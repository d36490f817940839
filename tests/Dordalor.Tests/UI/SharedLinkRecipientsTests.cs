using System;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The recipients a shared link is mailed to: typed text becomes addresses, then contact tokens.
    /// </summary>
    public class SharedLinkRecipientsTests
    {
        [Fact]
        public void TypedTextYieldsEveryAddressWithoutItsBrackets()
        {
            Assert.Equal(new[] { "ann.lee@example.com", "bob@mail.example.org" },
                EmailHelper.ExtractAddressesFromToken("Ann Lee <ann.lee@example.com>; bob@mail.example.org, not-an-address"));
            Assert.Empty(EmailHelper.ExtractAddressesFromToken(""));
            Assert.Empty(EmailHelper.ExtractAddressesFromToken(null));
        }

        [Fact]
        public void AnAddressIsValidOnlyWholeAndUpTo250Characters()
        {
            Assert.True(EmailHelper.IsValidEmail("ann.lee@example.com"));
            Assert.False(EmailHelper.IsValidEmail("Ann <ann.lee@example.com>"));
            Assert.False(EmailHelper.IsValidEmail("ann.lee@example"));

            var local = new string('a', 250 - "@example.com".Length);
            Assert.True(EmailHelper.IsValidEmail(local + "@example.com"));
            Assert.False(EmailHelper.IsValidEmail(local + "a@example.com"));
        }

        [Fact]
        public void ATokenShowsNameAndAddressAndIsInvalidOnlyWhenFlaggedSo()
        {
            var person = new TokenViewModel(new ContactViewModel("Ann@Example.com", "Ann", "Lee"), "ann", ContactTypeEnum.ContactExternal);
            Assert.Equal("Ann Lee (Ann@Example.com)", person.Display);
            Assert.Equal("ann lee (ann@example.com)", person.ComparisonName);
            Assert.Equal("Ann@Example.com", person.ContactId);
            Assert.True(person.IsValid);
            Assert.False(person.IsGroup);

            var addressOnly = new TokenViewModel("bob@example.com", "bob", ContactTypeEnum.ContactInternal | ContactTypeEnum.ContactInvalid, "unknown");
            Assert.Equal("bob@example.com", addressOnly.Name);
            Assert.False(addressOnly.IsValid);
            Assert.Equal("unknown", addressOnly.InvalidContactMessage);

            var groupId = Guid.NewGuid();
            var group = new TokenViewModel(groupId, "Sales", "sales", ContactTypeEnum.ContactInternal);
            Assert.True(group.IsGroup);
            Assert.Equal(groupId.ToString(), group.ContactId);
            Assert.Throws<ArgumentNullException>(() => new ContactViewModel(Guid.NewGuid(), " "));
        }

        [Fact]
        public void TheSameRecipientIsRecognisedByItsIdAlone()
        {
            var comparer = new ContactViewModelComparer();
            Assert.True(comparer.Equals(new ContactViewModel("ann@example.com", "Ann"), new ContactViewModel("ann@example.com")));
            Assert.False(comparer.Equals(new ContactViewModel("ann@example.com"), new ContactViewModel("ANN@example.com")));
        }
    }
}
