namespace Dordalor.Client.UI.WPF.View
{
    // The windows UILocator's factories hand out, with the members their callers use.

    public interface ISettingsWindow
    {
    }

    /// <summary>
    /// Window's own ShowDialog and Show implement these members, so the windows need no extra code
    /// for them.
    /// </summary>
    public interface IFileTypeExclusionsWindow
    {
        bool? ShowDialog();
    }

    public interface IFolderExclusionsWindow
    {
    }

    public interface IExcludeFileWindow
    {
    }

    public interface IManageBandwidthWindow
    {
    }

    public interface IMigrateNestedSyncPointsWindow
    {
        bool? ShowDialog();
    }

    /// <summary>
    /// Callers open this window modeless through Show.
    /// </summary>
    public interface IExternalSyncPointsWindow
    {
        void Show();
    }

    public interface IUpgradeToPolicyExclusionsWindow
    {
        bool? ShowDialog();
    }

    public interface IHighPriorityAlertWindow
    {
    }
}
