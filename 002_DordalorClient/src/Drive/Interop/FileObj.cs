using System;
using System.Globalization;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Represents a file object id (FILE_OBJ)
	/// </summary>
	public struct FileObj
	{
		/// <summary>
		/// The FILE_OBJ opaque
		/// </summary>
		public readonly UIntPtr fileObj;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileObj"/> struct.
		/// </summary>
		public FileObj(UIntPtr fileObj)
		{
			// Any value is accepted, including zero, which then equals NULL.
			this.fileObj = fileObj;
		}

		/// <summary>
		/// Represents the null value for a file object.
		/// </summary>
		public static readonly FileObj NULL = new FileObj(UIntPtr.Zero);

		/// <summary>
		/// Tests to see if the object is equal to to the other object
		/// </summary>
		/// <param name="obj">the object to compare against</param>
		/// <returns>True if equal</returns>
		public override bool Equals(object obj)
		{
			// The as-cast yields null for a null argument or for any other boxed type, so those
			// compare unequal instead of throwing.
			var other = obj as FileObj?;

			return other != null && (this == other.Value);
		}

		/// <summary>
		/// Gets the hash code
		/// </summary>
		/// <returns>the hash code</returns>
		public override int GetHashCode()
		{
			// Hashes the same field that == compares, so equal values always share a hash.
			return fileObj.GetHashCode();
		}

		/// <summary>
		/// Performs the == comparison to the other context
		/// </summary>
		/// <param name="l">the left context</param>
		/// <param name="r">the right context</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(FileObj l, FileObj r)
		{
			return l.fileObj == r.fileObj;
		}

		/// <summary>
		/// Performs the != comparison to the other context
		/// </summary>
		/// <param name="l">the left context</param>
		/// <param name="r">the right context</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(FileObj l, FileObj r)
		{
			return l.fileObj != r.fileObj;
		}

		/// <summary>
		/// Gets a direct string representation of this object.
		/// </summary>
		public override string ToString()
		{
			// Widened to unsigned 64-bit and printed in invariant decimal, so the text is the same
			// in 32- and 64-bit processes and has no group separators.
			var asString = fileObj.ToUInt64().ToString(CultureInfo.InvariantCulture);
			return CultureInfo.InvariantCulture.Kernel32_FILE_OBJ() + asString;
		}
	}
}
