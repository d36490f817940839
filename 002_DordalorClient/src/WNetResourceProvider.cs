/*
 * Lists the local names of remembered disk connections by calling the Windows networking
 * enumeration API through P/Invoke. GetDriveLettersInUse opens a handle with WNetOpenEnum, then
 * calls WNetEnumResource repeatedly into a pinned byte buffer. That buffer is read as an array of
 * NETRESOURCE entries, and each entry's local name is collected. Entries flagged as containers are
 * enumerated recursively, starting from that entry. Failure codes become HRESULTs thrown through
 * Marshal.ThrowExceptionForHR, while a buffer that cannot grow, or running out of buffer sizes,
 * ends in an empty list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using log4net;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client
{
    /// <summary>
    ///     Example C# MPR User Functions:
    ///     http://pinvoke.net/default.aspx/mpr.WNetOpenEnum
    /// </summary>
    public static partial class WNetResourceProvider
    {
        static readonly ILog log = LogManager.GetLogger(typeof(WNetResourceProvider));

        /// <summary>
        /// Win32 error codes become HRESULTs by OR-ing with this value; unchecked is required
        /// because the literal is larger than int.MaxValue.
        /// </summary>
        const int HRESULT_WIN32_PREFIX = unchecked((int)0x80070000);
        /// <summary>
        /// Starting size in bytes; the outer loop multiplies it by 1 to 16, so buffers range from
        /// 16384 to 262144 bytes.
        /// </summary>
        const int DEFAULT_BUFFER_SIZE = 16384;

#pragma warning disable 169
        /// <summary>
        ///     See: http://msdn.microsoft.com/en-us/library/aa385765.aspx
        /// </summary>
        struct NETRESOURCE
        {
            /// <summary>
            /// The field order and sizes must match the native record, because the enumeration
            /// buffer is cast straight to NETRESOURCE*; any change would misread every entry.
            /// </summary>
            public RESOURCE_SCOPE scope;
            public RESOURCE_TYPE type;
            public DISPLAYTYPE displayType;
            public RESOURCE_USAGE usage;
            /// <summary>
            /// These point at null-terminated UTF-16 strings inside the same enumeration buffer, so
            /// they are valid only while that buffer stays pinned.
            /// </summary>
            unsafe char* localName;
            unsafe char* remoteName;
            unsafe char* comment;
            unsafe char* provider;

            public unsafe string LocalName
            {
                // Copies characters up to the terminating null into a managed string, which stays
                // usable after the buffer is unpinned.
                get { return new string(this.localName); }
            }

            public unsafe string RemoteName
            {
                get { return new string(this.remoteName); }
            }

            public unsafe string Comment
            {
                get { return new string(this.comment); }
            }

            public unsafe string Provider
            {
                get { return new string(this.provider); }
            }
        }

        /// <summary>
        /// The values must equal the native constants, since the field is read directly from native
        /// memory.
        /// </summary>
        enum DISPLAYTYPE : uint
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0x000,
            RESOURCEDISPLAYTYPE_DOMAIN = 0x001,
            RESOURCEDISPLAYTYPE_SERVER = 0x002,
            RESOURCEDISPLAYTYPE_SHARE = 0x003,
            RESOURCEDISPLAYTYPE_FILE = 0x004,
            RESOURCEDISPLAYTYPE_GROUP = 0x005,
            RESOURCEDISPLAYTYPE_NETWORK = 0x006,
            RESOURCEDISPLAYTYPE_ROOT = 0x007,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 0x008,
            RESOURCEDISPLAYTYPE_DIRECTORY = 0x009,
            RESOURCEDISPLAYTYPE_TREE = 0x00a,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 0x00b,
        }

        /// <summary>
        /// CharSet.Auto binds the Unicode entry point on current Windows, which matches the char*
        /// fields. On success, lphEnum receives the handle that WNetEnumResource reads.
        /// </summary>
        [DllImport(dllName: "MPR", CharSet = CharSet.Auto)]
        static extern Win32Error WNetOpenEnum(RESOURCE_SCOPE scope, RESOURCE_TYPE type,
            RESOURCE_USAGE usage, ref NETRESOURCE netResource, out EnumHandle lphEnum);

        /// <summary>
        ///     Manages enumeration handle's lifetime and allows calls to WNetCloseEnum
        /// </summary>
        partial struct EnumHandle : IDisposable
        {
            /// <summary>
            /// The @ prefix is needed because enum is a C# keyword.
            /// </summary>
            private IntPtr @enum;

            [DllImport(dllName: "MPR", CharSet = CharSet.Auto)]
            static extern Win32Error WNetCloseEnum(IntPtr @enum);
        }

        /// <summary>
        /// count and bufferSize are both in and out. A count of -1 asks for as many entries as fit.
        /// On return, count holds the number of entries written, and bufferSize can hold the size
        /// that was needed.
        /// </summary>
        [DllImport(dllName: "MPR", CharSet = CharSet.Auto)]
#pragma warning disable 169
        static extern unsafe Win32Error WNetEnumResource(EnumHandle hEnum, ref int count,
            NETRESOURCE* buffer, ref int bufferSize);
#pragma warning restore 169

        enum RESOURCE_SCOPE : uint
        {
            CONNECTED = 0x00000001,
            GLOBALNET = 0x00000002,
            REMEMBERED = 0x00000003,
            RECENT = 0x00000004,
            CONTEXT = 0x00000005,
        }

        enum RESOURCE_TYPE : uint
        {
            ANY = 0x00000000,
            DISK = 0x00000001,
            PRINT = 0x00000002,
            RESERVED = 0x00000008,
        }

        [Flags]
        enum RESOURCE_USAGE : uint
        {
            CONNECTABLE = 0x00000001,
            CONTAINER = 0x00000002,
            NOLOCALDEVICE = 0x00000004,
            SIBLING = 0x00000008,
            ATTACHED = 0x00000010,
            /// <summary>
            /// The combined value is 0x1 | 0x2 | 0x10 = 0x13; HasFlag(CONTAINER) later tests bit
            /// 0x2 of each returned entry.
            /// </summary>
            ALL = CONNECTABLE | CONTAINER | ATTACHED,
        }

        /// <summary>
        ///     Gets all Drive Letters In Use
        /// </summary>
        /// <returns>A list of all drives</returns>
        public static IEnumerable<string> GetDriveLettersInUse()
        {
            // Starts from a default NETRESOURCE, whose pointers are all null, and passes the
            // collected list through Enumerate.
            return GetDriveLettersInUse(new NETRESOURCE()).Enumerate();
        }

        /// <summary>
        ///     Gets Drive Letters
        /// </summary>
        /// <param name="netResource">network resource</param>
        /// <returns>List of drive letters</returns>
        static unsafe List<string> GetDriveLettersInUse(NETRESOURCE netResource)
        {
            // Each pass opens a fresh handle and buffer. A pass moves on to the next factor only
            // when its inner loop ends through a zero-count success; after all five, control
            // reaches the empty-list return below.
            foreach (var bufferSizeFactor in new[] { 1, 2, 4, 8, 16 })
            {
                byte[] buffer = new byte[DEFAULT_BUFFER_SIZE * bufferSizeFactor];

                bool isCompleted;

                Win32Error errorCode;

                EnumHandle outHandle;

                // On recursion, netResource is the container entry just copied from the parent's
                // buffer, and it serves as the starting point.
                errorCode = WNetOpenEnum(RESOURCE_SCOPE.REMEMBERED, RESOURCE_TYPE.DISK,
                    RESOURCE_USAGE.ALL, ref netResource, out outHandle);

                // The handle is disposed on every exit from this block, including the returns and
                // the exceptions thrown inside the loop.
                using (outHandle)
                {
                    if (errorCode != Win32Error.SUCCESS)
                    {
                        ThrowExceptionForError(errorCode);
                    }

                    isCompleted = false;

                    var driveLettersInUse = new List<string>();

                    do
                    {
                        int count = -1;

                        // The buffer is pinned while native code writes into it and while the
                        // entries' string pointers are read. Re-pinning on each iteration also
                        // picks up a buffer replaced under ERROR_MORE_DATA.
                        fixed (void* ptrBuffer = buffer)
                        {
                            NETRESOURCE* network = (NETRESOURCE*)ptrBuffer;

                            int size = buffer.Length;

                            errorCode = WNetEnumResource(outHandle, ref count, network, ref size);

                            switch (errorCode)
                            {
                                    /* Parse buffer and continue to enumerate */
                                case Win32Error.SUCCESS:
                                {
                                    if (count > 0)
                                    {
                                        for (int x = 0; x < count; x++)
                                        {
                                            // The entry is copied out, but its string pointers
                                            // still refer into the pinned buffer.
                                            netResource = network[x];

                                            driveLettersInUse.Add(netResource.LocalName);

                                            // The recursion runs inside the fixed block, so the
                                            // container's string pointers stay valid while the
                                            // nested WNetOpenEnum reads them. The nested list is
                                            // appended right after this entry's name.
                                            if (netResource.usage.HasFlag(RESOURCE_USAGE.CONTAINER))
                                            {
                                                List<string> laterDriveLettersInUse =
                                                    GetDriveLettersInUse(netResource);

                                                driveLettersInUse.AddRange(laterDriveLettersInUse);

                                                /* Recursive call the function passing in the current network 
                                                 * structure as the starting value to enumerate.  Control will
                                                 * not be returned to the function unless there are no more entries
                                                 * to process.
                                                 */
                                            }
                                        }
                                    }
                                    else if (count == 0)
                                    {
                                        /* Did not enumerate any entries - must be done */
                                        isCompleted = true;
                                    }
                                    else
                                    {
                                        log.Error($"{nameof(WNetResourceProvider)}: Did not enumerate any entries -" +
                                                  (int)errorCode + "|" + count);

                                        ThrowExceptionForError(errorCode);
                                    }
                                    break;
                                }

                                case Win32Error.ERROR_MORE_DATA:
                                {
                                    // For example, with a 16384-byte buffer and a reported size of
                                    // 20000, a 20000-byte buffer replaces it and the do loop
                                    // repeats the call. A reported size that is not larger ends
                                    // with an empty list.
                                    if (size > buffer.Length)
                                    {
                                        buffer = new byte[size];
                                        break;
                                    }
                                    else
                                    {
                                        log.Error($"{nameof(WNetResourceProvider) + ":" + "ERROR_MORE_DATA"}: " +
                                                  $" |Buffer size:{size} and attempted BufferSize:{buffer.Length}");

                                        return new List<string>(0);
                                    }
                                }

                                    /* No more entries, all have been enumerated */
                                case Win32Error.ERROR_NO_MORE_ITEMS:
                                {
                                    return driveLettersInUse;
                                }

                                default:
                                {
                                    log.Error($"{nameof(WNetResourceProvider)}: Unknown" + (int)errorCode);

                                    ThrowExceptionForError(errorCode);
                                    break;
                                }
                            }
                        }
                    } while (!isCompleted);
                }
            }

            // Reached only after every buffer size factor has been used without the enumeration
            // returning.
            log.Error($"{nameof(WNetResourceProvider)}: Too many open files or network connections.");

            return new List<string>(0);
        }

        static void ThrowExceptionForError(Win32Error errorCode)
        {
            // ThrowExceptionForHR throws only for failure HRESULTs, and maps each one to a
            // matching .NET exception type.
            Marshal.ThrowExceptionForHR(ConvertErrorCodeToHresult(errorCode));
        }

        static int ConvertErrorCodeToHresult(Win32Error errorCode)
        {
            var intErrorCode = (int)errorCode;

            // A positive Win32 code is wrapped, so 5 becomes 0x80070005; zero and already negative
            // values pass through unchanged.
            if (intErrorCode > 0)
                return intErrorCode | HRESULT_WIN32_PREFIX;

            return intErrorCode;
        }
    }
}
