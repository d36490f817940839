namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Values follow order: Unknown 0, AllowAll 1, DenyList 2, PermitList 3.
	/// </summary>
	public enum IrmGeoRestrictionPolicy
	{
		Unknown,
		AllowAll, // all countries are in permit list
		DenyList,
		PermitList
	}
}
