using Dordalor.Client.Resources;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Sharing a file that its DLP or antivirus scan flags: the dialog names the scans that
    /// refused it, and a warned file is shared only when the user confirms.
    /// </summary>
    public class ShareFileProtectionTests
    {
        private const string File = @"C:\Users\ann\Dordalor\Plans\budget.xlsx";

        /// <summary>
        /// Both scans report Sensitive; only each scan's state changes, DLP first, then AVS.
        /// </summary>
        private static PolicyProtectionStatusResult Scan(PolicyProtectionState dlp, PolicyProtectionState avs) =>
            new PolicyProtectionStatusResult(new[]
            {
                new PolicyProtectionStatus(DasType.DLP, DasScanResultType.Sensitive, dlp),
                new PolicyProtectionStatus(DasType.AVS, DasScanResultType.Sensitive, avs),
            });

        [Fact]
        public void AWarnedFileIsSharedOnlyWhenTheUserConfirms()
        {
            var confirm = new ShareFileConfirmationViewModel(File, Scan(PolicyProtectionState.Warn, PolicyProtectionState.None));
            var closed = 0;
            confirm.RequestClose += (s, e) => closed++;
            // The result stays false until the user confirms; confirming sets it and asks exactly
            // once to close.
            Assert.False(confirm.ConfirmationResult);
            confirm.ConfirmCommand.Execute(null);
            Assert.True(confirm.ConfirmationResult);
            Assert.Equal(1, closed);
            Assert.Equal(TitleMessages.FileIsPolicyProtected_WarningTitle, confirm.Title);

            // Cancelling leaves the result false; when both scans warn, the title names both.
            var cancel = new ShareFileConfirmationViewModel(File, Scan(PolicyProtectionState.Warn, PolicyProtectionState.Warn));
            cancel.CancelCommand.Execute(null);
            Assert.False(cancel.ConfirmationResult);
            Assert.Equal(TitleMessages.FileIsPolicyAvsAndDlpProtected_WarningTitle, cancel.Title);
        }

        [Fact]
        public void AForbiddenFileNamesTheScansThatRefusedIt()
        {
            // Only protected scans are named: a DLP warning beside an AVS refusal gives the
            // AVS-only title.
            Assert.Equal(TitleMessages.FileIsDlpAndAvsProtectedTitle,
                new ShareFileForbiddenViewModel(File, Scan(PolicyProtectionState.Protected, PolicyProtectionState.Protected)).Title);
            Assert.Equal(TitleMessages.FileIsAvsProtectedTitle,
                new ShareFileForbiddenViewModel(File, Scan(PolicyProtectionState.Warn, PolicyProtectionState.Protected)).Title);
            var dlp = new ShareFileForbiddenViewModel(File, Scan(PolicyProtectionState.Protected, PolicyProtectionState.None));
            Assert.Equal(TitleMessages.FileIsDlpProtectedTitle, dlp.Title);
            var closed = false;
            dlp.RequestClose += (s, e) => closed = true;
            // Closing raises RequestClose.
            dlp.CloseCommand.Execute(null);
            Assert.True(closed);
        }
    }
}
