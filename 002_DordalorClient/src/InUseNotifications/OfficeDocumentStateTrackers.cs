/*
 * Keeps one state tracker per open Excel, Word or PowerPoint document window, indexed by window
 * handle and by a second name-change window handle. Callers add trackers from WindowInUse objects,
 * look them up by handle, file name, process or main window, and remove them by handle, by process
 * or all at once. Each tracker's StateChanged is re-raised as FileStateChanged. When removing a
 * tracker leaves its process with none, LastFileClosed fires. A tracker's own events are connected
 * only once its document counts as saved, either when it is added or later through ConnectEvents.
 */
namespace Dordalor.Client.InUseNotifications {

    using log4net;
    using Dordalor.Client.Drive.Interop;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class OfficeDocumentStateTrackers {

        #region Events
        /// <summary>
        /// Raised once for each StateChanged of any registered tracker, carrying that tracker as
        /// DocumentStateTracker.
        /// </summary>
        public event EventHandler<FileStateChangedEventArgs> FileStateChanged;

        public sealed class FileStateChangedEventArgs : EventArgs {

            private readonly OfficeAppType appType;
            private readonly OfficeDocumentStateTracker documentStateTracker;

            public OfficeAppType AppType {
                get { return this.appType; }
            }

            public OfficeDocumentStateTracker DocumentStateTracker {
                get { return this.documentStateTracker; }
            }


            /// <summary>
            /// The app type is copied from the tracker's document window here, so a null tracker
            /// throws at construction rather than when a handler reads it.
            /// </summary>
            public FileStateChangedEventArgs(OfficeDocumentStateTracker documentStateTracker) {
                this.documentStateTracker = documentStateTracker;
                this.appType = documentStateTracker.DocumentWindow.AppType;
            }

        }

        /// <summary>
        /// Raised from RemoveDocumentStateTracker when the removed tracker was the last one left
        /// for its process ID.
        /// </summary>
        public event EventHandler<OfficeAppEventArgs> LastFileClosed;

        #region Event Callers
        private void OnLastFileClosed(uint appProcessId, OfficeAppType appType) {
            log.DebugFormat("Office App {0} (PID: {1}) - last file closed event", appType, appProcessId);

            if (LastFileClosed != null) {
                LastFileClosed(this, new OfficeAppEventArgs(appProcessId, appType));
            }
        }
        #endregion
        #endregion

        private static readonly ILog log = LogManager.GetLogger(typeof(OfficeDocumentStateTrackers));

        /// <summary>
        /// Lists the same three app types that AddDocumentStateTracker has a case for; for any
        /// other type it creates no tracker.
        /// </summary>
        private static readonly ISet<OfficeAppType> stateTrackerSupportedOfficeAppTypes = new HashSet<OfficeAppType>() {
            OfficeAppType.MicrosoftExcel,
            OfficeAppType.MicrosoftWord,
            OfficeAppType.MicrosoftPowerPoint,
        };

        public static bool IsTrackerSupportedAppType(OfficeAppType appType) {
            return stateTrackerSupportedOfficeAppTypes.Contains(appType);
        }

        //  WindowInUse.Handle to OfficeDocumentStateTracker
        private readonly Dictionary<IntPtr, OfficeDocumentStateTracker> trackersByWindowHandle = new Dictionary<IntPtr, OfficeDocumentStateTracker>();
        /// <summary>
        /// Keyed by each tracker's NameChangeWindowHandle. Trackers whose handle is IntPtr.Zero are
        /// left out, so this map can hold fewer entries than trackersByWindowHandle.
        /// </summary>
        private readonly Dictionary<IntPtr, OfficeDocumentStateTracker> trackersByNameChangeWindowHandle = new Dictionary<IntPtr, OfficeDocumentStateTracker>();

        public IEnumerable<OfficeDocumentStateTracker> FindByFileName(string filename) {
            if (string.IsNullOrEmpty(filename)) {
                throw new ArgumentNullException("filename");
            }
            // File names are matched case-insensitively with the invariant culture. The result is
            // copied into an array, so callers may add or remove trackers while iterating it.
            return GetAllDocumentStateTrackers().Where(stateTracker => filename.Equals(stateTracker.Filename, StringComparison.InvariantCultureIgnoreCase)).ToArray();
        }

        /// <summary>
        /// Connects only trackers already registered for this file whose document now counts as
        /// saved. Unsaved ones stay unconnected, and an unknown name creates nothing.
        /// </summary>
        public void ConnectEvents(string filename) {
            if (string.IsNullOrEmpty(filename)) { throw new ArgumentNullException("filename"); }
            foreach (OfficeDocumentStateTracker trackerToConnect in FindByFileName(filename)) {
                ConnectDocumentStateTrackerEvents(trackerToConnect);
            }
        }

        public void AddDocumentStateTracker(WindowInUse documentWindow) {
            OfficeDocumentStateTracker documentStateTracker;
            // A window handle already in the map is ignored, so adding the same window twice keeps
            // the first tracker and its single StateChanged subscription.
            if (!trackersByWindowHandle.TryGetValue(documentWindow.Handle, out documentStateTracker)) {
                switch (documentWindow.AppType) {
                    case OfficeAppType.MicrosoftExcel: {
                        // For an invisible Excel window the document is never fetched and no
                        // tracker is made.
                        if (NativeMethods.IsWindowVisible(documentWindow.Handle)) {
                            // Non-visible windows are probably Excel charts, shapes or OLE objects, not the actual workbooks we're interested in tracking here
                            Microsoft.Office.Interop.Excel.Workbook workbook = documentWindow.GetDocument() as Microsoft.Office.Interop.Excel.Workbook;
                            if (workbook != null) {
                                // An embedded workbook gets no tracker, and its COM reference is
                                // released here since no tracker takes ownership of it.
                                if (!ExcelHelper.IsEmbedded(workbook)) {
                                    documentStateTracker = new ExcelDocumentStateTracker(documentWindow, /* We'll use the application window handle as the app main window */ documentWindow.Handle, workbook);
                                } else {
                                    log.Debug("Office App main window with embedded document detected. Workbook.FullName = " + workbook.Name + ". Skipping.");
                                    COMInterop.SafeReleaseComObject(workbook);
                                }
                            }
                        }
                        break;
                    }
                    case OfficeAppType.MicrosoftWord: {
                        Microsoft.Office.Interop.Word._Document document = documentWindow.GetDocument() as Microsoft.Office.Interop.Word._Document;
                        if (document != null) {
                            // The Word tracker's main window is the immediate parent of the
                            // document window.
                            IntPtr mainWindowHandle = NativeMethods.GetAncestor(documentWindow.Handle, NativeMethods.AncestorFlags.Parent);
                            // Due to too early COM binding (earlier than Sharepoint buttons are displayed) we have to postpone binding to the point where we're sure the buttons are visible, therefore we cannot include the button windows they create in trackers created at this point.
                            documentStateTracker = new WordDocumentStateTracker(documentWindow, mainWindowHandle, document);
                        }
                        break;
                    }
                    case OfficeAppType.MicrosoftPowerPoint: {
                        Microsoft.Office.Interop.PowerPoint._Presentation presentation = documentWindow.GetDocument() as Microsoft.Office.Interop.PowerPoint._Presentation;
                        if (presentation != null) {
                            IntPtr mainWindowHandle = IntPtr.Zero; // For PowerPoint, we can't tell if the opened document is related to a certain PowerPoint window (if the window is main...), so we will discover how do we handle it in the Tracker
                            documentStateTracker = new PowerPointDocumentStateTracker(documentWindow, mainWindowHandle, presentation);
                        }
                        break;
                    }
                }
                // Null here means one of four cases: an unsupported app type, an invisible or
                // embedded Excel window, or a document that is not of the expected interop type.
                if (documentStateTracker != null) {
                    trackersByWindowHandle[documentWindow.Handle] = documentStateTracker;
                    if (IntPtr.Zero != documentStateTracker.NameChangeWindowHandle) {
                        trackersByNameChangeWindowHandle[documentStateTracker.NameChangeWindowHandle] = documentStateTracker;
                    }
                    // Forwards each tracker change as FileStateChanged with this collection as
                    // sender. The cast assumes the tracker raises StateChanged with itself as
                    // sender.
                    documentStateTracker.StateChanged += delegate (object sender, EventArgs e) {
                        if (FileStateChanged != null) {
                            FileStateChanged(this, new FileStateChangedEventArgs((OfficeDocumentStateTracker)sender));
                        }
                    };
                    log.DebugFormat("Adding document state tracker: {0}", documentStateTracker);

                    // It must be after we added the tracker to the dictionaries, because it may release the RCW causing the event to fire which would trigger a lookup for this window in the dictionaries
                    ConnectDocumentStateTrackerEvents(documentStateTracker);
                }

            }
        }

        /// <summary>
        /// Returns true only when a tracker was registered for the handle. It then unregisters the
        /// tracker from both maps, disposes it and, if no tracker for the same process remains,
        /// raises LastFileClosed. Example: with two Word documents in process 1234, the first
        /// removal raises nothing and the second raises LastFileClosed for 1234 and MicrosoftWord.
        /// </summary>
        public bool RemoveDocumentStateTracker(IntPtr documentWindowHandle) {
            OfficeDocumentStateTracker stateTracker;
            // Although the window exists, it does not mean we have a tracker for it
            if (trackersByWindowHandle.TryGetValue(documentWindowHandle, out stateTracker)) {
                if (trackersByWindowHandle.Remove(documentWindowHandle)) {
                    // For a tracker whose name-change handle is IntPtr.Zero this does nothing,
                    // since that key is never added.
                    trackersByNameChangeWindowHandle.Remove(stateTracker.NameChangeWindowHandle);
                    // Process ID and app type are read before Dispose and used after it to decide
                    // on and raise the event.
                    uint appProcessId = stateTracker.DocumentWindow.ProcessId;
                    OfficeAppType appType = stateTracker.DocumentWindow.AppType;
                    log.DebugFormat("Removing document state tracker: {0}", stateTracker);
                    stateTracker.Dispose();
                    // The tracker is already gone from trackersByWindowHandle, so this finds only
                    // the other documents of the same process.
                    if (!GetByProcessId(appProcessId).Any()) {
                        OnLastFileClosed(appProcessId, appType);
                    }
                    return true;
                }
            }
            return false;
        }

        public void AddDocumentStateTrackers(IEnumerable<WindowInUse> documentWindows) {
            foreach (WindowInUse documentWindow in documentWindows) {
                AddDocumentStateTracker(documentWindow);
            }
        }

        public void RemoveAllDocumentStateTrackers() {
            IEnumerable<OfficeDocumentStateTracker> stateTrackers = GetAllDocumentStateTrackers();
            RemoveDocumentStateTrackers(stateTrackers);
        }

        private void RemoveDocumentStateTrackers(IEnumerable<OfficeDocumentStateTracker> documentStateTrackers) {
            // Lets use ToArray to avoid problems caused by modifying the underlying collection while iterating over it
            foreach (OfficeDocumentStateTracker documentStateTracker in documentStateTrackers.ToArray()) {
                RemoveDocumentStateTracker(documentStateTracker.DocumentWindow.Handle);
            }
        }

        // Part of AppMonitoring
        public void RemoveDocumentStateTrackersByProcessId(uint processId) {
            // The query is materialized first because GetByProcessId filters the dictionary
            // lazily, and the removal below changes that dictionary. An unknown process ID logs
            // nothing and removes nothing.
            OfficeDocumentStateTracker[] documentStateTrackers = this.GetByProcessId(processId).ToArray();
            if (documentStateTrackers.Any()) {
                log.DebugFormat("Removing all Office Document State Trackers (=files) for Process Id {0}.", processId);
                RemoveDocumentStateTrackers(documentStateTrackers);
            }
        }

        /// <summary>
        /// Returns null when no tracker is registered for the handle.
        /// </summary>
        public OfficeDocumentStateTracker GetByDocumentWindowHandle(IntPtr documentWindowHandle) {
            OfficeDocumentStateTracker tracker;
            trackersByWindowHandle.TryGetValue(documentWindowHandle, out tracker);
            return tracker;
        }

        /// <summary>
        /// Returns null when no tracker uses this handle as its name-change window.
        /// </summary>
        public OfficeDocumentStateTracker GetByNameChangeWindowHandle(IntPtr windowHandle) {
            OfficeDocumentStateTracker tracker;
            trackersByNameChangeWindowHandle.TryGetValue(windowHandle, out tracker);
            return tracker;
        }

        public IEnumerable<OfficeDocumentStateTracker> GetAllDocumentStateTrackers() {
            return this.trackersByWindowHandle.Values.Enumerate();
        }

        /// <summary>
        /// The filter runs when the result is enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<OfficeDocumentStateTracker> GetByProcessId(uint processId) {
            return this.GetAllDocumentStateTrackers().Where(documentStateTracker => documentStateTracker.DocumentWindow.ProcessId == processId);
        }

        public IEnumerable<OfficeDocumentStateTracker> GetByMainWindowHandle(IntPtr appMainWindowHandle) {
            return this.GetAllDocumentStateTrackers().Where(documentStateTracker => documentStateTracker.AppMainWindowHandle == appMainWindowHandle);
        }

        /// <summary>
        /// IsDocumentSaved is a nullable flag, and both false and null leave the tracker
        /// unconnected.
        /// </summary>
        private void ConnectDocumentStateTrackerEvents(OfficeDocumentStateTracker documentStateTracker) {
            // We can connect our event handlers only when the file is saved (=existing on disk)
            if (documentStateTracker.IsDocumentSaved == true /* IsDocumentSaved might be null! */) {
                documentStateTracker.ConnectEvents();
            }
        }

    }

}
