using System;
using System.Globalization;
using System.Linq.Expressions;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Represents a Windows file time with a strong typed way of converting between DateTime and Filetime values.
	/// </summary>
	public struct FILETIME
	{
		/// <summary>
		/// The filetime, in UTC
		/// </summary>
		public long filetime;

		/// <summary>
		/// DateTime.FromFileTime returns local time, so this is the 1601 epoch shifted to the
		/// machine's time zone. It is computed once, when the type is loaded.
		/// </summary>
		static readonly DateTime MIN_FILETIME_AsDateTime = DateTime.FromFileTime(0); // Jan 1 1601

		/// <summary>
		/// Represents the value as Unspecified
		/// </summary>
		public static FILETIME Unspecified { get {  return new FILETIME() { filetime = -1 }; } }

		/// <summary>
		/// Unspecified is the value when there is nothing here, this differs from the value used for DateTime.MinValue.
		/// </summary>
		public const long UNSPECIFIED = -1;

		/// <summary>
		/// Creates the FILETIME from an existing datetime which can be nullable or default to null.
		/// </summary>
		public FILETIME(DateTime? dateTime)
		{
			// A lifted comparison with null is false, so null falls through to the last branch and
			// becomes UNSPECIFIED (-1).
			if (dateTime > MIN_FILETIME_AsDateTime)
				filetime = dateTime.Value.ToFileTime();
			else if (dateTime != null)
				filetime = 0; // DateTime.MinValue is NOT unspecified
			else
				filetime = UNSPECIFIED;
		}

		/// <summary>
		/// Determines if the the passed in object is equal to this one.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>true if the object is both of the same type and is equal.</returns>
		public override bool Equals(Object obj)
		{
			if (obj is FILETIME)
				return this.filetime == ((FILETIME)obj).filetime;

			// ValueType.Equals returns false for null or for any other type.
			return base.Equals(obj);
		}

		/// <summary>
		/// Get the hash code for the FILETIME.
		/// </summary>
		/// <returns>The hash code</returns>
		public override int GetHashCode()
		{
			return this.filetime.GetHashCode();
		}

		/// <summary>
		/// Determines if the two FILETIMEs are equal.
		/// </summary>
		/// <param name="l">The left left.</param>
		/// <param name="r">The right right.</param>
		/// <returns>true if the two are equal.</returns>
		public static bool operator ==(FILETIME l, FILETIME r)
		{
			return l.filetime == r.filetime;
		}

		/// <summary>
		/// Determines if the two FILETIMEs are not equal.
		/// </summary>
		/// <param name="l">The left left.</param>
		/// <param name="r">The right right.</param>
		/// <returns>true if the two are not equal.</returns>
		public static bool operator !=(FILETIME l, FILETIME r)
		{
			return !(l.filetime == r.filetime);
		}

		/// <summary>
		/// Converts the FILETIME to a DateTime nullable.
		/// </summary>
		public DateTime? ToDateTime_Nullable()
		{
			// Both 0 and UNSPECIFIED map to null, so this form cannot tell the epoch apart from an
			// absent value.
			if (filetime <= 0)
				return null;
			else
				return DateTime.FromFileTime(filetime);
		}

		/// <summary>
		/// Converts the FILETIME to a DateTime or the file time epoch if it was not positive.
		/// </summary>
		public DateTime ToDateTime()
		{
			// Non-positive values, UNSPECIFIED included, all become the epoch in local time.
			if (filetime <= 0)
				return DateTime.FromFileTime(0);
			else
				return DateTime.FromFileTime(filetime);
		}

		/// <summary>
		/// Converts the FILETIME to string. If the date is too large it will substitute in instead a ! and the raw filetime.
		/// </summary>
		public override string ToString()
		{
			string asString;
			try
			{
				// FromFileTime rejects negative input, so UNSPECIFIED always takes the catch path.
				// This part is formatted in the current culture.
				asString = DateTime.FromFileTime(this.filetime).ToString();
			}
			catch (ArgumentOutOfRangeException)
			{
				// any date overflow will cause an exception here, we intercept it gracefully
				asString = CultureInfo.InvariantCulture.Kernel32_InvalidDateTimeString();
			}
			// The raw value is always included, so out-of-range times can still be traced.
			return string.Format(CultureInfo.InvariantCulture.Kernel32_FILETIME(), asString, this.filetime);
		}
	}
}
