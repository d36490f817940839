namespace Dordalor.Client.InUseNotifications
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    using log4net;

    using NativeMethods = Dordalor.Client.Drive.Interop.NativeMethods;

    /// <summary>
    /// Base for one Office process identified by PID. Subclasses supply the open files; calls that
    /// reach the app go through OfficeHelper.Dispatcher, while events and callers may arrive on
    /// other threads.
    /// </summary>
    internal abstract class OfficeApp : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OfficeApp));
        protected readonly OfficeDocumentStateTrackers officeDocumentStateTrackers;

        private readonly OfficeAppType applicationType;

        private readonly uint processId;

        // This process is accessed from multiple threads. It allows its instance to be changed by another event.
        // Events of a single instance may run in different threads as well. No operations with the instance are
        // expected, most likely it will just hold its value.
        private Process process;

        private readonly OfficeVersion applicationVersion;

        private readonly string applicationVersionString;

        private readonly string mainWindowClassName;

        // Some people say it's recommended that Dispose() pattern methods be run from the UI thread.
        private bool disposed;

        protected abstract IEnumerable<OfficeFileInUse> EnumerateFilesOverride();

        protected OfficeApp(OfficeDocumentStateTrackers officeDocumentStateTrackers, uint processId, OfficeAppType applicationType, string applicationVersion)
        {
            if (officeDocumentStateTrackers == null)
            {
                throw new ArgumentNullException("officeDocumentStateTrackers");
            }

            if (string.IsNullOrEmpty(applicationVersion))
            {
                throw new ArgumentNullException("applicationVersion");
            }

            this.officeDocumentStateTrackers = officeDocumentStateTrackers;
            this.processId = processId;
            this.applicationType = applicationType;
            this.applicationVersionString = applicationVersion;
            // The version must contain a dot, e.g. "16.0" becomes 16. This throws if the dot is
            // absent, so a bad version fails at construction.
            this.applicationVersion = ConvertVersion(applicationVersion);

            // This depends on both type and version. IsAccessible compares the live main window
            // against it.
            this.mainWindowClassName = OfficeHelper.GetMainWindowClass(this.applicationType, this.applicationVersion);
        }

        /// <summary>
        /// Occurs when the state of a file opened in this Office app is changed.
        /// </summary>
        public event EventHandler<OfficeFileStateChangedEventArgs> FileStateChanged;

        /// <summary>
        /// Occurs when an Office app process is terminated.
        /// Sometimes it is triggered when an app opens a file (according to NtQuerySystemProcessInformation).
        /// Sometimes the app is gone without this event.
        /// </summary>
        public event EventHandler<OfficeAppEventArgs> Exited;

        /// <summary>
        /// Occurs when the last document of an Office app either closed or saved under a different name.
        /// </summary>
        public event EventHandler<OfficeAppEventArgs> LastFileClosed;

         /// <summary>
        /// Connects this instance to Office events if it is possible and not connected yet.
        /// </summary>
        public void ConnectEvents()
        {
            if (this.OfficeEventsConnected)
            {
                return;
            }

            // We decided to always disconnect if connected before, because app could be restarted without ProcessId change
            OfficeHelper.Dispatcher.InvokeAction(this.OnDisconnectEvents);

            // TryConnectEvents runs on the dispatcher. A false result leaves the flag unset, so
            // the next ConnectEvents call tries again.
            this.OfficeEventsConnected = OfficeHelper.Dispatcher.InvokeFunc(this.TryConnectEvents);
            log.DebugFormat("Connected Office2007 Civilian {0}", this);
        }

        /// <summary>
        /// Disconnects this instance from Office events if it is not disconnected yet.
        /// </summary>
        public void DisconnectEvents()
        {
            if (!this.OfficeEventsConnected)
            {
                return;
            }

            OfficeHelper.Dispatcher.InvokeAction(this.OnDisconnectEvents);

            // The flag is cleared only after the process has been released, so a concurrent
            // ConnectEvents sees connected until then.
            this.OfficeEventsConnected = false;
            log.DebugFormat("Disconnected Office2007 Civilian {0}", this);
        }

        /// <summary>
        /// Enumerates Office document files opened in this instance.
        ///
        /// Important: This method is only supposed to be called when a connection to Office events
        /// is established by ConnectEvents() method.
        /// </summary>
        /// <returns>IEnumerable of FileInUse objects.</returns>
        /// <exception cref="OperationCanceledException">This exception may be thrown when
        /// the application controlled by this instance is not accessible.</exception>
        public IEnumerable<OfficeFileInUse> EnumerateFiles()
        {
            // A null process means events were never connected or have been disconnected. Callers
            // get an empty list rather than an exception.
            if (this.process == null)
            {
                return Enumerable.Empty<OfficeFileInUse>();
            }

            if (!this.IsAccessible())
            {
                // #2366: We must check that process is not exiting just before calling dispatcher
                // because Process.Exited event was not always raised when Office app was closed normally.
                throw new OperationCanceledException("Process is exiting!");
            }

            // The override runs on the dispatcher thread, and the caller blocks until it returns.
            return OfficeHelper.Dispatcher.InvokeFunc(this.EnumerateFilesOverride);
        }

        /// <summary>
        /// Gets the type of the App: Excel, Word, etc.
        /// </summary>
        public OfficeAppType ApplicationType
        {
            get
            {
                return this.applicationType;
            }
        }

        /// <summary>
        /// Gets a flag that indicates whether this instance is connected to Office events.
        /// </summary>
        public bool OfficeEventsConnected { get; private set; }

        /// <summary>
        /// Gets an PID of the Office app that is controlled by this instance.
        /// </summary>
        public uint ProcessId
        {
            get
            {
                return this.processId;
            }
        }

        /// <summary>
        /// Gets the version of the App: 10, 11, 12 etc.
        /// </summary>
        public OfficeVersion ApplicationVersion
        {
            get
            {
                return this.applicationVersion;
            }
        }

        /// <summary>
        /// Gets the complete version of the App: 10.0, 11.0, 12.0 etc.
        /// </summary>
        public string ApplicationVersionString
        {
            get
            {
                return this.applicationVersionString;
            }
        }

        /// <summary>
        /// Creates FileInUse corresponding to the app type.
        /// </summary>
        protected OfficeFileInUse CreateOfficeFileInUse(string fullFileName, FileInUseStatus status)
        {
            return new OfficeFileInUse(fullFileName, this.ApplicationType, status);
        }

        /// <summary>
        /// Returns a flag that indicates whether Office application controlled by this instance is accessible.
        /// </summary>
        public bool IsAccessible()
        {
            if (this.process == null)
            {
                return false;
            }

            try
            {
                // Process caches MainWindowHandle. Without Refresh, a handle from an earlier call
                // could be checked.
                this.process.Refresh();
                IntPtr mainWindowHandle = this.process.MainWindowHandle;
                // Only a main window of the expected class that is disabled counts as not
                // accessible. A window of any other class counts as accessible.
                return OfficeHelper.GetWindowClassName(mainWindowHandle) != this.mainWindowClassName || NativeMethods.IsWindowEnabled(mainWindowHandle);
            }
            catch (InvalidOperationException) // Process.MainWindowHandle throws InvalidOperationException if the process has exited
            {
                return false;
            }
        }

        /// <summary>
        /// Returns system state trackers for documents processed by this instance.
        /// Some documents may be already closed at the time of enumeration.
        /// </summary>
        public IEnumerable<OfficeDocumentStateTracker> GetDocumentStateTrackers()
        {
            return this.officeDocumentStateTrackers.GetByProcessId(this.ProcessId);
        }

        /// <summary>
        /// Returns the system state tracker for a document by filename.
        /// The document could be already closed at the time of enumeration.
        /// </summary>
        public IEnumerable<OfficeDocumentStateTracker> GetDocumentStateTrackersByFileName(string filename)
        {
            // Names match as whole strings, ignoring case. A path written differently, e.g.
            // relative versus full, finds nothing.
            return this.GetDocumentStateTrackers().Where(t => string.Equals(t.Filename, filename, StringComparison.InvariantCultureIgnoreCase));
        }

        public bool IsFileOpened(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            // This looks only at the trackers registered for this PID; the app itself is not
            // queried.
            bool isFileOpened = this.GetDocumentStateTrackersByFileName(filename).Any();
            if (!isFileOpened)
            {
                log.DebugFormat("IsFileOpened({0}) did not find a window in {1}.", filename, this);
            }

            return isFileOpened;
        }

        public bool CloseDocument(string filename, bool closeAppIfNoOpenFiles = false)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            try
            {
                // When several trackers share the name, only the first is closed.
                var t = this.GetDocumentStateTrackersByFileName(filename).FirstOrDefault();
                if (t != null)
                {
                    // True means FileClose returned without throwing, not that the document is
                    // confirmed closed.
                    t.FileClose(closeAppIfNoOpenFiles);
                    return true;
                }

                log.WarnFormat("Failed to close document {0}.", filename);
                return false;
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("Failed to close document {0}", filename), ex);
                return false;
            }
        }

        public bool SaveDocumentAsAndClose(string currentFileName, string newFileName)
        {
            if (string.IsNullOrEmpty(currentFileName))
            {
                throw new ArgumentNullException("currentFileName");
            }

            if (string.IsNullOrEmpty(newFileName))
            {
                throw new ArgumentNullException("newFileName");
            }

            try
            {
                var t = this.GetDocumentStateTrackersByFileName(currentFileName).FirstOrDefault();
                if (t == null)
                {
                    log.WarnFormat("Failed to save as and close document {0} - {1}.", currentFileName, newFileName);
                    return false;
                }

                // Save must come first: closing first would lose the document. If saving throws,
                // the close is skipped and false is returned.
                t.FileSaveAs(newFileName);
                t.FileClose();
                return true;
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("Failed to save as and close document {0} - {1}", currentFileName, newFileName), ex);
                return false;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Office {0} {1} for PID {2}", this.ApplicationType, this.ApplicationVersionString, this.ProcessId);
        }

        /// <summary>
        /// Logs an Office event.
        /// </summary>
        protected void LogOfficeEvent(string officeEventName, string fileName)
        {
        }

        protected virtual bool TryConnectEvents()
        {
            // An existing process object is kept as is. Only OnDisconnectEvents clears it, so a
            // reconnect starts with a fresh one.
            if (this.process != null)
            {
                return true;
            }

            try
            {
                // The PID is cast to int for the API. A PID that has already exited throws
                // ArgumentException, handled below.
                this.process = Process.GetProcessById((int)this.processId);
            }
            catch (ArgumentException ex)
            {
                // System.ArgumentException: Process with an Id of 0 is not running. as Process Walker could report PID that is shutting down.
                log.Debug(string.Format(CultureInfo.InvariantCulture, "An application with ID {0} is not found.", this), ex);
                return false;
            }

            // Without this, Process never raises Exited.
            this.process.EnableRaisingEvents = true;
            // The lambda keeps this instance reachable from the Process until that Process is
            // disposed in OnDisconnectEvents.
            this.process.Exited += (_, __) => this.OnExited();
            return true;
        }

        protected virtual void OnDisconnectEvents()
        {
            if (this.process != null)
            {
                // Disposing the process ends Exited notifications from it. Setting it to null
                // makes EnumerateFiles and IsAccessible treat the app as unavailable.
                this.process.Dispose();
                this.process = null;
            }
        }

        private void OnExited()
        {
            // Copying to a local avoids a null call if the last subscriber leaves between the
            // check and the invoke, since Exited comes from a Process thread.
            var handler = this.Exited;
            if (handler != null)
            {
                handler(this, new OfficeAppEventArgs(this.processId, this.applicationType));
            }
        }

        protected void OnLastFileClosed()
        {
            log.DebugFormat("OnLastFileClosed({0})", this);
            var handler = this.LastFileClosed;
            if (handler != null)
            {
                handler(this, new OfficeAppEventArgs(this.processId, this.applicationType));
            }
        }

        protected void OnFileStateChanged(string fileName)
        {
            var handler = this.FileStateChanged;
            if (handler != null)
            {
                // The event args depend only on the app type; fileName is not passed on.
                handler(this, OfficeFileStateChangedEventArgs.GetByOfficeAppType(this.applicationType));
            }
        }

        protected static OfficeVersion ConvertVersion(string version)
        {
            if (string.IsNullOrWhiteSpace(version))
            {
                throw new ArgumentException("Office Object Model version is not well formed.", "version");
            }

            // Only the part before the first dot is used, e.g. "12.0.4518" gives 12. A non-numeric
            // prefix makes Convert.ToInt32 throw FormatException.
            return (OfficeVersion)Convert.ToInt32(version.Substring(0, version.IndexOf(".", StringComparison.Ordinal)));
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // The base class only records disposal. Subclasses release their own resources in
            // overrides.
            this.disposed = true;
        }
    }
}
