using System.IO;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Extension methods for the FileShare enum.
	/// </summary>
	public static class FileShareExtensions
	{
		/// <summary>
		/// Returns if the file share has all of the bit-flags passed to flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool Has(this FileShare fileShare, FileShare flags)
		{
			// A flags value of None always yields true.
			return (fileShare & flags) == flags;
		}

		/// <summary>
		/// Returns if the file share has any of the bit-flags passed to flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool HasAny(this FileShare fileShare, FileShare flags)
		{
			// FileShare is int-backed, but no member sets the sign bit, so > 0 behaves like != 0
			// for combinations of defined members.
			return (fileShare & flags) >  0;
		}
	}
}
