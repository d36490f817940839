using System;
using System.Security;
using System.Threading.Tasks;
using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Making a file's shared link: the company policy's password and expiry go with the request,
    /// the link is kept and copied; a refused request is reported to the window and nothing is copied.
    /// </summary>
    public class SharedLinkCreationTests
    {
        private const string File = @"C:\Users\ann\Dordalor\Plans\budget.xlsx";
        private readonly SetupRig rig = new SetupRig();

        private SharedLinkViewModel NewSharedLink()
        {
            // The policy turns on the password and a 7-day expiry, so the request must carry true,
            // Enabled and 7.
            var policy = new Dordalor.Client.Policy(new Dordalor.Client.Rest.Policy
            {
                ShareLinkPasswordProtectedPolicy = ShareLinkPasswordProtectedPolicy.Enabled,
                ShareLinkExpirationPolicy = ShareLinkExpirationPolicy.Enabled,
                ShareLinkExpireInDays = 7,
            });
            rig.ServiceLocator.Sync.Session = Fake<ISession>.New().On("get_CompanyPolicy", a => policy).Object;
            // The password is set on the view model's own SharedLink through a nested initializer.
            return new SharedLinkViewModel(rig.UILocator, rig.ServiceLocator, File) { SharedLink = { Password = "Secret#1" } };
        }

        [Fact]
        public async Task TheLinkIsMadeWithThePolicysPasswordAndExpiryThenCopied()
        {
            object[] request = null;
            rig.UILocator.GetShareFileUrl = (path, users, groups, password, message, sendEmail, vri, passwordOn, expiration, days, irmOn, role, linkType, permission, resource) =>
            {
                // Only the fields the test checks are kept; the password is turned back into a
                // string so it can be compared.
                request = new object[] { path, password.ConvertSecureStringToString(), passwordOn, expiration, days, sendEmail };
                return "https://share.example/abc";
            };
            var sharedLink = NewSharedLink();
            var copied = 0;

            // The copy callback runs once, after the URL comes back.
            await sharedLink.GenerateSharedLinkAsync(() => copied++, false);

            Assert.Equal(new object[] { File, "Secret#1", true, ShareLinkExpirationPolicy.Enabled, 7, false }, request);
            Assert.Equal("https://share.example/abc", sharedLink.SharedLink.URL);
            Assert.Equal(1, copied);
            Assert.True(sharedLink.CopyToClipboard.CanExecute(null));
        }

        [Fact]
        public async Task ARefusedLinkIsReportedAndNothingIsCopied()
        {
            rig.UILocator.GetShareFileUrl = (path, users, groups, password, message, sendEmail, vri, passwordOn, expiration, days, irmOn, role, linkType, permission, resource) =>
                throw new InvalidOperationException("refused");
            var sharedLink = NewSharedLink();
            string reported = null;
            sharedLink.ReportError += e => reported = e.Message;
            var copied = 0;

            await sharedLink.GenerateSharedLinkAsync(() => copied++, false);

            Assert.Equal("refused", reported);
            Assert.Equal(0, copied);
            Assert.False(sharedLink.IsBusy);
            Assert.False(sharedLink.CopyToClipboard.CanExecute(null));
        }
    }
}
