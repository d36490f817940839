namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for DesktopFolderVisibilityPolicy enum.
	/// </summary>
	public enum DesktopFolderVisibilityPolicy
	{
		/// <summary>
		/// Not defined
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// Show only mapped - Syncpoints only
		/// </summary>
		ShowOnlyMapped = 1,

		/// <summary>
		/// Show all - Syncpoint + Storage vault Drive + Network Drives
		/// </summary>
		ShowAll = 2,
	}
}
