namespace Dordalor.Client.UI.WPF.Migrators
{
    public interface IXmlToRegistryMigrator
    {
        void MigrateUserSettings();
    }
}
