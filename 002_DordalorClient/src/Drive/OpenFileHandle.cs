/*
 * Wraps one opened file of the drive so that each driver request on it goes through RunRequest.
 * RunRequest counts the requests in flight, warns once a request has run five seconds, and turns
 * exceptions into NTSTATUS-based results. Cleanup waits until that count drops to zero, using a
 * completion source that RunRequest completes on its last decrement; cleanupSemaphore guards both.
 * With API trace logging on, failures go to APIUsageTrace instead of the error log, and a delay
 * executor is armed to warn that the file has stayed open long.
 */
using log4net;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    using Resources = Dordalor.Client.Properties.Resources;
    /// <summary>
    /// Pairs the status of an open operation with the handle it produced, typed to the concrete
    /// handle class.
    /// </summary>
    public struct OpenFileHandleResult<TOpenFileHandle>
        where TOpenFileHandle : OpenFileHandle
    {
        public OpenFileHandleResult(UserModeResult userModeResult, TOpenFileHandle openFileHandle)
        {
            UserModeResult = userModeResult;
            OpenFileHandle = openFileHandle;
        }

        public UserModeResult UserModeResult { get; }
        public TOpenFileHandle OpenFileHandle { get; }
    }

    public abstract class OpenFileHandle : IDisposable
    {
        /// <summary>
        /// Due time of the one-shot slow-request timer in RunRequest; the warning also reports it
        /// in seconds.
        /// </summary>
        public static readonly TimeSpan LONG_RUNNING_REQUEST_LOG_DELAY = TimeSpan.FromSeconds(5);
        /// <summary>
        /// The two intervals passed to the delay executor that runs LogLongRunningFile, which
        /// exists only when trace logging is enabled.
        /// </summary>
        private static readonly TimeSpan MIN_INTERVAL_BEFORE_LOG_FILE_OPEN = TimeSpan.FromMinutes(4);
        private static readonly TimeSpan MAX_INTERVAL_BEFORE_LOG_FILE_OPEN = TimeSpan.FromHours(24);

        protected static readonly ILog log = LogManager.GetLogger(typeof (OpenFileHandle));

        /// <summary>
        /// Null when trace logging is disabled, which is why Dispose uses a null-conditional call.
        /// </summary>
        private readonly DelayActionExecutor longOpenFileLogger;

        /// <summary>
        /// Number of requests currently inside RunRequest; it is read and changed only while
        /// holding cleanupSemaphore.
        /// </summary>
        private int numRunningRequests;
        private SemaphoreSlim cleanupSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Set by Cleanup when it must wait for running requests and completed by RunRequest when
        /// the count returns to zero; null while nobody waits.
        /// </summary>
        private TaskCompletionSource<object> cleanupTaskCompletionSource;

        public OpenFileHandle(Interop.FileObj fileObj, int processId, string drivePath, bool apiTraceLoggingEnabled)
        {
            FileObj = fileObj;
            ProcessId = processId;
            DrivePath = drivePath;
            if (apiTraceLoggingEnabled)
            {
                APIUsageTrace = new StringBuilder();
                longOpenFileLogger = new DelayActionExecutor(
                    LogLongRunningFile, 
                    MIN_INTERVAL_BEFORE_LOG_FILE_OPEN,
                    MAX_INTERVAL_BEFORE_LOG_FILE_OPEN);
            }
            else
            {
                APIUsageTrace = null;
            }
        }
        public Interop.FileObj FileObj { get; }
        public int ProcessId { get; }
        public string DrivePath { get; }

        public SemaphoreSlim Semaphore { get; } = new SemaphoreSlim(1, 1);

        public override string ToString()
        {
            return $@"{FileObj} - {DrivePath}";
        }

        public virtual void AbortOpenDirectoryListing()
        {
        }

        internal StringBuilder APIUsageTrace { get; }

        private void LogLongRunningFile()
        {
            // If the process lookup fails, the name falls back to the Unknown resource text and
            // the warning is still written.
            var isValidProcessName = ProcessHelper.TryGetProcessById(ProcessId, out var process);

            var processName = isValidProcessName ? process.ProcessName : Resources.Unknown;

            log.Warn(string.Format(Resources.OpenFileHandle_RunRequest_file_is_open_for_a_long_time__pid___0___process_name___1___file_path___2_,
                ProcessId,
                processName,
                this));
        }

        /// <summary>
        /// A later RunRequest or Cleanup would hit the disposed cleanupSemaphore, so this belongs
        /// after Cleanup has returned.
        /// </summary>
        public void Dispose()
        {
            cleanupSemaphore.Dispose();
            longOpenFileLogger?.Dispose();
        }

        public async Task<UserModeResult> RunRequest(DriverRequest driverRequest, Func<Task<UserModeResult>> func)
        {
            // The request is counted before it runs so that a concurrent Cleanup sees it and waits
            // for it.
            using (await cleanupSemaphore.LockAsync())
            {
                numRunningRequests += 1;
            }

            Timer timer = null;
            // Due after five seconds with a zero period, so it fires at most once. Whichever of
            // the callback and the finally block swaps timer to null first disposes it, so it is
            // disposed exactly once.
            timer = new Timer(
                state =>
                {
                    Interlocked.Exchange(ref timer, null)?.Dispose();

                    log.Warn(string.Format(Resources.OpenFileHandle_RunRequest____0____,
                        Resources.OpenFileHandle_RunRequest_LongRunningRequest,
                        driverRequest.MJ_CODE,
                        DrivePath,
                        LONG_RUNNING_REQUEST_LOG_DELAY.TotalSeconds));
                },
                null,
                LONG_RUNNING_REQUEST_LOG_DELAY,
                TimeSpan.Zero);

            try
            {
                try
                {
                    return await func();
                }
                catch (FileSystemException)
                {
                    throw;
                }
                catch (System.IO.IOException e) when (e.HResult == -2147024784)
                {
                    log.Warn(string.Format(Resources.OpenFileHandle_RunRequest_There_is_no_available_space_for_the_operation__0___on_the_drive_,
                        driverRequest.MJ_CODE),
                        e);
                    return new UserModeResult(driverRequest, Interop.NTSTATUS.DiskFull);
                }
                catch (Exception e)
                {
                    if (APIUsageTrace != null)
                    {
                        APIUsageTrace.AppendLine(
                            string.Format(
                                Resources.OpenFileHandle_RunRequest__0___Exception_of_type__1___was_thrown__with_the_message____2_,
                                    driverRequest.MJ_CODE,
                                    e.GetType().Name,
                                    e.Message));
                        // Newlines in the stack trace become spaces, so each exception adds two
                        // trace lines: the message line and the flattened stack.
                        APIUsageTrace.AppendLine(e.StackTrace.Replace(Resources.NewLine, Resources.Space));
                    }
                    else
                    {
                        log.Error(string.Format(Resources.OpenFileHandle_RunRequest__0___Unexpected_exception_during_operation_, driverRequest.MJ_CODE), e);
                    }

                    // Every other exception ends as Unsuccessful, so the caller receives a status,
                    // not an exception.
                    return new UserModeResult(driverRequest, Interop.NTSTATUS.Unsuccessful);
                }
            }
            finally
            {
                Interlocked.Exchange(ref timer, null)?.Dispose();

                using (await cleanupSemaphore.LockAsync())
                {
                    numRunningRequests -= 1;

                    // The request that brings the count to zero wakes a waiting Cleanup; with no
                    // waiter the field is null and nothing happens.
                    if (numRunningRequests == 0)
                    {
                        cleanupTaskCompletionSource?.SetResult(null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once when no request is running. Otherwise it awaits the completion source,
        /// then rechecks under the lock, because new requests may have started after the count
        /// reached zero. It loops until the count stays at zero.
        /// </summary>
        public async Task Cleanup()
        {
            var keepChecking = false;
            do
            {
                keepChecking = false;
                using (await cleanupSemaphore.LockAsync())
                {
                    if (numRunningRequests > 0)
                    {
                        cleanupTaskCompletionSource = new TaskCompletionSource<object>();
                    }
                }

                if (cleanupTaskCompletionSource != null)
                {
                    try
                    {
                        await cleanupTaskCompletionSource.Task;
                    }
                    finally
                    {
                        // Cleared even if the await throws, so the next pass does not reuse a
                        // completed source.
                        cleanupTaskCompletionSource = null;
                    }

                    using (await cleanupSemaphore.LockAsync())
                    {
                        keepChecking = numRunningRequests > 0;
                    }
                }
            } while (keepChecking);
        }
    }
}
