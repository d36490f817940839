using System.IO;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Extension methods for the FileAttributes enum.
	/// </summary>
	public static class FileAttributesEx
	{
		/// <summary>
		/// Returns if the file attributes has all of the bit-flags passed to flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool Has(this FileAttributes fileAttributes, FileAttributes flags)
		{
			// With flags equal to 0 this always returns true, so pass at least one attribute.
			return (fileAttributes & flags) == flags;
		}

		/// <summary>
		/// Returns if the file attributes has any of the bit-flags passed to flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool HasAny(this FileAttributes fileAttributes, FileAttributes flags)
		{
			// True when at least one bit is shared. A flags value of 0 always gives false.
			return (fileAttributes & flags) != 0;
		}
	}
}
