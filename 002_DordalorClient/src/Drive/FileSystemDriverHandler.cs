/*
 * Connects a user-mode process to a file-system filter driver through a device handle and I/O
 * control calls, maps a drive letter onto it as a network connection, and serves the file requests
 * the driver queues. The constructor picks a buffer pool, opens the device with retries and reads
 * the driver's version as JSON. Mount then enables the driver and adds the drive mapping. RunDrive
 * loops: it fetches each request into a pooled buffer, dispatches it without waiting by major
 * function code to the struct adapter, and each handler posts its result back with a second
 * control code. The device handle and remount delay are shared by the loop, reconnection and the
 * responders; CancelIO clears the running flag so the loop returns, and Dispose unmounts the drive
 * and closes the handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Dordalor.Client.Drive.Driver;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.Drive.Interop.Mpr;

namespace Dordalor.Client.Drive
{
    public partial class FileSystemDriverHandler: IDisposable, IFileSystemDriverHandler
    {
        /// <summary>
        /// Caps the open attempts in ConnectToDriver. Each failure sleeps 2 s times the attempt
        /// number, including the last, so ten failures wait 2+4+...+20 = 110 seconds before the
        /// IOException.
        /// </summary>
        const int MAX_RECONNECT_ATTEMPS_ALLOWED = 10;
        public const string API_TRACE_LOG_NAME = "API TRACE";

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FileSystemDriverHandler));
        /// <summary>
        /// Control codes built from device type, function number, transfer method and access.
        /// SENDQUEUEITEM fills an output buffer with the next request, RECVQUEUEITEM carries a
        /// result as input, ENABLESERVICE takes no buffers, and GETVERSION returns a buffered
        /// string.
        /// </summary>
        private static readonly CTL_CODE IOCTL_SENDQUEUEITEM = new CTL_CODE(CTL_CODE.FILE_DEVICE.UNKNOWN, 2561, CTL_CODE.METHOD.OUT_DIRECT, CTL_CODE.FILE_ACCESS.ANY);
        private static readonly CTL_CODE IOCTL_RECVQUEUEITEM = new CTL_CODE(CTL_CODE.FILE_DEVICE.UNKNOWN, 2562, CTL_CODE.METHOD.IN_DIRECT, CTL_CODE.FILE_ACCESS.ANY);
        private static readonly CTL_CODE IOCTL_ENABLESERVICE = new CTL_CODE(CTL_CODE.FILE_DEVICE.UNKNOWN, 2563, CTL_CODE.METHOD.IN_DIRECT, CTL_CODE.FILE_ACCESS.ANY);
        private static readonly CTL_CODE IOCTL_GETVERSION = new CTL_CODE(CTL_CODE.FILE_DEVICE.UNKNOWN, 2564, CTL_CODE.METHOD.BUFFERED, CTL_CODE.FILE_ACCESS.ANY);
        private static readonly CTL_CODE IOCTL_SYNC_WATCHER_EVENT = new CTL_CODE(CTL_CODE.FILE_DEVICE.UNKNOWN, 0xf1, CTL_CODE.METHOD.BUFFERED, CTL_CODE.FILE_ACCESS.ANY);
        private static readonly CTL_CODE IOCTL_SYNC_NP_RESTORE = new CTL_CODE(CTL_CODE.FILE_DEVICE.UNKNOWN, 0xf2, CTL_CODE.METHOD.BUFFERED, CTL_CODE.FILE_ACCESS.ANY);

        /// <summary>
        /// RECONNECT_DELAY grows linearly per open attempt. The remount delays instead double per
        /// ReconnectToDriver call, from 1 second to at most 5 minutes.
        /// </summary>
        private readonly TimeSpan RECONNECT_DELAY = TimeSpan.FromSeconds(2);
        private static readonly TimeSpan MIN_REMOUNT_DELAY = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan MAX_REMOUNT_DELAY = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Doubled before every reconnect and reset to the minimum after each request is fetched,
        /// so only back-to-back failures back off: 1, 2, 4, ... 256 s, then 300 s because 512 s
        /// exceeds the cap.
        /// </summary>
        private TimeSpan remountDelay = MIN_REMOUNT_DELAY;

        /// <summary>
        /// Replaced atomically on every open attempt and read by every control call, by
        /// cancellation and by Dispose. A reconnect swaps in the new handle while the old one is
        /// disposed.
        /// </summary>
        private SafeFileHandle deviceHandle = null;
        private readonly string deviceName;
        private readonly string remoteName;
        private readonly string networkProviderName;
        private readonly char driveLetter;
        private readonly string driveName;
        private readonly string drivePathPrefix;
        private readonly IDriverStructAdapter driverStructAdapter;

        /// <summary>
        /// Volatile because CancelIO clears it on one thread while RunDrive reads it on another
        /// after each fetch returns.
        /// </summary>
        private volatile bool running = true;
        private IBufferManager bufferManager;

        /// <summary>
        /// Native export taking a 32-bit drive-letter mask; Mount passes the complement of the
        /// mounted letter's bit.
        /// </summary>
        [DllImport("SyncDriveFilter_x64.dll")]
        private static extern void SetDriveLetter(int driveLetter);

        public unsafe FileSystemDriverHandler(DriverOptions driverOptions, IDriverStructAdapter driverStructAdapter)
        {
            // Rejects any process whose pointers are not 8 bytes, before any field is set or the
            // device is opened.
            if (sizeof(IntPtr) != 8)
            {
                throw new DriverException(Messages.DriverOnlyWorksInX64Processes);
            }

            deviceName = driverOptions.DeviceName;
            remoteName = driverOptions.RemoteName;
            driveLetter = driverOptions.DriveLetter;
            networkProviderName = driverOptions.NetworkProviderName;
            // driveName is the lowercased form, used as the WNet local name, for cancelling the
            // connection and for the letter index in Mount. drivePathPrefix keeps the format's
            // case and appears only in log and exception text.
            driveName = String.Format(Messages.DriveNameFormat, driveLetter).ToLowerInvariant();
            drivePathPrefix = String.Format(Messages.DriveNameFormat, driveLetter);
            this.driverStructAdapter = driverStructAdapter;

            // An unknown pool type is logged and thrown before the device is opened, so no handle
            // is left behind. The chosen pool's BufferSize starts from the options and RunDrive
            // may raise it later.
            switch (driverOptions.BufferManagerType)
            {
                case BufferManagerType.NoReuse:
                    bufferManager = new BufferManager.NoReuse();
                    break;
                case BufferManagerType.SimpleReuse:
                    bufferManager = new BufferManager.SimpleReuse();
                    break;
                case BufferManagerType.StrongReuse:
                    bufferManager = new BufferManager.StrongReuse();
                    break;
                case BufferManagerType.WeakReuse:
                    bufferManager = new BufferManager.WeakReuse();
                    break;
                default:
                    string message = String.Format(Messages.CannotCreateBufferManagerOfType_0_, driverOptions.BufferManagerType);
                    log.Error(message);
                    throw new InvalidOperationException(message);
            }
            bufferManager.BufferSize = driverOptions.BufferSize;

            // Must come before the version query, since GetNullTerminatedString sends its control
            // code on deviceHandle.
            ConnectToDriver();

            // The version reply is JSON with the keys version, git_commit_id and timestamp. The
            // strings are trimmed, and the timestamp is parsed with the current culture and
            // converted to UTC.
            var tmpVersion = Newtonsoft.Json.JsonConvert.DeserializeObject<DriverVersion>(GetNullTerminatedString(IOCTL_GETVERSION));
            Version = new Version(tmpVersion.Version.Trim());
            BuildId = tmpVersion.BuildId.Trim();
            TimeStamp = DateTime.Parse(tmpVersion.TimeStamp).ToUniversalTime();
            log.Info(string.Format(Messages.DriverVersionIs_0_CreatedOn_1_At_2_BuildId_0_1_2_3_,
                Version, TimeStamp.ToLongDateString(), TimeStamp.ToLongTimeString(), BuildId));
            
        }

        private class DriverVersion
        {
            [Newtonsoft.Json.JsonProperty("version")]
            public string Version { get; set; }
            [Newtonsoft.Json.JsonProperty("git_commit_id")]
            public string BuildId { get; set; }
            [Newtonsoft.Json.JsonProperty("timestamp")]
            public string TimeStamp { get; set; }
        }

        /// <summary>
        /// Each attempt opens a fresh asynchronous handle, swaps it into deviceHandle and disposes
        /// whatever was there before: an invalid handle from the last attempt or a live one during
        /// a reconnect. On success the driver is asked to restore its network provider and the loop
        /// stops.
        /// </summary>
        private void ConnectToDriver()
        {
            for (int attempt = 1; attempt <= MAX_RECONNECT_ATTEMPS_ALLOWED; attempt++)
            {
                log.Debug(Messages.ConnectingToDriver);
                SafeFileHandle tempHandle = Kernel32.OpenDeviceHandle_Via_CreateFile(deviceName, FileAccess.ReadWrite, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileOptions.Asynchronous, IntPtr.Zero);
                // The exchange makes the new handle visible before the old one is disposed, so
                // other threads never see a closed handle in the field.
                SafeFileHandle oldHandle = Interlocked.Exchange(ref deviceHandle, tempHandle);
                if (oldHandle != null)
                {
                    try
                    {
                        // A failure while closing the previous handle is only logged, so a bad old
                        // handle cannot stop the new connection.
                        oldHandle.Dispose();
                    }
                    catch (Exception ex)
                    {
                        log.Debug(Messages.ExceptionOccurredWhileDisposingOldHandle, ex);
                    }
                }

                if (tempHandle.IsInvalid)
                {
                    log.Debug(String.Format(Messages.MayNotConnectToTheDriverYetWillRetryAfter_0__seconds, RECONNECT_DELAY.TotalSeconds * attempt));
                    Thread.Sleep(((int)RECONNECT_DELAY.TotalMilliseconds) * attempt);
                }
                else
                {
                    log.Debug(Messages.Connected_To_0_ + deviceName);
                    RestoreNetworkProviderIfMissed();
                    break;
                }
            }
            // Checks the handle left by the last attempt; after ten invalid opens it is still
            // invalid and the constructor or reconnect fails here.
            if (deviceHandle.IsInvalid)
            {
                throw new IOException(Messages.CannotConnectToTheDriver_0_ + deviceName);
            }
        }

        public Version Version { get; }
        public string BuildId { get; }

        public DateTime TimeStamp { get; }

        /// <summary>
        /// Asks the driver for a string with no input, growing the output buffer until it fits.
        /// Sizes double from 1 byte while the driver reports ERROR_INSUFFICIENT_BUFFER; after
        /// 524288 bytes fail the size reaches 1 MiB, the loop ends, and the last error is thrown.
        /// Any other error is thrown after the first try.
        /// </summary>
        private unsafe string GetNullTerminatedString(CTL_CODE ctlcode)
        {
            int bufferSize = 1;
            Win32Error lastError;
            do
            {
                var receiveBuffer = new byte[bufferSize];
                fixed (byte* b = receiveBuffer)
                {
                    uint bytesReceived;
                    if (Kernel32.DeviceIoControl(deviceHandle, ctlcode, null, 0, b, receiveBuffer.Length, out bytesReceived, null))
                    {
                        // Decodes exactly the byte count the driver reports, not the whole buffer,
                        // so unused tail bytes are not part of the text.
                        return Encoding.UTF8.GetString(b, Convert.ToInt32(bytesReceived));
                    }
                }
                lastError = (Win32Error)((uint)Marshal.GetLastWin32Error());
                bufferSize = bufferSize * 2;
            }
            while (lastError == Win32Error.ERROR_INSUFFICIENT_BUFFER && bufferSize < 1024 * 1024);
            throw new DriverException(String.Format(Messages.IOCTLCallErrorCode_0_, lastError));
        }

        private unsafe void RestoreNetworkProviderIfMissed()
        {
            // The output buffer is sized to the result struct so its fields can be read in place
            // through the pinned pointer.
            var receiveBuffer = new byte[sizeof(SYNC_NP_RESTORE_RESULT)];
            fixed (byte* b = receiveBuffer)
            {
                uint bytesReceived;
                if (Kernel32.DeviceIoControl(deviceHandle, IOCTL_SYNC_NP_RESTORE, null, 0, b, receiveBuffer.Length, out bytesReceived, null))
                {
                    var result = (SYNC_NP_RESTORE_RESULT*)b;
                    // Three outcomes are logged separately: provider present, provider missing and
                    // restored, provider missing and not restored. A driver-side error code or a
                    // failed call is logged too; nothing here throws, so connecting goes on either
                    // way.
                    if (result->errorOccured == SYNC_NP_RESTORE_ERROR.SUCCESS)
                    {
                        if (result->wasMissed)
                        {
                            if (result->restored)
                            {
                                log.Info(Messages.NetworkProviderWasMissedNowRestored);
                            }
                            else
                            {
                                log.Error(Messages.NetworkProviderWasMissedToMountDriveLetterSyncplcityMustRestartService);
                            }
                        }
                        else
                        {
                            log.Debug(Messages.NetworkProviderIsRegisteredNoNeedToRestoreIt);
                        }
                    }
                    else
                    {
                        log.Error(String.Format(Messages.NetworkProviderWasMissedRestoreFailed_0_, result->errorOccured));
                    }
                }
                else
                {
                    Win32Error lastError = (Win32Error)((uint)Marshal.GetLastWin32Error());
                    log.Error(string.Format(Messages.NetworkProviderWasMissedRestoreFailed_0_, lastError));
                }
            }
        }

        public unsafe void Mount()
        {
            uint bytesReceived;
            // No buffers are passed. A failure throws before the drive mapping is attempted,
            // leaving no connection to undo.
            if (false == Kernel32.DeviceIoControl(deviceHandle, IOCTL_ENABLESERVICE, null, 0, null, 0, out bytesReceived, null))
            {
                Win32Error lastError = (Win32Error)((UInt32)Marshal.GetLastWin32Error());
                throw new DriverException(String.Format(Messages.IOCTLCallErrorCode_0_, lastError));
            }
            Mount_Int();
            // Zero-based index of the drive letter: 'x' becomes 'X', 88 - 65 = 23.
            int driveIndex = (Convert.ToInt32(Char.ToUpper(driveName[0])) - Convert.ToInt32('A'));
            // For index 23, 1 << 23 is 0x00800000 and its complement 0xFF7FFFFF (-8388609), a mask
            // with every bit set except the mounted letter's.
            SetDriveLetter(~(1 << driveIndex));
        }

        /// <summary>
        /// Adds the drive mapping through WNet with the driver's provider name. A mapping left from
        /// earlier, reported as already assigned or remembered, is force-cancelled and the add is
        /// retried once. Only success calls the adapter's SetDriveName; a still-assigned letter is
        /// logged and the method carries on, and every other result throws before the watcher event
        /// is hooked up.
        /// </summary>
        private void Mount_Int()
        {
            log.Debug(string.Concat(Messages.MountingSyncRemoteName, remoteName, Messages.Onto, drivePathPrefix, Messages.__));
            var nr = new NETRESOURCE
            {
                type = RESOURCETYPE.ANY,
                localName = driveName,
                remoteName = remoteName,
                provider = networkProviderName,
                // can't use WNNC_NETWORK_TYPE.OTHER due to https://support.microsoft.com/en-us/kb/326788 bug.
            };
            // UPDATE_PROFILE makes the mapping persistent, which is why the stale case below must
            // cancel with the same flag before retrying.
            Win32Error result = Mpr.WNetAddConnection2(ref nr, null/*password*/, null, CONNECT.UPDATE_PROFILE);
            if (result == Win32Error.ERROR_ALREADY_ASSIGNED || result == Win32Error.ERROR_DEVICE_ALREADY_REMEMBERED)
            {
                // Drive mapping was not properly canceled. Forcibly drop this mapping.
                Mpr.WNetCancelConnection2(driveName, CONNECT.UPDATE_PROFILE, force: true);
                result = Mpr.WNetAddConnection2(ref nr, null/*password*/, null, CONNECT.UPDATE_PROFILE);
            }
            if (result == Win32Error.SUCCESS)
            {
                driverStructAdapter.SetDriveName();
                log.Info(string.Concat(Messages.MountSucceeded, remoteName, Messages.Onto, drivePathPrefix, Messages.__));
            }
            else if (result == Win32Error.ERROR_ALREADY_ASSIGNED)
            {
                log.Info(string.Concat(Messages.AlreadyMounted, remoteName, Messages.Onto, drivePathPrefix, Messages.__));
            }
            else if (result == Win32Error.ERROR_BAD_PROVIDER)
            {
                // Breaks into an attached debugger so the provider problem can be examined before
                // the exception is built.
                if (Debugger.IsAttached)
                    Debugger.Break();
                // ProviderOrder is a comma-separated list. It is split, trimmed, emptied of blanks
                // and deduplicated, so "A, B,,A" gives the set {A, B}. The set only decides the
                // wording below; the raw string goes into the message.
                string providerOrder = Registry.GetValue(@"HKEY_Local_Machine\System\CurrentControlSet\Control\NetworkProvider\Order", "ProviderOrder", string.Empty).ToString();
                var providers = new HashSet<string>(from p in providerOrder.Split(',') select p.Trim() into p where p != string.Empty select p);
                string requiredProviderRegistryKey = Messages.SOFTWARE_Microsoft_Windows_CurrentVersion_NetworkProvider_Order;
                // Picks one of two message wordings depending on whether the provider name
                // constant appears in the registered order.
                string oldOrNew = providers.Contains(Messages.DordalorCloudFS) ? Messages.new_format_keys : Messages.old_format_keys;
                // Format arguments by index: {0} remote name, {1} drive prefix, {2} error code,
                // {3} registry key path, {4} old/new wording, {5} provider name, {6} the raw
                // ProviderOrder string.
                throw new Win32Exception
                    ((int)result, 
                    string.Format(Messages.FailedToMountRemoteNameOntoDrivePathPrefix_HasErrorCode_BADPROVIDER_0_
                    + Messages.This_problem_is_sometimes_caused_by_an_incorrectly_registered_network_provider_DriverName__You_may_have_a_format_mismatch_in_the_NetworkProviderOrder_that_requires_1_complete_registration_but_has_2_In_the_NetworkProviders_2_
                    + Messages.You_may_search_3_in_the_Registry_to_confirm_this_is_happening_After_uninstalling_and_reinstalling_the_driver_it_should_be_registered_
                    + Messages.If_this_registry_problem_is_confirmed
                    + Messages.which_may_cause_this_problem_and_detecting_users_can_clear_the_NetworkProviderOrder_registration_containing_entries_for_each_key_with_key_DriverName___Dordalor____and_take_the_following_steps_
                    + Messages.First_ensure_the_Dordalor_driver_is_uninstalled_
                    + Messages.Second_remove_the_registered_providers_based_on_the_following_instructions
                    + Messages.Remove_all_provider_reg_keys_in_the_key_0_that_correspond_to_each_key
                    + Messages.If_such_an_item_exists_remove_the_comma_separated_values_in_the_name___ProviderOrder___of_the_key
                    + Messages.Don_t_delete_the_entire___ProviderOrder___name_just_remove_any_instance_of_keyname_as_a_comma_separated_substring_including_any_colons
                    + Messages.Use_care_to_leave_remaining_values_not_split_apart__Before_applying_any_changes_to_the_Registry_we_strongly_recommend_backing_up_the_Registry_
                    + Messages.Finally_uninstall_and_reinstall_endpoint_which_will_re_register_the_Dordalor_driver_to_repair_the_registration_
                    + Messages.The_registration_was_properly_formatted_if_1_was_already_in_the_2_but_the_Dordalor_driver_itself_might_have_been_overwritten_and_should_be_uninstalled_and_reinstalled_
                    + Messages.Problematic_duplicate_original_entries_detected_in_the_3_are_0_,
                    remoteName, drivePathPrefix, result, requiredProviderRegistryKey, oldOrNew, Messages.DordalorCloudFS, providerOrder));
            }
            else
            {
                // Any other WNet result is thrown with its numeric code, so Mount and
                // ReconnectToDriver fail with it.
                throw new Win32Exception((int)result, string.Format(Messages.FailedToMountRemoteNameOntoDrivePathPrefix_HasErrorCode_0__, remoteName, drivePathPrefix, result));
            }
            // The handler is attached only when no exception was thrown above. Any earlier
            // subscription is removed first, so remounts keep a single one for Dispose to remove.
            driverStructAdapter.FileSystemWatcherEventOccurred -= DriverStructAdapter_FileSystemWatcherEventOccurred;
            driverStructAdapter.FileSystemWatcherEventOccurred += DriverStructAdapter_FileSystemWatcherEventOccurred;
        }

        /// <summary>
        /// Called from RunDrive when the driver reports not ready. It sleeps the current delay,
        /// doubles the next one, then reopens the device and remounts. Any exception from
        /// ConnectToDriver or Mount propagates out of RunDrive and ends the request loop.
        /// </summary>
        private void ReconnectToDriver()
        {
            Thread.Sleep(remountDelay);
            // Doubling in ticks with Math.Min caps growth: a 256 s delay becomes 300 s rather than
            // 512 s, and stays there until a fetch succeeds.
            remountDelay = TimeSpan.FromTicks(Math.Min(MAX_REMOUNT_DELAY.Ticks, remountDelay.Ticks * 2));
            ConnectToDriver();
            Mount();
        }

        public unsafe void CancelIO()
        {
            log.Debug(Messages.CancellingDriverIO);
            // Cleared before cancelling, so when the pending fetch returns cancelled, RunDrive
            // sees false and returns instead of handling the error code.
            running = false;
            // CancelIoEx with no overlapped pointer cancels every pending operation on the handle
            // issued by this process, including the fetch blocked in RunDrive. A failure is only
            // logged.
            if (Kernel32.CancelIoEx(deviceHandle, null))
            {
                log.Debug(string.Concat(Messages.IOCancelSucceeded, remoteName, Messages.Onto, drivePathPrefix, Messages.__));
            }
            else
            {
                var lastError = (Win32Error)(Marshal.GetLastWin32Error());
                log.Warn(string.Format(Messages.IOCancelForDriveLetter_0__FailedWithCode_1_, drivePathPrefix, lastError));
            }
        }

        /// <summary>
        /// Unsubscribes first so no watcher events arrive during teardown. It cancels pending I/O
        /// only if CancelIO has not already run, then tries a normal unmount and, on any error, a
        /// forced one. It does not wait for RunDrive to return.
        /// </summary>
        public void Dispose()
        {
            driverStructAdapter.FileSystemWatcherEventOccurred -= DriverStructAdapter_FileSystemWatcherEventOccurred;

            try
            {
                if (running)
                {
                    CancelIO();
                }
                log.Debug(string.Concat(Messages.UnmountingDrivePath, drivePathPrefix, Messages.__));
                var result = Mpr.WNetCancelConnection2(driveName, CONNECT.UPDATE_PROFILE, force: false);
                if (result != Win32Error.SUCCESS)
                {
                    log.Warn(string.Format(Messages.UnmountingDrivePathFailedWithCode_1_RetryingWithForce, drivePathPrefix, result));
                    result = Mpr.WNetCancelConnection2(driveName, CONNECT.UPDATE_PROFILE, force: true);
                }

                if (result == Win32Error.SUCCESS)
                    log.Info(string.Concat(Messages.UnmountSucceeded, drivePathPrefix, Messages.__));
                else
                    log.Warn(string.Format(Messages.UnmountForDriveLetter_0__FailedWithCode_1_, drivePathPrefix, result));
            }
            finally
            {
                // In finally so the handle is closed even if a WNet call throws.
                deviceHandle.Dispose();
            }
        }

        /// <summary>
        /// Runs the request loop on the calling thread until cancelled or an unhandled error is
        /// thrown. The auto-reset, initially unsignalled event is created once and reused for every
        /// fetch through the same overlapped structure.
        /// </summary>
        public unsafe void RunDrive()
        {
            NativeOverlapped requestOverlapped = new NativeOverlapped
            {
                EventHandle = Kernel32.CreateEventA(IntPtr.Zero, false, false, null).Value
            };
            while (true)
            {
                // Each fetch takes a fresh pool buffer; it stays with its request until the
                // handler's task finishes.
                var buffer = bufferManager.GetBuffer();
                bool success;
                do
                {
                    fixed (byte* b = buffer)
                    {
                        // The buffer is viewed as the transfer header so that, on a size error,
                        // the driver's required size and major code can be read from it.
                        TRANSFER_EVENT_USER* requestStruct = (TRANSFER_EVENT_USER*)b;
                        uint bytesReceived;
                        success = Kernel32.DeviceIoControl(deviceHandle, IOCTL_SENDQUEUEITEM, null, 0, requestStruct, buffer.Length, out bytesReceived, &requestOverlapped);

                        // Checked after every fetch returns, before its result is examined, so a
                        // fetch cancelled by CancelIO ends the loop without being logged as an
                        // error.
                        if (!running)
                        {
                            return;
                        }

                        if (!success)
                        {
                            var lastError = (Win32Error)((uint)Marshal.GetLastWin32Error());
                            switch (lastError)
                            {
                                case Win32Error.ERROR_INSUFFICIENT_BUFFER:
                                    {
                                        // The driver writes the size it needs into the header even
                                        // when the call fails for lack of space.
                                        int requiredBytes = Convert.ToInt32(requestStruct->structSize);
                                        // If the required size fits the current buffer, the report
                                        // is inconsistent; it is logged and the fetch retried with
                                        // the same buffer.
                                        if (requiredBytes <= buffer.Length)
                                        {
                                            // this should never happen unless there is some low level version change in driver structures
                                            log.Error(String.Format(Messages.DriverRequestsBufferSizeIs_0_BytesWhileOurDriversBufferIs_1_Bytes, requestStruct->MJ_CODE, buffer.Length));
                                            break;
                                        }
                                        else if (requestStruct->MJ_CODE == IRP_MJ.WRITE)
                                        {
                                            // Writes carry their data inline, so a large write
                                            // gets a one-off buffer and the normal-size pool
                                            // buffer is returned, leaving the pool size unchanged.
                                            log.Warn(String.Format(Messages.DriverRequestsBufferSizeIs_0_ForWriteRequestAllocatingBiggerBuffer, requiredBytes));
                                            bufferManager.RecycleBuffer(buffer);
                                            buffer = bufferManager.GetLargeBuffer(requiredBytes);
                                        }
                                        else
                                        {
                                            log.Warn(string.Format(Messages.DriverRequestsBufferSizeIs_0_BytesWhileOurDriversBufferIs_1_BytesAllocatingLargerBufferManagersBufferSignificantPerformanceImpacts, buffer.Length, requiredBytes));
                                            // Any other oversized request raises the pool size for
                                            // all later buffers. With a 65536-byte pool and 100000
                                            // required, every later GetBuffer returns 100000
                                            // bytes.
                                            bufferManager.BufferSize = requiredBytes;
                                            buffer = bufferManager.GetBuffer();
                                        }
                                    }
                                    break;
                                // These three codes fall out of the switch with success false, so
                                // the do-while repeats the fetch with the same buffer.
                                case Win32Error.ERROR_NOT_SUPPORTED:
                                    break;
                                case Win32Error.ERROR_MR_MID_NOT_FOUND:
                                    break;
                                case Win32Error.ERROR_TIMEOUT:
                                    break;
                                case Win32Error.ERROR_INVALID_FUNCTION:
                                    log.Debug(String.Format(Messages.IOCTLProbablyNotReady, lastError));
                                    // Continue jumps to the do-while condition; success is still
                                    // false, so the fetch is retried at once with no delay.
                                    continue;
                                case Win32Error.ERROR_NOT_READY:
                                    {
                                        string errorMessage = String.Format(Messages.DriverNotReadySomehowCommunicationFailed, lastError);
                                        log.Warn(errorMessage);
                                        // Waits with backoff, reopens and remounts, then retries
                                        // the fetch on the new handle.
                                        ReconnectToDriver();
                                    }
                                    continue;
                                case Win32Error.ERROR_INVALID_PARAMETER:
                                    log.Error(String.Format(Messages.Unexpected_DriverNot_Ready_ErrorCode_0__WillRetry, lastError));
                                    break;
                                default:
                                    {
                                        string errorMessage = String.Format(Messages.Unexpected_DriverNot_Ready_ErrorCode_0__WillRetry, lastError);
                                        log.Error(errorMessage);
                                        // Any unlisted code ends RunDrive with a Win32Exception
                                        // carrying that code.
                                        throw new Win32Exception((int)lastError, errorMessage);
                                    }
                            }
                        }
                    }
                } while (!success);

                // A fetched request proves the connection works, so the next reconnect starts
                // again from a 1-second wait.
                remountDelay = MIN_REMOUNT_DELAY;

                DriverRequest driverRequest = new DriverRequest(buffer);
                // The handler is not awaited: its part up to the first await runs on this thread,
                // and the loop then fetches the next request, so several requests can be in
                // flight. The continuation runs whether the task succeeds or fails and only then
                // returns the buffer.
                HandleRequest(driverRequest).ContinueWith(_ => bufferManager.RecycleBuffer(buffer));
            }
        }

        /// <summary>
        /// Dispatches by major code and guarantees a reply. Each exception type from a handler
        /// becomes a failure status sent to the driver: FileSystemException supplies its own
        /// status, and the specific types must come before the final Exception catch. The outer
        /// catch logs errors raised while sending the failure reply, so the returned task never
        /// faults.
        /// </summary>
        private async Task HandleRequest(DriverRequest driverRequest)
        {
            try
            {
                try
                {
                    switch (driverRequest.MJ_CODE)
                    {
                        case IRP_MJ.CREATE:
                            await HandleRequest_CREATE(driverRequest);
                            break;
                        case IRP_MJ.CLEANUP:
                            await HandleRequest_CLEANUP(driverRequest);
                            break;
                        case IRP_MJ.CLOSE:
                            await HandleRequest_CLOSE(driverRequest);
                            break;

                        case IRP_MJ.DIRECTORY_CONTROL:
                            await HandleRequest_DIRECTORY_CONTROL(driverRequest);
                            break;

                        case IRP_MJ.QUERY_INFORMATION:
                            await HandleRequest_QUERY_INFORMATION(driverRequest);
                            break;

                        case IRP_MJ.READ:
                            await HandleRequest_READ(driverRequest);
                            break;

                        case IRP_MJ.WRITE:
                            await HandleRequest_WRITE(driverRequest);
                            break;

                        case IRP_MJ.SET_INFORMATION:
                            await HandleRequest_SET_INFORMATION(driverRequest);
                            break;

                        case IRP_MJ.LOCK_CONTROL:
                            await HandleRequest_LOCK_CONTROL(driverRequest);
                            break;

                        case IRP_MJ.QUERY_VOLUME_INFORMATION:
                            await HandleRequest_QUERY_VOLUME_INFORMATION(driverRequest);
                            break;

                        case IRP_MJ.FLUSH_BUFFERS:
                            await HandleRequest_FLUSH_BUFFERS(driverRequest);
                            break;

                        default:
                            // An unknown code lands in the NotImplementedException catch below and
                            // is answered with NotSupported.
                            throw new NotImplementedException(String.Format(Messages.UnknownIrpId_0_, driverRequest.MJ_CODE));
                    }
                }
                catch (FileSystemException ex)
                {
                    log.Warn(string.Format(Messages.UnexpectedFileSystemException_0_MessageIs_1_, driverRequest.MJ_CODE, ex.Message));
                    SendResponse(new UserModeResult(driverRequest, ex.Status));
                }
                catch (NotImplementedException ex)
                {
                    log.Error(string.Format(Messages.UnexpectedNotImplementedException_0_, driverRequest.MJ_CODE), ex);
                    SendResponse(new UserModeResult(driverRequest, NTSTATUS.NotSupported));
                }
                catch (ArgumentException ex)
                {
                    log.Error(string.Format(Messages.UnexpectedArgumentException_0_, driverRequest.MJ_CODE), ex);
                    SendResponse(new UserModeResult(driverRequest, NTSTATUS.InvalidParameter));
                }
                catch (IOException ex)
                {
                    log.Error(string.Format(Messages.UnexpectedIOException_0_, driverRequest.MJ_CODE), ex);
                    SendResponse(new UserModeResult(driverRequest, NTSTATUS.UnexpectedIoError));
                }
                catch (NotSupportedException ex)
                {
                    log.Error(string.Format(Messages.UnexpectedNotSupportedException_0_, driverRequest.MJ_CODE), ex);
                    SendResponse(new UserModeResult(driverRequest, NTSTATUS.NotSupported));
                }
                catch (ObjectDisposedException ex)
                {
                    log.Error(string.Format(Messages.UnexpectedNTSTATUS_0_, driverRequest.MJ_CODE), ex);
                    // A disposed object is reported as a closed file rather than a generic
                    // failure.
                    SendResponse(new UserModeResult(driverRequest, NTSTATUS.FileClosed));
                }
                catch (Exception ex)
                {
                    log.Error(string.Format(Messages.UnexpectedNTSTATUS_0_, driverRequest.MJ_CODE), ex);
                    SendResponse(new UserModeResult(driverRequest, NTSTATUS.Unsuccessful));
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format(Messages.UnexpectedNTSTATUS_0_, driverRequest.MJ_CODE), ex);
            }
        }

        /// <summary>
        /// Sends the result bytes as input to the receive control code, with no output buffer and
        /// no overlapped structure, unlike the fetch in RunDrive.
        /// </summary>
        private unsafe void SendResponse(UserModeResult userModeResult)
        {
            fixed (byte* b = userModeResult.ResultBuffer)
            {
                uint bytesTransferred;
                Kernel32.DeviceIoControl(deviceHandle, IOCTL_RECVQUEUEITEM, b, Convert.ToInt32(userModeResult.ResultBuffer.Length), null, 0, out bytesTransferred, null);
            }
        }

        private async Task HandleRequest_CREATE(DriverRequest driverRequest)
        {
            // Each handler follows the same pattern: read the fixed header from the start of the
            // request data, cut out any variable payload, await the adapter and send its result.
            // Here the path bytes start at DATA_OFFSET and span dataSize bytes.
            var req = ArraySegmentEx.BlitTo<CREATE_EVENT>(driverRequest.Data);
            var pathSeg = driverRequest.Data.SubSegment(CREATE_EVENT.DATA_OFFSET, Convert.ToInt32(req.dataSize));
            // The request's generic flags are reinterpreted as create options for the adapter.
            var options = (CreateFileOptions)driverRequest.Flags;
            SendResponse(await driverStructAdapter.HandleRequest_CREATE(driverRequest, req, options, pathSeg));
        }

        private async Task HandleRequest_CLEANUP(DriverRequest driverRequest)
        {
            // Cleanup and close carry no payload past the header, so only the struct is passed.
            var req = ArraySegmentEx.BlitTo<CLEANUP_EVENT>(driverRequest.Data);
            SendResponse(await driverStructAdapter.HandleRequest_CLEANUP(driverRequest, req));
        }
        private async Task HandleRequest_CLOSE(DriverRequest driverRequest)
        {
            var req = ArraySegmentEx.BlitTo<CLOSE_EVENT>(driverRequest.Data);
            SendResponse(await driverStructAdapter.HandleRequest_CLOSE(driverRequest, req));
        }

        private async Task HandleRequest_DIRECTORY_CONTROL(DriverRequest driverRequest)
        {
            var req = ArraySegmentEx.BlitTo<DIR_CONTROL_EVENT>(driverRequest.Data);
            // The search path follows the header at DATA_OFFSET; the information class and flags
            // come from the common request fields.
            var pathSeg = driverRequest.Data.SubSegment(DIR_CONTROL_EVENT.DATA_OFFSET, Convert.ToInt32(req.dataSize));
            var flags = (DirectoryControlFlags)driverRequest.Flags;
            SendResponse(await driverStructAdapter.HandleRequest_DIRECTORY_CONTROL(driverRequest, driverRequest.FileInformationClass, req, flags, pathSeg));
        }

        private async Task HandleRequest_QUERY_INFORMATION(DriverRequest driverRequest)
        {
            var req = ArraySegmentEx.BlitTo<QUERYINFO_CONTROL_EVENT>(driverRequest.Data);
            SendResponse(await driverStructAdapter.HandleRequest_QUERY_INFORMATION(driverRequest, req));
        }

        private async Task HandleRequest_FLUSH_BUFFERS(DriverRequest driverRequest)
        {
            var req = ArraySegmentEx.BlitTo<FLUSH_BUFFERS_EVENT>(driverRequest.Data);
            SendResponse(await driverStructAdapter.HandleRequest_FLUSH_BUFFERS(driverRequest, req));
        }

        private async Task HandleRequest_QUERY_VOLUME_INFORMATION(DriverRequest driverRequest)
        {
            // Volume queries reuse the file-query header; only the information class, taken from
            // FsInformationClass, differs.
            var req = ArraySegmentEx.BlitTo<QUERYINFO_CONTROL_EVENT>(driverRequest.Data);
            SendResponse(await driverStructAdapter.HandleRequest_QUERY_VOLUME_INFORMATION(driverRequest, driverRequest.FsInformationClass, req));
        }

        private async Task HandleRequest_READ(DriverRequest driverRequest)
        {
            var req = ArraySegmentEx.BlitTo<READFILE_CONTROL_EVENT>(driverRequest.Data);
            SendResponse(await driverStructAdapter.HandleRequest_READ(driverRequest, req));
        }

        private async Task HandleRequest_WRITE(DriverRequest driverRequest)
        {
            var req = ArraySegmentEx.BlitTo<WRITEFILE_CONTROL_EVENT>(driverRequest.Data);
            // The write payload length comes from the header's length field, not dataSize; the
            // segment is a view of the pooled buffer, which stays out of the pool until this
            // handler's task completes.
            var buf = driverRequest.Data.SubSegment(WRITEFILE_CONTROL_EVENT.DATA_OFFSET, Convert.ToInt32(req.length));
            SendResponse(await driverStructAdapter.HandleRequest_WRITE(driverRequest, req, buf));
        }

        private async Task HandleRequest_SET_INFORMATION(DriverRequest driverRequest)
        {
            // Setting information also reuses the query header; the new values follow at
            // DATA_OFFSET, and the result buffer size is passed on for the adapter's reply.
            var req = ArraySegmentEx.BlitTo<QUERYINFO_CONTROL_EVENT>(driverRequest.Data);
            var inputBuffer = driverRequest.Data.SubSegment(QUERYINFO_CONTROL_EVENT.DATA_OFFSET, Convert.ToInt32(req.dataSize));
            SendResponse(await driverStructAdapter.HandleRequest_SET_INFORMATION(driverRequest, driverRequest.FileInformationClass, req, driverRequest.ResultBufferSize, inputBuffer));
        }

        /// <summary>
        /// Answers NotSupported synchronously and returns a completed task, so RunDrive's
        /// continuation returns the buffer to the pool right away.
        /// </summary>
        private Task HandleRequest_LOCK_CONTROL(DriverRequest driverRequest)
        {
            log.Error(Messages.File_locking_through_filter_driver_is_not_implemented);
            var request = new UserModeResult(driverRequest, NTSTATUS.NotSupported);
            SendResponse(request);
            return Task.CompletedTask;
        }
    }
}
