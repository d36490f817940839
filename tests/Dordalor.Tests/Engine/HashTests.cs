using System;
using System.Linq;
using System.Security.Cryptography;
using Dordalor.Client.Hash;
using Xunit;

namespace Dordalor.Tests.Engine
{
    public class HashTests
    {
        [Fact]
        public void AHashReadsBackAsTheHexOfItsBytesAndParsesToItself()
        {
            byte[] bytes;
            using (var sha = SHA256.Create())
            {
                bytes = sha.ComputeHash(new byte[] { 1, 2, 3 });
            }

            var hash = Sha256Hash.FromBytes(bytes);

            // Uppercase hex, two digits per byte: 64 characters for SHA-256's 32 bytes.
            Assert.Equal(string.Concat(bytes.Select(b => b.ToString("X2"))), hash.ToString());
            Assert.Equal(hash, Sha256Hash.FromString(hash.ToString()));
            Assert.False(hash.IsEmpty());
        }

        [Fact]
        public void AnEmptyFileHashesAsTheZeroLengthFileHash()
        {
            // GetTempFileName creates the file empty, so its length is 0.
            var path = System.IO.Path.GetTempFileName();
            try
            {
                var serviceLocator = new Dordalor.Client.ServiceLocator();
                serviceLocator.Hash.ConstructHasher = SHA256.Create;
                var hashUtil = new HashUtil();
                hashUtil.Initialize(serviceLocator);

                var status = hashUtil.TryHash(new Dordalor.Client.FileAdapter(new Dordalor.Client.Cache.SyncPath(path)), 0, () => true, out var hash);

                Assert.Equal(HashStatus.Succeeded, status);
                // Hashing it gives the library's own constant for a zero-length file.
                Assert.Equal(Sha256Hash.ZERO_LENGTH_FILE, hash);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void AHashOfTheWrongLengthIsRefused()
        {
            // One byte short of 32. "ABCD" is only two bytes of hex.
            Assert.Throws<InvalidHashException>(() => Sha256Hash.FromBytes(new byte[31]));
            Assert.Throws<InvalidHashException>(() => Sha256Hash.FromString("ABCD"));
            // An empty string gives null here, not an exception.
            Assert.Null(Sha256Hash.FromStringToNullable(string.Empty));
        }
    }
}
