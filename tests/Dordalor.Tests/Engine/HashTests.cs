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

            Assert.Equal(string.Concat(bytes.Select(b => b.ToString("X2"))), hash.ToString());
            Assert.Equal(hash, Sha256Hash.FromString(hash.ToString()));
            Assert.False(hash.IsEmpty());
        }

        [Fact]
        public void AHashOfTheWrongLengthIsRefused()
        {
            Assert.Throws<InvalidHashException>(() => Sha256Hash.FromBytes(new byte[31]));
            Assert.Throws<InvalidHashException>(() => Sha256Hash.FromString("ABCD"));
            Assert.Null(Sha256Hash.FromStringToNullable(string.Empty));
        }
    }
}
