using System.Diagnostics;
using System.Text;
using System.Windows;
using log4net;

namespace Dordalor.Client.UI.WPF.Helpers
{
	public class BindingErrorTraceListener : DefaultTraceListener
	{
		#region Fields

		private static BindingErrorTraceListener listener;
		private StringBuilder msg = new StringBuilder();

		/// <summary>
		/// Binding errors are logged under the logger for the Application type, not under this
		/// listener's type.
		/// </summary>
		private static ILog log = LogManager.GetLogger(typeof (Application));

		#endregion

		#region PublicMethods

		public static void SetTrace()
		{
			SetTrace(SourceLevels.Error, TraceOptions.None);
		}

		public static void SetTrace(SourceLevels level, TraceOptions options)
		{
			// Only one listener is ever registered, so calling this again only updates the options
			// and the switch level.
			if (listener == null)
			{
				listener = new BindingErrorTraceListener();
				PresentationTraceSources.DataBindingSource.Listeners.Add(listener);
			}
			listener.TraceOutputOptions = options;
			// Sets the level for all data binding tracing, including other listeners on the same
			// source.
			PresentationTraceSources.DataBindingSource.Switch.Level = level;
		}

		public static void CloseTrace()
		{
			if (listener == null)
				return;

			// Flushes before removal so that a partly buffered message is handed on before the
			// listener is dropped.
			listener.Flush();
			listener.Close();
			PresentationTraceSources.DataBindingSource.Listeners.Remove(listener);
			listener = null;
		}

		#endregion

		#region PrivatePublicMethods

		BindingErrorTraceListener()
		{
		}

		/// <summary>
		/// Write out the internal information 
		/// </summary>
		/// <param name="message"> </param>
		public override void Write(string message)
		{
			// Trace output can arrive in pieces. The pieces are buffered until WriteLine completes
			// the message.
			msg.Append(message);
		}

		/// <summary>
		/// Finished the internal information and write it to the log
		/// </summary>
		/// <param name="message"> </param>
		public override void WriteLine(string message)
		{
			msg.Append(message);
			string completeMessage = msg.ToString();
			// Clears the buffer so the next message doesn't carry this one's text.
			msg.Length = 0;

			log.Warn(completeMessage); //log as a warning since there are many data binding errors
		}

		#endregion
	}
}
