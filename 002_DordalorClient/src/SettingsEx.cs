namespace Dordalor.Client
{
    using System;

    /// <summary>
    /// Questions answered from the settings as a whole. The computer is registered once it holds
    /// the machine id and machine token that registration (SyncService.UpdateCredentials) stores.
    /// </summary>
    public static class SettingsEx
    {
        public static bool IsRegistered(this ISettings settings)
        {
            return settings.MachineId != Guid.Empty && settings.MachineToken != null && settings.MachineToken.Length > 0;
        }
    }
}
