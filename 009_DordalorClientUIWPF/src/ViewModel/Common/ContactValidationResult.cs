/*
 * Immutable pair of a validity flag and a reason text, both fixed by the constructor and read-only
 * afterwards.
 */
namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public sealed class ContactValidationResult
    {
        public ContactValidationResult(bool isValid, string reason)
        {
            this.IsValid = isValid;
            this.Reason = reason;
        }

        public bool IsValid { get; }

        public string Reason { get; }
    }
}
