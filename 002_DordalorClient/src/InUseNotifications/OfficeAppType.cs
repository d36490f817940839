/*
 * Office application kinds, numbered from one, so no member has value zero.
 */
namespace Dordalor.Client.InUseNotifications
{
    public enum OfficeAppType
    {
        MicrosoftWord = 1,
        MicrosoftExcel = 2,
        MicrosoftPowerPoint = 3
    }
}
