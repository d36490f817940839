using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using log4net;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// COMInterop provides extensions for working with COM objects.
	/// </summary>
	public static partial class COMInterop
	{
		/// <summary>
		/// These definitions are from winerror.h.
		/// </summary>
		public const int S_OK = 0;
		/// <summary>
		/// HRESULTs with the high bit set exceed int.MaxValue, so they are stored as their signed
		/// bit pattern. That lets them compare directly with Exception.HResult, which is an int.
		/// </summary>
		public const int E_NOINTERFACE = unchecked((int)0x80004002);
		public const int E_INVALID_REQUEST = unchecked((int)0x80048240);
		public const int RPC_E_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);
		public const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int)0x8001010A);
		public const int MK_E_UNAVAILABLE = unchecked((int)0x800401E3);

		private static readonly ILog log = LogManager.GetLogger(typeof(COMInterop));

		/// <summary>
		/// For when you do not wish to use a try-catch block when doing a
		/// call to ReleaseComObject
		/// </summary>
		/// <remarks>Unmanaged code can call ReleaseComObject explicitly to release 
		/// the COM object and decrement the RCW'S reference count. 
		/// ReleaseComObject returns the new  reference count. If this count is zero, 
		/// the RCW has released all of its references to the IUnknown interface pointers.</remarks>
		/// <param name="o">the object to release</param>
		public static void SafeReleaseComObject(object o)
		{
			// null check
			if (o == null)
			{
				// Null is a no-op, so callers may release without checking first, for example in a
				// finally block.
				return;
			}

			// Any failure, such as passing an object that is not a COM wrapper, is logged at Debug
			// and swallowed, so this method never throws from the release.
			try
			{
				// release a reference to o
				Marshal.ReleaseComObject(o);
			}
			catch (Exception ex)
			{
				log.Debug(String.Format(CultureInfo.InvariantCulture, "Unable to release object of '{0}' reference '{1}'", o.GetType(), o.GetHashCode().ToString("X8", CultureInfo.InvariantCulture)), ex);
			}
		}

		/// <summary>
		/// Returns if the HRESULT value implies a COM error object was the source of the exception
		/// </summary>
		public static bool IsComError(Exception exception)
		{
			// sanity check
			if (exception == null)
			{
				throw new ArgumentNullException("exception");
			}

			// main COM error types
			//  - The COM interface does not exist (E_NOINTERFACE) or the server is unavailable
			if (exception is InvalidCastException)
			{
				// A cast failure counts as a COM error only for these two HRESULTs. Any other
				// InvalidCastException returns false.
				return exception.HResult == E_NOINTERFACE || exception.HResult == RPC_E_SERVER_UNAVAILABLE;
			}
			//  - The COM object is no longer valid
			if (exception is InvalidComObjectException)
			{
				return true;
			}

			return false;
		}
	}
}
