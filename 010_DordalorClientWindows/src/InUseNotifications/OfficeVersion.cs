/*
 * Members hold Office major version numbers, e.g. Version2013 casts to 15.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    public enum OfficeVersion
    {
        Version2007 = 12,
        Version2010 = 14,
        Version2013 = 15,
        Version2016 = 16
    }
}
