namespace Dordalor.Client
{
	/// <summary>
	///     Contains pair path-process
	/// </summary>
	public class PathAndProcess
	{
		/// <param name="drivePath">Path on the drive</param>
		/// <param name="processName">Name of process that has opened the path</param>
		/// <param name="processId">Number of process that has opened the path</param>
		/// <param name="processFriendlyName">Which app runs this process</param>
		public PathAndProcess( string drivePath, string processName, int processId, string processFriendlyName )
		{
			// Immutable snapshot of one process holding a path, for reporting which app is using a
			// file.
			this.DrivePath = drivePath;
			this.ProcessName = processName;
			this.ProcessId = processId;
			this.ProcessFriendlyName = processFriendlyName;
		}

		/// <summary>
		/// Path on the drive
		/// </summary>
		public string DrivePath { get; }

		/// <summary>
		/// Name of process that has opened the path
		/// </summary>
		public string ProcessName { get; }

		/// <summary>
		/// Number of process, that has opened the path
		/// </summary>
		public int ProcessId { get; }

		/// <summary>
		/// Which app runs this process
		/// </summary>
		public string ProcessFriendlyName { get; }
	}
}
