namespace Dordalor.Client
{
	using Dordalor.Client.Drive.Interop;
	using System;
	using System.Collections.Concurrent;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading;
	using log4net;

	/// <summary>
	///     Windows processes infromation &amp; service helpers.
	/// </summary>
	public static class ProcessHelper
	{
		/// <summary>
		/// Process names without the extension, as Process.ProcessName reports them.
		/// </summary>
		public const string EXPLORER_PROCESS_NAME = "explorer";
		public const string DLL_HOST_PROCESS_NAME = "dllhost";
		public const string UNKNOWN_PROCESS_NAME = "Unknown";
		public const string SYSTEM_PROCESS_NAME = "System";

		private static readonly ILog log = LogManager.GetLogger( typeof( ProcessHelper ) );
		private static readonly object cleanupLock = new object();
		/// <summary>
		/// Cache of processes by id. Entries for tracked processes stay until the process exits;
		/// other entries live a few seconds.
		/// </summary>
		private static readonly ConcurrentDictionary<int, ProcessDescriptor> processCache = new ConcurrentDictionary<int, ProcessDescriptor>();

		/// <summary>
		/// Returns the "Unknown" name for a null id or a process that cannot be found or read.
		/// </summary>
		public static string GetProcessName( int? processId )
		{
			if( processId.HasValue &&
				ProcessHelper.TryGetProcessById( processId.Value, out Process process ) )
			{
				return process.ProcessName;
			}
			else
			{
				return ProcessHelper.UNKNOWN_PROCESS_NAME;
			}
		}

		/// <summary>
		///     Retrieve the absoulte location of the process executable
		/// </summary>
		/// <param name="errorLogText"> Context where the method is used. </param>
		public static string GetExecutabeForProcess( this Process process, string errorLogText = null, ILog log = null )
		{
			// Reading MainModule throws for processes the caller cannot access, such as system or
			// 64-bit processes seen from a 32-bit host.
			try
			{
				return process?.MainModule?.FileName;
			}
			catch( Exception ex )
			{
				if( errorLogText == null )
				{
					( log ?? ProcessHelper.log ).Warn( string.Format( Properties.Resources.PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION, process.Id ), ex );
				}
				else
				{
					( log ?? ProcessHelper.log ).Warn( string.Format( Properties.Resources.PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT, process.Id, errorLogText ), ex );
				}
				// A failure gives an empty string, but a null process gives null, so callers must
				// handle both.
				return string.Empty;
			}
		}

		/// <summary>
		/// Get Process using Process Id
		/// </summary>
		/// <param name="processId"> Id of the process been looked for.</param>
		/// <param name="process"> Found process or null. Warning - it is not disposed.</param>
		/// <param name="errorLogText"> Context where the method is used. </param>
		/// <returns>true if sucessful.</returns>
		public static bool TryGetProcessById( int processId, out Process process, string errorLogText = null, ILog log = null )
		{
			try
			{
				// The factory may run more than once under contention. Process.GetProcessById
				// throws for an id that is not running, which lands in the catch below.
				var processDescriptor = processCache.GetOrAdd( processId, GetProcessById );
				if( !processDescriptor.IsValid )
				{
					// A stale entry is refreshed from a new lookup, because the id may now belong
					// to a new process.
					processDescriptor = GetProcessById( processId );
					if( processDescriptor.IsValid )
					{
						processCache.AddOrUpdate( processId, processDescriptor, ( _, __ ) => processDescriptor );
					}

					// Cleanup runs only after a stale entry is found, which keeps the cost off the
					// common path.
					CleanupProcesses();
				}

				process = processDescriptor.IsValid ?
					processDescriptor.Process : null;
			}
			catch( Exception ex )
			{
				if( errorLogText == null )
				{
					( log ?? ProcessHelper.log ).Warn( string.Format( Properties.Resources.PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION, processId ), ex );
				}
				else
				{
					( log ?? ProcessHelper.log ).Warn( string.Format( Properties.Resources.PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT, processId, errorLogText ), ex );
				}
				// Drops the failed id, so the next call retries instead of serving a bad entry.
				processCache.TryRemove( processId, out ProcessDescriptor _ );
				process = null;
			}
			return process != null;
		}

