using System;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// The rules a password must meet: a length range and the kinds of characters it must hold,
    /// from a share link's complexity or a storage endpoint's password policy. Checks a password
    /// against them and generates one that meets them.
    /// </summary>
    public class PasswordComplexityRequirements
    {
        private const string LOWERCASE = "abcdefghijkmnopqrstuvwxyz";
        private const string UPPERCASE = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        private const string NUMBERS = "23456789";
        private const string SPECIAL = "!#$%&*+-=?@_";
        private const int GENERATED_LENGTH = 12;

        private readonly bool numberOrSpecialCharacterRequired;

        /// <summary>
        /// No rules: any password is accepted.
        /// </summary>
        public PasswordComplexityRequirements()
        {
        }

        /// <summary>
        /// A share link's password: a complex one needs upper and lower case letters, a number and
        /// a special character.
        /// </summary>
        public PasswordComplexityRequirements(ShareLinkPasswordComplexity complexity, int minLength)
        {
            MinLength = minLength;
            if (complexity == ShareLinkPasswordComplexity.Complex)
            {
                LowercaseRequired = UppercaseRequired = NumberRequired = SpecialCharacterRequired = true;
            }
        }

        /// <summary>
        /// A storage endpoint's password: the options name the kinds of characters when the policy
        /// is enabled.
        /// </summary>
        public PasswordComplexityRequirements(StoragePasswordComplexityPolicy policy, int minLength, int? maxLength, PasswordComplexityOptions options)
        {
            MinLength = minLength;
            MaxLength = maxLength;
            if (policy == StoragePasswordComplexityPolicy.Enabled)
            {
                LowercaseRequired = options.HasFlag(PasswordComplexityOptions.Lower);
                UppercaseRequired = options.HasFlag(PasswordComplexityOptions.Upper);
                NumberRequired = options.HasFlag(PasswordComplexityOptions.Number);
                SpecialCharacterRequired = options.HasFlag(PasswordComplexityOptions.SpecialCharacter);
                numberOrSpecialCharacterRequired = options.HasFlag(PasswordComplexityOptions.NumberOrSpecialCharacter);
            }
        }

        public int MinLength { get; }

        /// <summary>
        /// Null when there is no upper bound.
        /// </summary>
        public int? MaxLength { get; }

        public bool LowercaseRequired { get; }

        public bool UppercaseRequired { get; }

        public bool NumberRequired { get; }

        public bool SpecialCharacterRequired { get; }

        public bool MeetRequirements(SecureString password, out PasswordStrength strength)
        {
            var text = password?.ConvertSecureStringToString() ?? string.Empty;
            strength = new PasswordStrength
            {
                FitLengthCriteria = text.Length >= MinLength && (MaxLength == null || text.Length <= MaxLength.Value),
                HasLowercase = text.Any(char.IsLower),
                HasUppercase = text.Any(char.IsUpper),
                HasNumber = text.Any(char.IsDigit),
                HasSpecial = text.Any(c => !char.IsLetterOrDigit(c))
            };

            return strength.FitLengthCriteria
                && (!LowercaseRequired || strength.HasLowercase)
                && (!UppercaseRequired || strength.HasUppercase)
                && (!NumberRequired || strength.HasNumber)
                && (!SpecialCharacterRequired || strength.HasSpecial)
                && (!numberOrSpecialCharacterRequired || strength.HasNumber || strength.HasSpecial);
        }

        /// <summary>
        /// A random password that meets the rules: one character of each required kind, the rest
        /// from all kinds, shuffled.
        /// </summary>
        public SecureString Generate()
        {
            var length = Math.Max(MinLength, GENERATED_LENGTH);
            if (MaxLength.HasValue)
                length = Math.Min(length, MaxLength.Value);

            var chars = new char[length];
            var position = 0;
            using (var random = RandomNumberGenerator.Create())
            {
                Func<int, int> next = max =>
                {
                    var bytes = new byte[4];
                    random.GetBytes(bytes);
                    return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
                };

                foreach (var set in new[] { (LowercaseRequired, LOWERCASE), (UppercaseRequired, UPPERCASE),
                    (NumberRequired || numberOrSpecialCharacterRequired, NUMBERS), (SpecialCharacterRequired, SPECIAL) })
                {
                    if (set.Item1 && position < length)
                        chars[position++] = set.Item2[next(set.Item2.Length)];
                }

                const string all = LOWERCASE + UPPERCASE + NUMBERS + SPECIAL;
                while (position < length)
                    chars[position++] = all[next(all.Length)];

                for (var i = length - 1; i > 0; i--)
                {
                    var j = next(i + 1);
                    var c = chars[i]; chars[i] = chars[j]; chars[j] = c;
                }
            }

            var result = new SecureString();
            foreach (var c in chars)
                result.AppendChar(c);
            Array.Clear(chars, 0, chars.Length);
            return result;
        }

        /// <summary>
        /// What a checked password holds.
        /// </summary>
        public class PasswordStrength
        {
            public bool FitLengthCriteria { get; set; }
            public bool HasUppercase { get; set; }
            public bool HasLowercase { get; set; }
            public bool HasNumber { get; set; }
            public bool HasSpecial { get; set; }
        }
    }
}
