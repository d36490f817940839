using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Microsoft.Win32.SafeHandles;
using System.Threading;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// Partial wrappers around system call hooks for miscellaneous functions that are missing from the environment.
	/// 
	/// The windows equivalent of PInvoking things from C
	/// </summary>
	public static class Kernel32
	{
		/// <summary>
		/// Every import sets SetLastError, so Marshal.GetLastWin32Error holds the failure code
		/// immediately after a failed call, before any other interop call replaces it.
		/// </summary>
		private const string KERNEL32_DLL_NAME = "kernel32.dll";
		
		#region Event hooking

		/// <summary>
		/// Used by Kernel32.SetConsoleCtrlHandler as the CtrlType
		/// </summary>
		public enum ConsoleCtrlHandler_ControlTypes : int
		{
			/// <summary>
			/// These are the event codes the console handler receives, and 3 and 4 are not used.
			/// </summary>
			CTRL_C_EVENT = 0,
			CTRL_BREAK_EVENT = 1,
			CTRL_CLOSE_EVENT = 2,
			CTRL_LOGOFF_EVENT = 5,
			CTRL_SHUTDOWN_EVENT = 6,
			CTRL_END_OF_STREAM = 1024, 
		};

		/// <summary>
		/// Used by Kernel32.SetConsoleCtrlHandler
		/// </summary>
		/// <param name="CtrlType">The control type.</param>
		/// <returns>true if processed</returns>
		public delegate bool ConsoleCtrlHandler(ConsoleCtrlHandler_ControlTypes CtrlType);

		/// <summary>
		/// Sets the console CTRL handler.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="add">Add the console CTRL handler</param>
		/// <returns>true if processed</returns>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern bool SetConsoleCtrlHandler(ConsoleCtrlHandler handler, bool add);
		#endregion

		#region Device Control, Reopening the share
		/// <summary>
		/// The infinity wait time for wating on the WaitForSingleObject
		/// </summary>
		public const ulong WAIT_INFINITE = 0xffffffff;
		
		/// <summary>
		/// Reopens the same file, or device, with different access rights, sharing mode and flags.
		/// </summary>
		/// <param name="hOriginalFile">The original file that was first opened with CreateFile or similar that is now opened.</param>
		/// <param name="desiredAccess">A ACCESS_MASK that specifies the requested access to the file or device.</param>
		/// <param name="shareMode">FileShare that allows other processes to share, or exclude, the file or device while it is open</param>
		/// <param name="flags">right now supports: 
		/// FILE_FLAG_BACKUP_SEMANTICS defined by FILE_FLAG_BACKUP_SEMANTICS
		/// FILE_FLAG_OVERLAPPED
		/// FILE_FLAG_SEQUENTIAL_SCAN
		/// FILE_FLAG_WRITE_THROUGH</param>
		/// <returns>HANDLE</returns>
		[DllImport(Kernel32.KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern HANDLE ReOpenFile(HANDLE hOriginalFile, ACCESS_MASK desiredAccess, FileShare shareMode, int flags);

		/// <summary>
		/// Opens the device handle via CreateFile, used for IoControl communication pipes which are opened by name.
		/// </summary>
		[DllImport(Kernel32.KERNEL32_DLL_NAME, EntryPoint = "CreateFile", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern SafeFileHandle OpenDeviceHandle_Via_CreateFile(
			string filename,
			System.IO.FileAccess access,
			System.IO.FileShare sharing,
			IntPtr SecurityAttributes,
			System.IO.FileMode mode,
			System.IO.FileOptions options,
			IntPtr template);

		/// <summary>
		/// Device control call
		/// </summary>
		/// <param name="deviceHandle">A handle to the device on which the operation is to be performed. 
		/// The device is typically a volume, directory, file, or stream. 
		/// To retrieve a device handle, use the CreateFile function.</param>
		/// <param name="ctlcode">The control code for the operation. This value identifies the specific operation to be performed 
		/// and the type of device on which to perform it.</param>
		/// <param name="inbuffer">A pointer to the input buffer that contains the data required to perform the operation. The format of this data depends on the value of the dwIoControlCode parameter.
		/// This parameter can be NULL if dwIoControlCode specifies an operation that does not require input data.
		/// </param>
		/// <param name="inbuffersize">The size of the input buffer, in bytes.</param>
		/// <param name="outbuffer">A pointer to the output buffer that is to receive the data returned by the operation. The format of this data depends on the value of the dwIoControlCode parameter.
		/// This parameter can be NULL if dwIoControlCode specifies an operation that does not return data.
		/// If PIOCTL_GET_VERSION_BUFFER is specified, this parameter must not be NULL.
		/// </param>
		/// <param name="outbufferSize">The size of the output buffer, in bytes.</param>
		/// <param name="bytesReturned">A pointer to a variable that receives the size, in bytes, of the data stored into the output buffer.
		/// If the output buffer is too small to receive any data, the call fails, GetLastError returns ERROR_INSUFFICIENT_BUFFER, 
		/// and lpBytesReturned is zero. If the output buffer is too small to hold all of the data but can hold some entries, some drivers 
		/// will return as much data as fits. In this case, the call fails, GetLastError returns ERROR_MORE_DATA, and lpBytesReturned indicates 
		/// the amount of data received. Your application should call DeviceIoControl again with the same operation, specifying a new starting point.</param>
		/// <param name="overlapped">A pointer to an OVERLAPPED structure.
		/// If hDevice was opened with FILE_FLAG_OVERLAPPED, the operation is performed as an overlapped (asynchronous) operation. 
		/// In this case, lpOverlapped must point to a valid OVERLAPPED structure that contains a handle to an event object. Otherwise, 
		/// the function fails in unpredictable ways.
		/// For overlapped operations, DeviceIoControl returns immediately, and the event object is signaled when the operation has been completed. 
		/// Otherwise, the function does not return until the operation has been completed or an error occurs.
		/// If hDevice was opened with FILE_FLAG_OVERLAPPED and lpOverlapped is NULL, the function fails in unpredictable ways.
		/// If hDevice was not opened with FILE_FLAG_OVERLAPPED, lpOverlapped is ignored.
		/// If lpOverlapped is NULL, lpBytesReturned cannot be NULL. Even when an operation returns no output data and lpOutBuffer is NULL, DeviceIoControl 
		/// makes use of lpBytesReturned. After such an operation, the value of lpBytesReturned is meaningless.
		/// If lpOverlapped is not NULL, lpBytesReturned can be NULL. If this parameter is not NULL and the operation returns data, lpBytesReturned is meaningless 
		/// until the overlapped operation has completed. Use the GetOverlappedResult function to get the actual number of bytes returned. If the hDevice parameter was opened 
		/// with FILE_FLAG_OVERLAPPED, the event in the OVERLAPPED structure is not reset to a nonsignaled state when DeviceIoControl is called.
		/// If lpOverlapped is not NULL, the lpOutBuffer buffer, and the OVERLAPPED structure must remain valid until the overlapped operation has completed. </param>
		/// <returns>bool is success false if it failed</returns>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static unsafe extern bool DeviceIoControl(
				SafeFileHandle deviceHandle,
				CTL_CODE ctlcode,
				void *inbuffer,
				int inbuffersize,
				void *outbuffer,
				int outbufferSize,
				out uint bytesReturned,
				NativeOverlapped* overlapped);


		/// <summary>
		/// Creates an event and returns a handle to it.
		/// </summary>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern SafeFileHandle CreateEvent(
			IntPtr eventAttributes,
			[MarshalAs(UnmanagedType.Bool)] bool manualReset,
			[MarshalAs(UnmanagedType.Bool)] bool initialState,
			string name);

		/// <summary>
		/// Creates an event and returns a handle to it.
		/// </summary>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern HANDLE CreateEventA(
			IntPtr eventAttributes,
			[MarshalAs(UnmanagedType.Bool)] bool manualReset,
			[MarshalAs(UnmanagedType.Bool)] bool initialState,
			string name);

		/// <summary>
		/// The CancelIoEx function marks all outstanding I/O operation issued for the specified file handle on the calling thread as canceled.
		/// </summary>
		/// <returns>true if the operation was successful</returns>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static unsafe extern bool CancelIoEx(SafeFileHandle handle, NativeOverlapped* lpOverlapped);

		/// <summary>
		/// This function waits for the object to be marked as signaled.  For example, for an auto reset event, it waits until
		/// the event is signaled and upon return this signaled state is cleared.
		/// </summary>
		/// <param name="handle">an event, mutex, process or thread handle</param>
		/// <param name="milliseconds">milliseconds to wait - OR WAIT_INFINITE</param>
		/// <returns>0 = WAIT_OBJECT_0 for success</returns>
		public static Int32 WaitForSingleObject(SafeFileHandle handle, ulong milliseconds = WAIT_INFINITE)
		{
			return WaitForSingleObjectNative(handle, (uint)milliseconds);
		}

		[DllImport("kernel32", EntryPoint = "WaitForSingleObject", SetLastError = true, ExactSpelling = true)]
		private static extern Int32 WaitForSingleObjectNative(SafeFileHandle handle, uint milliseconds);

		/// <summary>
		/// Overload that accepts a TimeSpan for the milliseconds value to wait
		/// </summary>
		/// <param name="handle">an event, mutex, process or thread handle</param>
		/// <param name="delay">A timespan</param>
		public static void WaitForSingleObject(SafeFileHandle handle, TimeSpan delay)
		{
			// Convert.ToUInt64 rounds to the nearest whole number, with halves going to even: 2.5
			// ms waits 2 ms and 1.5 ms waits 2 ms.
			WaitForSingleObject(handle, Convert.ToUInt64(delay.TotalMilliseconds));
		}

		#endregion

		#region FH

		/// <summary>
		/// The access rights requested when opening a process.
		/// </summary>
		[Flags]
		public enum ProcessAccessFlags : uint
		{
			/// <summary>For all accesses</summary>
			ALL = 0x001F0FFF,
			/// <summary>Terminate procsess immediately</summary>
			TERMINATE = 0x00000001,
			/// <summary>Create a thread wiht bCreateThread</summary>
			CREATE_THREAD = 0x00000002,
			/// <summary>For VirtualProtectEx</summary>
			VIRTUAL_MEMORY__OPERATION = 0x00000008,
			/// <summary>Read with ReadProcessMemory</summary>
			VIRTUAL_MEMORY_READ = 0x00000010,
			/// <summary>Write with WriteProcessMemory</summary>
			VIRTUAL_MEMORY_WRITE = 0x00000020,
			/// <summary>For duping process handles with DuplicateHandle</summary>
			DUPLICATE_HANDLE = 0x00000040,
			/// <summary>To open parent for CreateProcess</summary>
			CREATE_PROCESS = 0x000000080,
			/// <summary>For setting memory quotas</summary>
			SET_QUOTA = 0x00000100,
			/// <summary>For SetPriorityClass</summary>
			SET_INFORMATION = 0x00000200,
			/// <summary>For Get***Info</summary>
			QUERY_INFORMATION = 0x00000400,
			/// <summary>For GetExitCodeProcess(GetProcessTimes)</summary>
			QUERY_LIMITED_INFORMATION = 0x00001000,
			/// <summary>For WaitFor***</summary>
			SYNCHRONIZE = 0x00100000,
		}

		/// <summary>
		/// Opens a handle to a process.
		/// </summary>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern SafeFileHandle OpenProcess(
			ProcessAccessFlags processAccess,
			bool bInheritHandle,
			int processId);

		/// <summary>
		/// Gets information about a file handle.
		/// </summary>
		/// <param name="hFile">an open file handle (CreateFile)</param>
		/// <param name="lpFileInformation">An out param that contains a file handle information structure</param>
		/// <returns>If the function succeeds, the return value is nonzero and the file information is returned in the specified structure.
		/// 
		/// If the function fails, the return value is zero. To get extended error information, use GetLastError. </returns>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern bool GetFileInformationByHandle(HANDLE hFile, out BY_HANDLE_FILE_INFORMATION lpFileInformation);

		/// <summary>
		/// Contains information that the GetFileInformationByHandle function retrieves.
		/// </summary>
		public struct BY_HANDLE_FILE_INFORMATION
		{
			/// <summary>A combination of these: 
			/// FILE_ATTRIBUTE_ARCHIVE A file or directory that is an archive file or directory.
			/// FILE_ATTRIBUTE_COMPRESSED A file or directory that is compressed
			/// FILE_ATTRIBUTE_DIRECTORY The handle identifies a directory.
			/// FILE_ATTRIBUTE_ENCRYPTED A file or directory that is encrypted
			/// FILE_ATTRIBUTE_HIDDEN A file or directory that is hidden
			/// FILE_ATTRIBUTE_NORMAL A file or directory that has no other attributes set.
			/// FILE_ATTRIBUTE_READONLY A file or directory that is read-only
			/// FILE_ATTRIBUTE_SPARSE_FILE A file or directory that is a sparse file
			/// FILE_ATTRIBUTE_SYSTEM A file or directory that the operating system uses a part of, or uses exclusively
			/// FILE_ATTRIBUTE_TEMPORARY A file that is being used for temporary storage
			/// FILE_ATTRIBUTE_OFFLINE The data of a file is not immediately available
			/// FILE_ATTRIBUTE_NOT_CONTENT_INDEXED The file or directory is not to be indexed by the content indexing service.
			/// </summary>
			public FileAttributes fileAttributes;

			/// <summary>The time this file or directory was created. </summary>
			FILETIME ftCreationTime;
			/// <summary>The time shortly after which the file or directory was last accessed.</summary>
			FILETIME ftLastAccessTime;
			/// <summary>The time this file or directory was last written to. </summary>
			FILETIME ftLastWriteTime;
			/// <summary>
			/// The serial number of the volume
			/// </summary>
			public uint dwVolumeSerialNumber;
			/// <summary>The high-order part of the file size.</summary>
			private uint nFileSizeHigh;
			/// <summary>The low-order part of the file size.</summary>
			private uint nFileSizeLow;
			/// <summary>The size of the file or directory, in bytes.</summary>
			public ulong fileSize
			{
				get { return ((ulong)nFileSizeHigh << 32) | nFileSizeLow; }
			}
			/// <summary>The number of links to this file (if the file system supports hard links) or directory.</summary>
			public uint nNumberOfLinks;
			/// <summary>The high-order part of the unique identifier that 
			/// is associated with a file or directory. For more information, see File Identification.</summary>
			public uint nFileIndexHigh;
			/// <summary>The low-order part of the unique identifier that 
			/// is associated with a file or directory. For more information, see File Identification.</summary>
			public uint nFileIndexLow;
		}

		/// <summary>
		/// Contains a 64-bit value representing the number of 100-nanosecond intervals since January 1, 1601 (UTC).
		/// </summary>
		public struct FILETIME
		{
			/// <summary>
			/// The low order dword
			/// </summary>
			public uint dwLowDateTime;
			/// <summary>
			/// The high order dword
			/// </summary>
			public uint dwHighDateTime;
		};
		#endregion

		/// <summary>
		/// Reads data from a file or device handle into a buffer
		/// </summary>
		/// <param name="hFile">the file or device handle</param>
		/// <param name="lpbuffer">the output data</param>
		/// <param name="nNumberOfBytesToRead">the number of bytes to read into the buffer</param>
		/// <param name="lpNumberOfBytesRead">the number of bytes read</param>
		/// <param name="lpOverlapped">An overlapped structure that may contain state to apply</param>
		/// <returns>true if successfully read</returns>
		[DllImport(KERNEL32_DLL_NAME, SetLastError = true)]
		public static extern bool ReadFile(
		SafeFileHandle hFile,
		[Out] byte[] lpbuffer,
		[In] uint nNumberOfBytesToRead,
		[Out] IntPtr lpNumberOfBytesRead,
		[In, Out] ref NativeOverlapped lpOverlapped);
	}
}
