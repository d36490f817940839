/*
 * Extension helpers that test ACCESS_MASK bits and render a mask as debugging text, split into
 * bits matching defined enum values and leftover bits matching none.
 */
using System;
using System.Runtime.CompilerServices;
using Dordalor.Client.Properties;

namespace Dordalor.Client.Drive.Interop
{
    using Resources = Dordalor.Client.Properties.Resources;

    public static class ACCESS_MASKEx
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Has(this ACCESS_MASK accessMask, ACCESS_MASK flags)
        {
            // True only when every bit of flags is set; an empty flags value always yields true.
            return (accessMask & flags) == flags;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAny(this ACCESS_MASK accessMask, ACCESS_MASK flags)
        {
            // True when at least one bit overlaps; an empty flags value always yields false.
            return (accessMask & flags) != 0;
        }

        public static string ToDebuggingString(this ACCESS_MASK accessMask)
        {
            var foundFlags = (ACCESS_MASK)0;
            foreach (ACCESS_MASK enumValue in Enum.GetValues(typeof(ACCESS_MASK)))
            {
                if (accessMask.HasFlag(enumValue))
                {
                    foundFlags |= enumValue;
                }
            }

            // XOR leaves the bits that no defined value covered; e.g. if defined values span bits
            // 1 and 2 and the mask is 7, foundFlags is 3 and this is 4.
            var remainingFlags = (int)accessMask ^ (int)foundFlags;
            if (remainingFlags == 0)
            {
                return accessMask.ToString();
            }

            if (foundFlags == 0)
            {
                return Resources.ACCESS_MASK_AsDebuggingString_Unknown_flags___ + remainingFlags.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return string.Format(Resources.ACCESS_MASK_AsDebuggingString_x___0___, foundFlags, remainingFlags.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
