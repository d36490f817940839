/*
 * Contract exposing counts of directories, files and platform-specific items still waiting to be
 * scanned.
 */
using Retlang.Channels;

namespace Dordalor.Client.Scan {
    public interface IScanner {
        int NumUnscannedDirectories { get; }
        int NumUnscannedFiles { get; }
        int NumUnscannedPlatformSpecificItems { get; }
    }
}
