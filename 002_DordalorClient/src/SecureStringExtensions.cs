/*
 * Moves text between SecureString, plain strings, UTF-16 byte arrays and character sequences. Each
 * read from a SecureString goes through an unmanaged UTF-16 copy made by Marshal. That copy is
 * zeroed and freed in a finally block, even when the loop throws.
 */
using System;
using System.Security;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dordalor.Client
{
    public static class SecureStringExtensions
    {
        public static byte[] ConvertSecureStringToBytes(this SecureString secureString)
        {
            if (secureString == null)
            {
                return null;
            }

            // Each UTF-16 code unit takes two bytes, so a three-character secret yields a six-byte
            // array, copied byte by byte out of the unmanaged buffer.
            var bytes = new byte[secureString.Length * 2];
            var plainString = IntPtr.Zero;
            try
            {
                plainString = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                for (int i = 0; i < secureString.Length; i++)
                {
                    var ibyte = i * 2;
                    bytes[ibyte] = Marshal.ReadByte(plainString, ibyte);
                    bytes[ibyte + 1] = Marshal.ReadByte(plainString, ibyte + 1);
                }
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(plainString);
            }
            return bytes;
        }

        /// <summary>
        /// The array is zeroed as soon as the callback returns or throws, so the callback must
        /// finish with it and must not keep a reference.
        /// </summary>
        public static void ConvertSecureStringToBytes(this SecureString secureString, Action<byte[]> callback)
        {
            byte[] bytes = null;
            try
            {
                bytes = ConvertSecureStringToBytes(secureString);
                callback(bytes);
            }
            finally
            {
                if (bytes != null)
                {
                    Array.Clear(bytes, 0, bytes.Length);
                }
            }
        }

        public static SecureString ConvertBytesToSecureString(this byte[] bytes)
        {
            if (bytes == null) return null;
            // Each char is rebuilt from a byte pair, so an odd count would leave an incomplete
            // last char: five bytes are rejected, while six bytes give three chars.
            if (bytes.Length % 2 > 0) throw new ArgumentException("Bytes must be a multiple of 2.", "bytes");
            var result = new SecureString();
            try
            {
                for (int i = 0; i < bytes.Length; i += 2)
                {
                    // BitConverter reads each pair in the machine's byte order, which matches
                    // arrays produced by ConvertSecureStringToBytes on the same machine.
                    result.AppendChar(BitConverter.ToChar(bytes, i));
                }
                return result;
            }
            catch
            {
                // Disposes the partly filled SecureString before rethrowing, since the caller
                // never receives it.
                result.Dispose();
                throw;
            }
        }

        public static string ConvertSecureStringToString(this SecureString secureString)
        {
            if (secureString == null)
            {
                return null;
            }

            IntPtr bstr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(bstr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(bstr);
            }
        }

        public static SecureString ConvertStringToSecureString( this string str )
        {
            if (str == null)
            {
                return null;
            }

            SecureString securePassword = new SecureString();
            foreach (char c in str)
            {
                securePassword.AppendChar(c);
            }

            return securePassword;
        }

        /// <summary>
        /// This is a lazy iterator: the unmanaged copy is made on the first MoveNext and freed when
        /// enumeration ends or the enumerator is disposed, so a foreach that breaks early still
        /// releases it.
        /// </summary>
        public static IEnumerable<char> EnumerateChars(this SecureString secureString)
        {
            if (IsNullOrEmpty(secureString))
            {
                yield break;
            }
            var bstr = IntPtr.Zero;
            try
            {
                bstr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                for (var i = 0; i < secureString.Length; i++)
                {
                    var offset = i * 2;
                    // Builds each char from its two bytes in the same way
                    // ConvertBytesToSecureString does.
                    var bytes = new[] { Marshal.ReadByte(bstr, offset), Marshal.ReadByte(bstr, offset + 1) };
                    yield return BitConverter.ToChar(bytes, 0);
                }
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(bstr);
            }
        }

        /// <summary>
        /// Checks if the SecureString is empty
        /// </summary>
        public static bool IsNullOrEmpty(this SecureString secureString)
        {
            return secureString == null || secureString.Length == 0;
        }
    }
}
