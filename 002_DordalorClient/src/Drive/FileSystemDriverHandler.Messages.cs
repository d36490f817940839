using System;

namespace Dordalor.Client.Drive
{
    public partial class FileSystemDriverHandler
    {
        /// <summary>
        /// The driver connection's log and error texts, written from their keys; {N} stands where
        /// the callers put their values.
        /// </summary>
        private static class Messages
        {
            /// <summary>
            /// A text ending in a space takes its value appended right after it. For example,
            /// AlreadyMounted + "X:" gives "Already mounted X:".
            /// </summary>
            public const string AlreadyMounted = "Already mounted ";
            public const string CancellingDriverIO = "Cancelling driver io.";
            /// <summary>
            /// The text holds no {0}, so string.Format would drop the argument. The value has to be
            /// appended after the trailing space.
            /// </summary>
            public const string CannotConnectToTheDriver_0_ = "Cannot connect to the driver ";
            public const string CannotCreateBufferManagerOfType_0_ = "Cannot create buffer manager of type {0}.";
            public const string Connected_To_0_ = "Connected to ";
            public const string ConnectingToDriver = "Connecting to driver.";
            public const string Don_t_delete_the_entire___ProviderOrder___name_just_remove_any_instance_of_keyname_as_a_comma_separated_substring_including_any_colons = "Don t delete the entire provider order name just remove any instance of keyname as a comma separated substring including any colons.";
            public const string DordalorCloudFS = "DordalorCloudFS";
            /// <summary>
            /// Formatted with a drive letter: 'X' gives "X:".
            /// </summary>
            public const string DriveNameFormat = "{0}:";
            public const string DriverNotReadySomehowCommunicationFailed = "Driver not ready somehow communication failed.";
            public const string DriverOnlyWorksInX64Processes = "Driver only works in x64 processes.";
            /// <summary>
            /// Both {0} and {1} are byte counts.
            /// </summary>
            public const string DriverRequestsBufferSizeIs_0_BytesWhileOurDriversBufferIs_1_Bytes = "Driver requests buffer size is {0} bytes while our drivers buffer is {1} bytes.";
            public const string DriverRequestsBufferSizeIs_0_BytesWhileOurDriversBufferIs_1_BytesAllocatingLargerBufferManagersBufferSignificantPerformanceImpacts = "Driver requests buffer size is {0} bytes while our drivers buffer is {1} bytes allocating larger buffer managers buffer significant performance impacts.";
            public const string DriverRequestsBufferSizeIs_0_ForWriteRequestAllocatingBiggerBuffer = "Driver requests buffer size is {0} for write request allocating bigger buffer.";
            /// <summary>
            /// The text has four placeholders, {0} to {3} in that order, whatever the name lists.
            /// </summary>
            public const string DriverVersionIs_0_CreatedOn_1_At_2_BuildId_0_1_2_3_ = "Driver version is {0}, created on {1} at {2}, build id {3}.";
            public const string ExceptionOccurredWhileDisposingOldHandle = "Exception occurred while disposing old handle.";
            public const string FailedToMountRemoteNameOntoDrivePathPrefix_HasErrorCode_0__ = "Failed to mount remote name onto drive path prefix has error code {0}.";
            public const string FailedToMountRemoteNameOntoDrivePathPrefix_HasErrorCode_BADPROVIDER_0_ = "Failed to mount remote name onto drive path prefix has error code badprovider {0}.";
            public const string File_locking_through_filter_driver_is_not_implemented = "File locking through filter driver is not implemented.";
            public const string Finally_uninstall_and_reinstall_endpoint_which_will_re_register_the_Dordalor_driver_to_repair_the_registration_ = "Finally uninstall and reinstall endpoint which will re register the dordalor driver to repair the registration.";
            public const string First_ensure_the_Dordalor_driver_is_uninstalled_ = "First ensure the dordalor driver is uninstalled.";
            public const string IOCTLCallErrorCode_0_ = "Ioctl call error code {0}.";
            public const string IOCTLProbablyNotReady = "Ioctl probably not ready.";
            public const string IOCancelForDriveLetter_0__FailedWithCode_1_ = "Io cancel for drive letter {0} failed with code {1}.";
            public const string IOCancelSucceeded = "I/O cancelled for ";
            public const string If_such_an_item_exists_remove_the_comma_separated_values_in_the_name___ProviderOrder___of_the_key = "If such an item exists remove the comma separated values in the name provider order of the key.";
            public const string If_this_registry_problem_is_confirmed = "If this registry problem is confirmed.";
            /// <summary>
            /// {0} is a number of seconds.
            /// </summary>
            public const string MayNotConnectToTheDriverYetWillRetryAfter_0__seconds = "May not connect to the driver yet will retry after {0} seconds.";
            public const string MountSucceeded = "Mounted ";
            public const string MountingSyncRemoteName = "Mounting ";
            public const string NetworkProviderIsRegisteredNoNeedToRestoreIt = "Network provider is registered no need to restore it.";
            public const string NetworkProviderWasMissedNowRestored = "Network provider was missed now restored.";
            public const string NetworkProviderWasMissedRestoreFailed_0_ = "Network provider was missed restore failed {0}.";
            public const string NetworkProviderWasMissedToMountDriveLetterSyncplcityMustRestartService = "The network provider was missing, so the drive letter cannot be mounted until the service restarts.";
            /// <summary>
            /// This goes between two appended values. MountingSyncRemoteName + remote name + Onto +
            /// drive gives "Mounting \\server\share onto X:".
            /// </summary>
            public const string Onto = " onto ";
            /// <summary>
            /// Only {0} and {3} are used. string.Format needs at least four arguments here or it
            /// throws FormatException, and {1} and {2} are ignored.
            /// </summary>
            public const string Problematic_duplicate_original_entries_detected_in_the_3_are_0_ = "Problematic duplicate original entries detected in the {3} are {0}.";
            public const string Remove_all_provider_reg_keys_in_the_key_0_that_correspond_to_each_key = "Remove all provider reg keys in the key {0} that correspond to each key.";
            /// <summary>
            /// This is a registry key path, not a message. Each doubled backslash is a single
            /// backslash in the string.
            /// </summary>
            public const string SOFTWARE_Microsoft_Windows_CurrentVersion_NetworkProvider_Order = "SYSTEM\\CurrentControlSet\\Control\\NetworkProvider\\Order";
            public const string Second_remove_the_registered_providers_based_on_the_following_instructions = "Second remove the registered providers based on the following instructions.";
            /// <summary>
            /// Only {1} and {2} are used, so at least three arguments are needed.
            /// </summary>
            public const string The_registration_was_properly_formatted_if_1_was_already_in_the_2_but_the_Dordalor_driver_itself_might_have_been_overwritten_and_should_be_uninstalled_and_reinstalled_ = "The registration was properly formatted if {1} was already in the {2} but the dordalor driver itself might have been overwritten and should be uninstalled and reinstalled.";
            /// <summary>
            /// {2} appears twice and takes the same value both times; at least three arguments are
            /// needed.
            /// </summary>
            public const string This_problem_is_sometimes_caused_by_an_incorrectly_registered_network_provider_DriverName__You_may_have_a_format_mismatch_in_the_NetworkProviderOrder_that_requires_1_complete_registration_but_has_2_In_the_NetworkProviders_2_ = "This problem is sometimes caused by an incorrectly registered network provider driver name you may have a format mismatch in the network provider order that requires {1} complete registration but has {2} in the network providers {2}.";
            public const string UnexpectedArgumentException_0_ = "Unexpected argument exception {0}.";
            public const string UnexpectedFileSystemException_0_MessageIs_1_ = "Unexpected file system exception {0} message is {1}.";
            public const string UnexpectedIOException_0_ = "Unexpected io exception {0}.";
            public const string UnexpectedNTSTATUS_0_ = "Unexpected ntstatus {0}.";
            public const string UnexpectedNotImplementedException_0_ = "Unexpected not implemented exception {0}.";
            public const string UnexpectedNotSupportedException_0_ = "Unexpected not supported exception {0}.";
            public const string Unexpected_DriverNot_Ready_ErrorCode_0__WillRetry = "Unexpected driver not ready error code {0} will retry.";
            public const string UnknownIrpId_0_ = "Unknown irp id {0}.";
            public const string UnmountForDriveLetter_0__FailedWithCode_1_ = "Unmount for drive letter {0} failed with code {1}.";
            public const string UnmountSucceeded = "Unmounted ";
            public const string UnmountingDrivePath = "Unmounting ";
            /// <summary>
            /// Only {1} is used, so two arguments are needed and the first is not shown.
            /// </summary>
            public const string UnmountingDrivePathFailedWithCode_1_RetryingWithForce = "Unmounting drive path failed with code {1} retrying with force.";
            public const string Use_care_to_leave_remaining_values_not_split_apart__Before_applying_any_changes_to_the_Registry_we_strongly_recommend_backing_up_the_Registry_ = "Use care to leave remaining values not split apart before applying any changes to the registry we strongly recommend backing up the registry.";
            /// <summary>
            /// {3} is used, so at least four arguments are needed.
            /// </summary>
            public const string You_may_search_3_in_the_Registry_to_confirm_this_is_happening_After_uninstalling_and_reinstalling_the_driver_it_should_be_registered_ = "You may search {3} in the registry to confirm this is happening after uninstalling and reinstalling the driver it should be registered.";
            public const string __ = ".";
            public const string new_format_keys = "new format keys";
            public const string old_format_keys = "old format keys";
            public const string which_may_cause_this_problem_and_detecting_users_can_clear_the_NetworkProviderOrder_registration_containing_entries_for_each_key_with_key_DriverName___Dordalor____and_take_the_following_steps_ = "Which may cause this problem and detecting users can clear the network provider order registration containing entries for each key with key driver name dordalor and take the following steps.";
        }
    }
}
