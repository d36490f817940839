/*
 * Immutable message carrying two disk flags, whether the disk is full and whether more than one
 * drive is involved. Equality compares both flags, and the hash combines them, so messages with
 * the same flags are interchangeable.
 */
using System;

namespace Dordalor.Client
{
	public class DiskFullMessage
	{
		public readonly Boolean IsDiskFull;

		public readonly Boolean MoreThanOneDrive;

		public DiskFullMessage(Boolean isDiskFull, Boolean moreThanOneDrive)
		{
			this.IsDiskFull = isDiskFull;
			this.MoreThanOneDrive = moreThanOneDrive;
		}

		public DiskFullMessage()
			: this(false, false)
		{
		}

		public override bool Equals(object obj)
		{
			var other = obj as DiskFullMessage;
			return other != null && this.IsDiskFull == other.IsDiskFull && this.MoreThanOneDrive == other.MoreThanOneDrive;
		}

		public override int GetHashCode()
		{
			// Multiplying by 397 before the XOR keeps (true, false) at 397 and (false, true) at 1
			// from hashing alike.
			return IsDiskFull.GetHashCode() * 397 ^ MoreThanOneDrive.GetHashCode();
		}
	}
}
