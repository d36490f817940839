/*
 * Defines bit flags that combine, e.g. Scanned | Uploaded gives 0x3; None sets no bits.
 */
using System;

namespace Dordalor.Client.Windows.Upgrade.XmlContracts
{
    [Flags]
    public enum ScanStatus
    {
        None = 0x0,
        Scanned = 0x1,
        Uploaded = 0x2,
        OutOfDate = 0x4,
        Conflicted = 0x8,
    }
}
