using System;
using System.Text;
using Dordalor.Client;
using Dordalor.Client.Windows;
using Xunit;

namespace Dordalor.Tests.Windows
{
    // The machine token, storage tokens and Thrift key are kept in the registry through these two
    // calls (RegistrySettings).
    public class LocalDataEncryptorTests
    {
        [Fact]
        public void StoredSecretIsNotPlainAndReadsBack()
        {
            var stored = LocalDataEncryptor.EncryptString("machine-token-123");

            Assert.NotEqual("machine-token-123", stored);
            // The stored value is Base64. Its bytes decoded as UTF-16 must not show the plain
            // text.
            Assert.DoesNotContain("machine-token-123", Encoding.Unicode.GetString(Convert.FromBase64String(stored)));
            Assert.Equal("machine-token-123", LocalDataEncryptor.DecryptString(stored).ConvertSecureStringToString());
        }

        [Fact]
        public void ValueThatDoesNotDecryptReadsBackUnchanged()
        {
            // Base64 of plain UTF-16 bytes that were never encrypted.
            var notProtected = Convert.ToBase64String(Encoding.Unicode.GetBytes("written by hand"));

            // A value that does not decrypt is returned exactly as given, not as an exception.
            Assert.Equal(notProtected, LocalDataEncryptor.DecryptString(notProtected).ConvertSecureStringToString());
        }
    }
}
