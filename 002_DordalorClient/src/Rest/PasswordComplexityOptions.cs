using System;

namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Rules a password must meet; the service sends several as a space-separated list.
    /// </summary>
    [Flags]
    public enum PasswordComplexityOptions
    {
        Unknown = 0,
        Number = 1,
        Lower = 2,
        Upper = 4,
        SpecialCharacter = 8,
        NumberOrSpecialCharacter = 16,
        NotDictionaryWord = 32,
    }
}
