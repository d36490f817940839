namespace Dordalor.Client.Cryptography
{
    using System;

    /// <summary>
    /// HMAC (RFC 2104) over the managed <see cref="MD5"/>, keyed when constructed.
    /// </summary>
    public class HMACMD5
    {
        private const int BlockSize = 64;

        private readonly byte[] key;

        public HMACMD5(byte[] key)
        {
            // A key longer than the 64-byte block is replaced by its 16-byte MD5. Shorter keys are
            // zero-padded to the block in GetHash.
            this.key = key.Length > BlockSize ? new MD5().GetHash(key) : key;
        }

        public byte[] GetHash(byte[] input)
        {
            var inner = new byte[BlockSize + input.Length];
            // Holds the outer pad followed by the 16-byte inner digest: 64 + 16 = 80 bytes.
            var outer = new byte[BlockSize + 16];
            for (int i = 0; i < BlockSize; i++)
            {
                byte k = i < this.key.Length ? this.key[i] : (byte)0;
                inner[i] = (byte)(k ^ 0x36);
                outer[i] = (byte)(k ^ 0x5c);
            }

            Buffer.BlockCopy(input, 0, inner, BlockSize, input.Length);
            Buffer.BlockCopy(new MD5().GetHash(inner), 0, outer, BlockSize, 16);
            return new MD5().GetHash(outer);
        }
    }
}
