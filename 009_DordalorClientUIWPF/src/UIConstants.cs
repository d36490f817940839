/*
 * Shared UI timing constant: a 40-millisecond refresh interval.
 */
using System;

namespace Dordalor.Client.UI.WPF
{
    public static class UIConstants
    {
        public static readonly TimeSpan SAFE_UI_REFRESH_INTERVAL = TimeSpan.FromSeconds(0.04);
    }
}
