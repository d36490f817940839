using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Extension methods for the CreateOptions enum.
	/// </summary>
	public static class CreateOptionsEx
	{
		/// <summary>
		/// Returns if the create options have all of the bit-flags passed to flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool Has(this CreateOptions accessMask, CreateOptions flags)
		{
			// An empty flags value always yields true.
			return (accessMask & flags) == flags;
		}

		/// <summary>
		/// Returns if the create options have any of the bit-flags passed to flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool HasAny(this CreateOptions accessMask, CreateOptions flags)
		{
			// An empty flags value always yields false.
			return (accessMask & flags) != 0;
		}

		/// <summary>
		/// Prints out the flags reserving in unknown bits if they exist.
		/// </summary>
		public static string ToDebuggingString(this CreateOptions createOptions)
		{
			var knownComponent = CreateOptions.None;

			// HasFlag(None) is always true, which does no harm here because OR-ing zero changes
			// nothing.
			foreach (CreateOptions flag in Enum.GetValues(typeof(CreateOptions)))
			{
				if (createOptions.HasFlag(flag))
				{
					knownComponent |= flag;
				}
			}

			// knownComponent is built only from bits already present in createOptions, so the XOR
			// keeps exactly the bits that no defined member covers. For example, one defined flag
			// plus one undefined bit leaves just the undefined bit.
			var unknownComponent = (int)(((uint)createOptions) ^ ((uint)knownComponent));

			if (unknownComponent == 0)
			{
				return createOptions.ToString();
			}
			
			if (knownComponent == 0)
			{
				return CultureInfo.InvariantCulture.Kernel32_Unknown() + Convert.ToString(unknownComponent, 2);
			}
			
			return string.Format(CultureInfo.InvariantCulture.Kernel32_KnownAndUnknownFlags(), knownComponent, Convert.ToString(unknownComponent, 2));
		}
	}
}
