/*
 * Computes the Windows version flags once, in the static constructor, from Environment.OSVersion;
 * on any non-NT platform every flag stays false.
 */
using System;

namespace Dordalor.Client 
{
    public static class PlatformDetector
    {
        public static readonly bool IsWindowsVistaOrHigher;
        public static readonly bool IsWindows10OrHigher;
        public static readonly bool IsWindows8OrHigher;

        static PlatformDetector()
        {
            var os = Environment.OSVersion;

            if (os.Platform == PlatformID.Win32NT)
            {
                IsWindowsVistaOrHigher = os.Version.Major >= 6;

                IsWindows10OrHigher = os.Version.Major >= 10;
                
                // Version 6.2 sets this flag and 6.1 does not; any major version above 6 sets it.
                IsWindows8OrHigher = os.Version.Major > 6
                    || (os.Version.Major == 6 && os.Version.Minor >= 2);
            }
        }

        public enum Platform
        {
            Windows,
        }

        public static Platform DetectRunningPlatform()
        {
            var platform = Environment.OSVersion.Platform;

            // Returns Windows whatever platform was read.
            return Platform.Windows;
        }
    }
}
