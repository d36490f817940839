using System;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// Flags for a contact type.
    /// </summary>
    [Flags]
    public enum ContactTypeEnum
    {
        /// <summary>
        /// Flags, so values combine; for example Internal | Invalid is 0x3.
        /// </summary>
        None = 0x0,
        ContactInvalid = 0x1,
        ContactInternal = 0x2,
        ContactExternal = 0x4
    }

}
