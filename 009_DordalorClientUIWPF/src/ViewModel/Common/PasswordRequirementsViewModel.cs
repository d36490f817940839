/*
 * Exposes a password rule set to data binding and reports how the current password measures up
 * against it. One of three constructors builds the rules: from a sync point's storage policy and
 * length bounds, from a share-link complexity and minimum length, or with defaults. Validate pulls
 * the password through PasswordDelegate, checks it against the rules, keeps the per-criterion
 * result and raises change notifications so the bound indicators refresh. The Is...Required and
 * length properties describe the rules themselves, and GeneratePassword returns a password
 * produced by the rules as a plain string.
 */
using System;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public class PasswordRequirementsViewModel : BindableObject
    {
        private readonly PasswordComplexityRequirements requirements;
        /// <summary>
        /// Result of the last check; it starts as a default-constructed strength so the five
        /// indicator properties can be read before Validate has ever run.
        /// </summary>
        private PasswordComplexityRequirements.PasswordStrength passwordStrength;

        public PasswordRequirementsViewModel(SyncPoint syncPointNeedingAuth)
        {
            requirements = new PasswordComplexityRequirements(syncPointNeedingAuth.StoragePasswordComplexityPolicy,
                syncPointNeedingAuth.PasswordComplexityOptionsMinimumLength, syncPointNeedingAuth.PasswordComplexityOptionsMaximumLength, syncPointNeedingAuth.PasswordComplexityOptions);
            passwordStrength = new PasswordComplexityRequirements.PasswordStrength();
        }

        public PasswordRequirementsViewModel(ShareLinkPasswordComplexity complexity, int minLength)
        {
            requirements = new PasswordComplexityRequirements(complexity, minLength);
            passwordStrength = new PasswordComplexityRequirements.PasswordStrength();
        }

        public PasswordRequirementsViewModel()
        {
            requirements = new PasswordComplexityRequirements();
            passwordStrength = new PasswordComplexityRequirements.PasswordStrength();
        }

        /// <summary>
        /// Supplies the current password text and must be assigned before Validate, which invokes
        /// it without a null check.
        /// </summary>
        public Func<string> PasswordDelegate { get; set; }

        public void Validate()
        {
            PasswordComplexityRequirements.PasswordStrength passwordStrengthOut;
            // The plain text is turned into a SecureString before it is checked, and the
            // per-criterion breakdown comes back through the out parameter.
            IsValid = requirements.MeetRequirements(PasswordDelegate().ConvertStringToSecureString(), out passwordStrengthOut);
            passwordStrength = passwordStrengthOut;
            // The indicator properties have no setters that could notify, so each one that reads
            // passwordStrength is announced by name here once the new result is stored.
            RaisePropertyChanged("Length");
            RaisePropertyChanged("Uppercase");
            RaisePropertyChanged("Lowercase");
            RaisePropertyChanged("Numbers");
            RaisePropertyChanged("SpecialCharacters");
        }

        public string GeneratePassword()
        {
            return requirements.Generate().ConvertSecureStringToString();
        }

        public bool IsExactlyLengthRequired
        {
            get
            {
                // True only when both bounds exist and match, e.g. minimum 8 and maximum 8 gives
                // true, while minimum 8 with no maximum or maximum 16 gives false.
                return MaximumLength != null && MaximumLength.Value == MinimumLength;
            }
        }

        public bool IsValid { get; private set; }

        public int MinimumLength {
            get { return requirements.MinLength; }
        }

        public int? MaximumLength
        {
            get { return requirements.MaxLength; }
        }

        public bool IsLowercaseRequired
        {
            get { return requirements.LowercaseRequired; }
        }

        public bool IsUppercaseRequired
        {
            get { return requirements.UppercaseRequired; }
        }

        public bool IsNumbersRequired
        {
            get { return requirements.NumberRequired; }
        }

        public bool IsSpecialCharactersRequired
        {
            get { return requirements.SpecialCharacterRequired; }
        }

        /// <summary>
        /// Whether the last validated password met the length rule, not a character count.
        /// </summary>
        public bool Length {
            get { return passwordStrength.FitLengthCriteria; }
        }

        public bool Uppercase
        {
            get { return passwordStrength.HasUppercase; }
        }

        public bool Lowercase
        {
            get { return passwordStrength.HasLowercase; }
        }

        public bool Numbers
        {
            get { return passwordStrength.HasNumber; }
        }

        public bool SpecialCharacters
        {
            get { return passwordStrength.HasSpecial; }
        }
    }
}
