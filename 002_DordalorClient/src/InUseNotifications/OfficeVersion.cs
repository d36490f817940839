namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Office releases, each valued by that release's major version number.
    /// </summary>
    public enum OfficeVersion
    {
        Version2007 = 12,
        Version2010 = 14,
        Version2013 = 15,
        Version2016 = 16,
    }
}
