// Stand-in for Office's shared type library (Microsoft.Office.Core): a plain stand-in with the
// members 002's InUseNotifications calls. Office is a host program that cannot be had here.
namespace Microsoft.Office.Core
{
    /// <summary>Office's three-state flag: -1 is true, 0 is false.</summary>
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoTriStateMixed = -2,
    }

    public enum MsoAutomationSecurity
    {
        msoAutomationSecurityByUI = 2,
    }
}
