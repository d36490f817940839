using System;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Provides a message filter when communicating with COM
	/// </summary>
	internal sealed class MessageFilter : IMessageFilter
	{
		/// <summary>
		/// The filter applies only to the calling thread, so register on the STA thread that makes
		/// the outgoing COM calls.
		/// </summary>
		public static void Register()
		{
			// CoRegisterMessageFilter works only in a single-threaded apartment, so any other
			// apartment throws here.
			if (System.Threading.Thread.CurrentThread.GetApartmentState()
							== System.Threading.ApartmentState.STA)
			{
				NativeMethods.CoRegisterMessageFilter(new MessageFilter()); // ran from main STA
			}
			else
			{
				throw new Exception(System.Globalization.CultureInfo.InvariantCulture.Common_ApartmentStateMustBeSTA());
			}
		}

		public static void Revoke()
		{
			// Call this from the same thread that called Register, since the filter belongs to
			// that thread.
			NativeMethods.CoRegisterMessageFilter(null); // unregister
		}

		#region IMessageFilter Members

		int IMessageFilter.HandleInComingCall(
				int dwCallType, IntPtr hTaskCaller,
				int dwTickCount, IntPtr lpInterfaceInfo)
		{
			// 0 accepts every incoming call.
			return 0;
		}

		int IMessageFilter.RetryRejectedCall(IntPtr hTaskCallee,
				int dwTickCount, int dwRejectType)
		{
			// 2 is the retry-later rejection. A return below 100 retries at once, and attempts are
			// not limited.
			if (dwRejectType == 2) // server is busy
			{
				return 1; // retry immediately
			}

			// Cancels the call, which then fails in the caller with a rejection error.
			return -1; // too busy for other reasons
		}

		int IMessageFilter.MessagePending(IntPtr hTaskCallee,
				int dwTickCount, int dwPendingType)
		{
			// Keeps waiting for the call while pending messages receive default handling.
			return 2; // continue call
		}

		#endregion
	}
}
