using System;

namespace Dordalor.Client {
    /// <summary>
    /// Differen desktop registration modes
    /// </summary>
    [Flags]
    public enum RegistrationMode {
        /// <summary>
        /// Full local administrator via policy settings.
        /// </summary>
        Machine = 0x1,
        /// <summary>
        /// Single user local administrator via policy settings, no UI impact.
        /// </summary>
        User = 0x2,
        /// <summary>
        /// Desktop activation with User Directory.
        /// </summary>
        Company = 0x4,
        /// <summary>
        /// Desktop activation with SSO.
        /// </summary>
        SingleSignOn = 0x8
    }
}
