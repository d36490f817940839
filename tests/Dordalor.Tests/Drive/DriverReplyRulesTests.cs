/*
 * Checks the helpers that drive replies to the file-system driver rest on: how an NTSTATUS
 * severity is judged, how directory entries are laid out in a FileNamesInformation buffer, that a
 * failed image read throws, and how CreateOptions flags print for logging.
 */
using System;
using System.IO;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Drive
{
    /// <summary>
    /// The rules the drive's replies to the file-system driver rest on: how a status is judged
    /// and how option flags are logged.
    /// </summary>
    public class DriverReplyRulesTests
    {
        [Fact]
        public void StatusSeverityCountsInformationalAsSuccessAndWarningsAsNeither()
        {
            // NTSTATUS severity sits in the top two bits: Pending, 0x00000103, falls in the
            // success range; BufferOverflow, 0x80000005, is a warning and so neither success nor
            // error; AccessDenied, 0xC0000022, is an error.
            Assert.True(NTSTATUS.Success.IsSuccess());
            Assert.True(NTSTATUS.Pending.IsSuccess());
            Assert.False(NTSTATUS.BufferOverflow.IsSuccess());
            Assert.False(NTSTATUS.BufferOverflow.IsError());
            Assert.False(NTSTATUS.AccessDenied.IsSuccess());
            Assert.True(NTSTATUS.AccessDenied.IsError());
        }

        [Fact]
        public void DirectoryEntriesStartOnEightByteBoundaries()
        {
            // A FileNamesInformation entry holds the next-entry offset, the file index and the
            // name length, each four bytes, followed by the UTF-16 name.
            var buffer = new byte[256];
            var writer = new ReadableFileSystemItemWriter<IReadableFileSystemItem>(NtDll.FILE_INFORMATION_CLASS.FileNamesInformation, buffer);

            Assert.True(writer.TryAddDirEntry("a.txt", null, null));
            Assert.True(writer.TryAddDirEntry("b.txt", null, null));

            // Each entry holds a 12-byte header and a 10-byte name, so the second starts at 24.
            Assert.Equal(24u, System.BitConverter.ToUInt32(buffer, 0));
            // The second name starts past the second entry's 12-byte header and takes 10 bytes,
            // five UTF-16 characters.
            Assert.Equal("b.txt", System.Text.Encoding.Unicode.GetString(buffer, 24 + 12, 10));
        }

        [Fact]
        public void AnImageReadThatFailsReachesTheCallerInsteadOfReadingNothing()
        {
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            serviceLocator.OS.ProcessUtil = new ProcessUtil();
            var pathInCache = new SyncPath(Path.Combine(Path.GetTempPath(), "photo.jpg"));
            var trackedFile = TrackedFile.Construct(1, 1, new SyncPointId(1, 1), pathInCache, 5, null, 7, null,
                10, null, null, null, DateTime.UtcNow, null, null, null, null, null, null, null, ActiveState.True, null,
                SyncState.Synchronized, null, null, null, Favorite.None, null, null, null, ItemFileAttributes.None, null, null, null, null, null, null);
            var reader = new ImageFileThumbnailReaderWriter(serviceLocator, pathInCache, trackedFile, 10);
            // The reader is disposed before it reads, so the read cannot succeed.
            reader.Dispose();

            // The driver answers a failed read with an error status; zero bytes would read as the
            // end of the file.
            Assert.Throws<ObjectDisposedException>(() => reader.ReadOrBlock(new byte[4], 0, 0, 4, 0));
        }

        [Fact]
        public void CreateOptionsNameTheirKnownFlagsAndShowTheRestAsBits()
        {
            var known = CreateOptions.DIRECTORY_FILE | CreateOptions.DELETE_ON_CLOSE;
            var unknownBit = (CreateOptions)0x00000100;

            // With only known flags set, the output matches the enum's own ToString.
            Assert.Equal(known.ToString(), known.ToDebuggingString());
            // 0x100 is 256, printed in binary as a 1 followed by eight zeros.
            Assert.Equal("Unknown flags: 100000000", unknownBit.ToDebuggingString());
            // When both are present, the known names come first and the unknown bits follow after
            // ", unknown flags: ".
            Assert.Equal(known + ", unknown flags: 100000000", (known | unknownBit).ToDebuggingString());
        }
    }
}
