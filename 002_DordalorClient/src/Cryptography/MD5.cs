namespace Dordalor.Client.Cryptography
{
    using System;

    /// <summary>
    /// MD5 (RFC 1321) in managed code, the digest kept as <see cref="ABCDStruct"/> between the
    /// 64-byte blocks.
    /// </summary>
    public class MD5
    {
        /// <summary>
        /// The rotate amounts for the 64 steps: four per round, repeated four times within each
        /// round.
        /// </summary>
        private static readonly int[] Shifts =
        {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21,
        };

        private static readonly uint[] Constants = CreateConstants();

        public byte[] GetHash(byte[] input)
        {
            var abcd = new ABCDStruct { A = 0x67452301, B = 0xefcdab89, C = 0x98badcfe, D = 0x10325476 };

            // The message, a 0x80 byte, zeros, then the length in bits (little-endian) fill whole blocks.
            int paddedLength = ((input.Length + 8) / 64 + 1) * 64;
            // The padding needs 9 spare bytes. A 55-byte input gives (63 / 64 + 1) * 64 = 64, one
            // block. A 56-byte input gives (64 / 64 + 1) * 64 = 128, because the 0x80 byte and the
            // 8 length bytes no longer fit in the first block.
            var buffer = new byte[paddedLength];
            Buffer.BlockCopy(input, 0, buffer, 0, input.Length);
            buffer[input.Length] = 0x80;
            long bitLength = (long)input.Length * 8;
            for (int i = 0; i < 8; i++)
            {
                // The bit length goes into the last 8 bytes, low byte first.
                buffer[paddedLength - 8 + i] = (byte)(bitLength >> (8 * i));
            }

            for (int offset = 0; offset < paddedLength; offset += 64)
            {
                Transform(ref abcd, buffer, offset);
            }

            var result = new byte[16];
            WriteUInt(abcd.A, result, 0);
            WriteUInt(abcd.B, result, 4);
            WriteUInt(abcd.C, result, 8);
            WriteUInt(abcd.D, result, 12);
            return result;
        }

        private static void Transform(ref ABCDStruct abcd, byte[] block, int offset)
        {
            var x = new uint[16];
            for (int i = 0; i < 16; i++)
            {
                x[i] = BitConverter.ToUInt32(block, offset + i * 4);
            }

            uint a = abcd.A, b = abcd.B, c = abcd.C, d = abcd.D;
            for (int i = 0; i < 64; i++)
            {
                uint f;
                int g;
                if (i < 16)
                {
                    f = (b & c) | (~b & d);
                    g = i;
                }
                else if (i < 32)
                {
                    f = (d & b) | (~d & c);
                    // In rounds 2 to 4 the word index walks x in a fixed order. At i = 16 this
                    // gives (80 + 1) % 16 = 1.
                    g = (5 * i + 1) % 16;
                }
                else if (i < 48)
                {
                    f = b ^ c ^ d;
                    g = (3 * i + 5) % 16;
                }
                else
                {
                    f = c ^ (b | ~d);
                    g = (7 * i) % 16;
                }

                // These sums are meant to wrap modulo 2^32, which requires an unchecked context.
                uint rotated = a + f + Constants[i] + x[g];
                a = d;
                d = c;
                c = b;
                // A left rotation. Shifts are between 4 and 23, so neither shift amount is ever 0
                // or 32.
                b += (rotated << Shifts[i]) | (rotated >> (32 - Shifts[i]));
            }

            abcd.A += a;
            abcd.B += b;
            abcd.C += c;
            abcd.D += d;
        }

        private static uint[] CreateConstants()
        {
            var constants = new uint[64];
            for (int i = 0; i < 64; i++)
            {
                // Gives floor(|sin(i + 1)| * 2^32). The product is below 2^32, so it passes
                // through long into uint intact.
                constants[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
            }

            return constants;
        }

        private static void WriteUInt(uint value, byte[] output, int offset)
        {
            for (int i = 0; i < 4; i++)
            {
                output[offset + i] = (byte)(value >> (8 * i));
            }
        }
    }
}
