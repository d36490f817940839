/*
 * Flags enum; InstallSyncp is zero, so HasFlag(InstallSyncp) always returns true.
 */
using System;

namespace Dordalor.Client
{
    [Flags]
    public enum InstallType
    {
        InstallSyncp=0,
        InstallIRM=1,
    }
}