		public static bool TryGetFriendlyNameForProcess( this Process process, out string friendlyName,
			string errorLogText = null, ILog log = null )
		{
			try
			{
				// FileDescription is the app's display name from its version resource and may be
				// null even when no error occurs.
				friendlyName = process?.MainModule?.FileVersionInfo?.FileDescription;
			}
			catch( Exception ex )
			{
				if( errorLogText == null )
				{
					( log ?? ProcessHelper.log ).Warn(
						string.Format(
							Properties.Resources
							.PROCESS_FRIENDLY_NAME_RETRIVE_FAILED_EXCEPTION,
							process.Id ), ex );
				}
				else
				{
					( log ?? ProcessHelper.log ).Warn(
						string.Format(
							Properties.Resources
							.PROCESS_FRIENDLY_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT,
							process.Id,
							errorLogText ), ex );
				}
				friendlyName = null;
			}
			return friendlyName != null;
		}

		/// <summary>
		/// Removes all dead not referenced dead processes.
		/// </summary>
		private static void CleanupProcesses()
		{
			// Non-blocking: if another thread is already cleaning up, this one skips instead of
			// waiting.
			if( !Monitor.TryEnter( cleanupLock ) )
			{
				// Another thread does cleanup now.
				return;
			}

			try
			{
				foreach( var pid in processCache
					.Where( pd => !pd.Value.IsValid )
					.Select( p => p.Key )
					.ToList() )
				{
					processCache.TryRemove( pid, out ProcessDescriptor _ );
				}
			}
			finally
			{
				Monitor.Exit( cleanupLock );
			}
		}

		// Unfortunatly process permissions can't be queried without administrator right because apparently there is a bug in windows.
		// You need to explicitely request the following access flags:
		//	- SYNCHRONIZE to wait on the process object.
		//	- PROCESS_QUERY_LIMITED_INFORMATION to get the process exit code.
		// See: https://msdn.microsoft.com/en-us/library/windows/desktop/ms683049(v=vs.85).aspx
		private static bool CanEnableProcessEvents( int processId )
		{
			// Probes whether full access can be opened; without it, exit events cannot be
			// subscribed and the process is kept only for a short time.
			var res = Kernel32.OpenProcess( Kernel32.ProcessAccessFlags.ALL, false, processId );
			if( res.IsInvalid )
			{
				return false;
			}

			// The handle serves only as a probe, so it is released at once.
			res.Close();
			return true;
		}

		private static ProcessDescriptor GetProcessById( int processId )
		{
			var process = Process.GetProcessById( processId );

			if( !CanEnableProcessEvents( processId ) )
			{
				return new ProcessDescriptor( process, false );
			}

			try
			{
				// This throws for some processes even after the probe passes, so failure falls
				// back to an untracked entry.
				process.EnableRaisingEvents = true;
				process.Exited += HandleProcessExited;
				return new ProcessDescriptor( process, true );
			}
			catch
			{
				log.Debug( string.Format( Properties.Resources.PROCESS_ENABLE_RAISING_EVENTS_FAILED, process.ProcessName, process.Id ) );
			}
			return new ProcessDescriptor( process, false );
		}

		private static void HandleProcessExited( object sender, EventArgs e )
		{
			if( sender is Process process )
			{
				// Unsubscribes so the cached Process does not keep this handler alive after it
				// leaves the cache.
				process.Exited -= HandleProcessExited;
				processCache.TryRemove( process.Id, out ProcessDescriptor _ );
			}
		}

		private class ProcessDescriptor
		{
			public ProcessDescriptor( Process process, bool isTracked = false )
			{
				this.Process = process;
				// A tracked entry never expires by time; its validity follows HasExited instead.
				this.ValidUntil = isTracked ? DateTime.MaxValue : DateTime.Now.Add( DESCRIPTOR_LIFETIME_FOR_NOT_TRACKED_PROCESS );
				this.IsTracked = isTracked;
			}

			public Process Process { get; }

			public bool IsTracked { get; }

			/// <summary>
			/// Process should be considered valid only for limited time
			/// </summary>
			public DateTime ValidUntil { get; }

			/// <summary>
			/// An untracked entry is valid for three seconds after creation, because without exit
			/// events an id can be reused by another process.
			/// </summary>
			public bool IsValid => this.IsTracked ? !this.Process.HasExited : DateTime.Now <= this.ValidUntil;

			private static readonly TimeSpan DESCRIPTOR_LIFETIME_FOR_NOT_TRACKED_PROCESS = TimeSpan.FromSeconds( 3 );
		}
	}
}
