/*
 * Keeps a registry of per-document state trackers for watched Office windows. It creates an Excel,
 * Word or PowerPoint tracker for a document window and disposes it when the window is removed.
 * Trackers are indexed by document window handle, which decides whether a tracker already exists,
 * and also by the window that receives name-change messages, which is used to route those
 * messages. Each tracker's StateChanged is forwarded as FileStateChanged, and removing the last
 * tracker of a process raises LastFileClosed. A tracker's own events are connected only while its
 * document reports itself saved, either when it is added or when ConnectEvents is called for its
 * file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Windows.Interop;
using _Presentation = Microsoft.Office.Interop.PowerPoint._Presentation;

namespace Dordalor.Client.Windows.InUseNotifications
{
    internal class OfficeDocumentStateTrackers
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OfficeDocumentStateTrackers));

        /// <summary>
        /// The three app types that AddDocumentStateTracker has a branch for; no tracker is created
        /// for any other type.
        /// </summary>
        private static readonly ISet<OfficeAppType> stateTrackerSupportedOfficeAppTypes =
            new HashSet<OfficeAppType>
            {
                OfficeAppType.Excel,
                OfficeAppType.Word,
                OfficeAppType.PowerPoint
            };

        /// <summary>
        /// Primary index: every registered tracker is here, keyed by document window handle, and a
        /// handle already present is never tracked a second time.
        /// </summary>
        private readonly Dictionary<IntPtr, OfficeDocumentStateTracker> trackersByWindowHandle =
            new Dictionary<IntPtr, OfficeDocumentStateTracker>();

        /// <summary>
        /// Secondary index holding only trackers with a nonzero name-change handle, so PowerPoint
        /// trackers never appear here. If two trackers had the same name-change handle, the one
        /// added later would replace the earlier entry.
        /// </summary>
        private readonly Dictionary<IntPtr, OfficeDocumentStateTracker> trackersByNameChangeWindowHandle =
            new Dictionary<IntPtr, OfficeDocumentStateTracker>();

        public event EventHandler<FileStateChangedEventArgs> FileStateChanged;

        public event EventHandler<OfficeAppEventArgs> LastFileClosed;

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe in between
        /// cannot make the call hit null.
        /// </summary>
        private void OnLastFileClosed(uint appProcessId, OfficeAppType appType)
        {
            log.DebugFormat("LastFileClosed event raised [AppType={0}, PID={1}]", appType, appProcessId);
            var handler = LastFileClosed;
            if (handler != null)
            {
                handler(this, new OfficeAppEventArgs(appProcessId, appType));
            }
        }

        public static bool IsTrackerSupportedAppType(OfficeAppType appType)
        {
            return stateTrackerSupportedOfficeAppTypes.Contains(appType);
        }

        /// <summary>
        /// Compares with the invariant culture ignoring case, so C:\Docs\A.xlsx matches
        /// c:\docs\a.XLSX, and a file open in two windows yields two trackers. The result is copied
        /// to an array, so later registry changes do not affect it. Null and empty names both throw
        /// ArgumentNullException.
        /// </summary>
        public IEnumerable<OfficeDocumentStateTracker> FindByFileName(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            return GetAllDocumentStateTrackers()
                .Where(stateTracker => filename.Equals(stateTracker.Filename, StringComparison.InvariantCultureIgnoreCase))
                .ToArray();
        }

        /// <summary>
        /// Connects events on each tracker for the file that currently reports itself saved;
        /// trackers with an unsaved or unknown state are left unchanged.
        /// </summary>
        public void ConnectEvents(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            foreach (var stateTracker in FindByFileName(filename))
            {
                ConnectDocumentStateTrackerEvents(stateTracker);
            }
        }

        /// <summary>
        /// Returns without change if the window already has a tracker. Otherwise a tracker is built
        /// only when the app type has a branch below and GetDocument returns the expected document
        /// type.
        /// </summary>
        public void AddDocumentStateTracker(WindowInUse documentWindow)
        {
            OfficeDocumentStateTracker documentStateTracker;
            if (trackersByWindowHandle.TryGetValue(documentWindow.Handle, out documentStateTracker))
            {
                return;
            }

            if (documentWindow.AppType == OfficeAppType.Excel)
            {
                // Excel windows are tracked only while visible, and only for workbooks that are
                // not embedded in another application.
                if (NativeMethods.IsWindowVisible(documentWindow.Handle))
                {
                    var workbook = documentWindow.GetDocument() as Workbook;
                    if (workbook != null)
                    {
                        if (!workbook.IsEmbedded())
                        {
                            // For Excel, the document window itself receives the name-change
                            // messages.
                            var nameChangeWindowHandle = documentWindow.Handle;
                            documentStateTracker = new ExcelDocumentStateTracker(documentWindow, nameChangeWindowHandle, workbook);
                        }
                        else
                        {
                            log.Debug("Embedded Excel worksheet '" + workbook.Name + "' is edited in other application.");
                            // No tracker takes ownership of an embedded workbook, so its COM
                            // reference is released here.
                            COMInterop.SafeReleaseComObject(workbook);
                        }
                    }
                }
            }
            else if (documentWindow.AppType == OfficeAppType.Word)
            {
                var document = documentWindow.GetDocument() as _Document;
                if (document != null)
                {
                    // For Word, the name-change messages arrive at the document window's parent.
                    var nameChangeWindowHandle = NativeMethods.GetAncestor(documentWindow.Handle, NativeMethods.AncestorFlags.Parent);
                    documentStateTracker = new WordDocumentStateTracker(documentWindow, nameChangeWindowHandle, document);
                }
            }
            else if (documentWindow.AppType == OfficeAppType.PowerPoint)
            {
                var presentation = documentWindow.GetDocument() as _Presentation;
                if (presentation != null)
                {
                    var nameChangeWindowHandle = IntPtr.Zero; // PowerPoint.exe doesn't send Name change events
                    documentStateTracker = new PowerPointDocumentStateTracker(documentWindow, nameChangeWindowHandle, presentation);
                }
            }

            // Still null for unsupported app types, for invisible or embedded Excel windows, and
            // for documents of an unexpected type; nothing is registered in these cases.
            if (documentStateTracker == null)
            {
                return;
            }

            // Indexer assignment is used here, and the early return above already keeps this key
            // unique.
            trackersByWindowHandle[documentWindow.Handle] = documentStateTracker;
            if (IntPtr.Zero != documentStateTracker.NameChangeWindowHandle)
            {
                trackersByNameChangeWindowHandle[documentStateTracker.NameChangeWindowHandle] = documentStateTracker;
            }

            // don't substitute it with method group to prevent event each time subscribed new delegate
            // ReSharper disable once ConvertClosureToMethodGroup
            documentStateTracker.StateChanged += (sender, e) =>
            {
                var handler = FileStateChanged;
                if (handler != null)
                {
                    // The sender is cast back to the tracker, so FileStateChanged receives the
                    // tracker that raised the change.
                    handler(this, new FileStateChangedEventArgs((OfficeDocumentStateTracker)sender));
                }
            };

            log.DebugFormat("DocumentStateTracker is connected to a document window [{0}]", documentStateTracker);

            // Connects the tracker's own events now, but only if its document is saved at this
            // moment.
            ConnectDocumentStateTrackerEvents(documentStateTracker);
        }

        /// <summary>
        /// Returns false when the handle has no tracker. On success, the tracker is removed from
        /// both indexes and disposed, and LastFileClosed fires if no other tracker of the same
        /// process remains.
        /// </summary>
        public bool RemoveDocumentStateTracker(IntPtr documentWindowHandle)
        {
            OfficeDocumentStateTracker documentStateTracker;
            if (trackersByWindowHandle.TryGetValue(documentWindowHandle, out documentStateTracker) && 
                trackersByWindowHandle.Remove(documentWindowHandle))
            {
                trackersByNameChangeWindowHandle.Remove(documentStateTracker.NameChangeWindowHandle);
                // Process id and app type are read before Dispose, so the LastFileClosed check
                // does not depend on the disposed tracker.
                var processId = documentStateTracker.DocumentWindow.ProcessId;
                var appType = documentStateTracker.DocumentWindow.AppType;
                log.DebugFormat("DocumentStateTracker is disconnected from a document window [{0}]", documentStateTracker);
                documentStateTracker.Dispose();

                // in case if main app is closed, documentStateTracker are removed before app Close event
                // in this case we check for other documents and raise appropriate event
                if (!GetByProcessId(processId).Any())
                {
                    // Example: process 4120 has two Word trackers. Removing the first leaves one,
                    // so nothing fires; removing the second finds none and raises LastFileClosed
                    // for 4120 and Word.
                    OnLastFileClosed(processId, appType);
                }

                return true;
            }

            return false;
        }

        public void AddDocumentStateTrackers(IEnumerable<WindowInUse> documentWindows)
        {
            foreach (var documentWindow in documentWindows)
            {
                AddDocumentStateTracker(documentWindow);
            }
        }

        public void RemoveAllDocumentStateTrackers()
        {
            var documentStateTrackers = GetAllDocumentStateTrackers();
            RemoveDocumentStateTrackers(documentStateTrackers);
        }

        private void RemoveDocumentStateTrackers(IEnumerable<OfficeDocumentStateTracker> documentStateTrackers)
        {
            // A snapshot is taken first because each removal changes trackersByWindowHandle;
            // changing a Dictionary while its values are being enumerated throws
            // InvalidOperationException.
            foreach (var documentStateTracker in documentStateTrackers.ToArray())
            {
                RemoveDocumentStateTracker(documentStateTracker.DocumentWindow.Handle);
            }
        }

        public void RemoveDocumentStateTrackersByProcessId(uint processId)
        {
            // Copied to an array so the Any check and the removal loop see the same set; the log
            // line is written only when something will be removed.
            var trackersOfProcessId = GetByProcessId(processId).ToArray();
            if (trackersOfProcessId.Any())
            {
                log.DebugFormat("Removing document state trackers by process ID={0}", processId);
                RemoveDocumentStateTrackers(trackersOfProcessId);
            }
        }

        /// <summary>
        /// Returns null when the handle is not registered.
        /// </summary>
        public OfficeDocumentStateTracker GetByDocumentWindowHandle(IntPtr documentWindowHandle)
        {
            OfficeDocumentStateTracker documentStateTracker;
            trackersByWindowHandle.TryGetValue(documentWindowHandle, out documentStateTracker);
            return documentStateTracker;
        }

        /// <summary>
        /// Used to route name-change messages; returns null for unknown handles and for
        /// IntPtr.Zero, which is never stored.
        /// </summary>
        public OfficeDocumentStateTracker GetByNameChangeWindowHandle(IntPtr windowHandle)
        {
            OfficeDocumentStateTracker documentStateTracker;
            trackersByNameChangeWindowHandle.TryGetValue(windowHandle, out documentStateTracker);
            return documentStateTracker;
        }

        public IEnumerable<OfficeDocumentStateTracker> GetAllDocumentStateTrackers()
        {
            return trackersByWindowHandle.Values.Enumerate();
        }

        /// <summary>
        /// The Where filter runs when the result is enumerated, so callers that remove trackers
        /// while iterating copy it first, as RemoveDocumentStateTrackersByProcessId does.
        /// </summary>
        public IEnumerable<OfficeDocumentStateTracker> GetByProcessId(uint processId)
        {
            return GetAllDocumentStateTrackers().Where(documentStateTracker => documentStateTracker.DocumentWindow.ProcessId == processId);
        }

        public IEnumerable<OfficeDocumentStateTracker> GetByMainWindowHandle(IntPtr appMainWindowHandle)
        {
            return GetAllDocumentStateTrackers().Where(documentStateTracker => documentStateTracker.AppMainWindowHandle == appMainWindowHandle);
        }

        /// <summary>
        /// Both false and null from IsDocumentSaved leave the tracker's events unconnected.
        /// </summary>
        private void ConnectDocumentStateTrackerEvents(OfficeDocumentStateTracker documentStateTracker)
        {
            // If the document has been saved while other changes are unsaved, then
            // event handler will be registered on first make any file change after saving. 
            if (documentStateTracker.IsDocumentSaved == true)
            {
                documentStateTracker.ConnectEvents();
            }
        }

        /// <summary>
        /// Carries the tracker that changed together with its app type, which is read once when the
        /// args are created.
        /// </summary>
        public sealed class FileStateChangedEventArgs : EventArgs
        {
            private readonly OfficeAppType appType;
            private readonly OfficeDocumentStateTracker documentStateTracker;

            public FileStateChangedEventArgs(OfficeDocumentStateTracker documentStateTracker)
            {
                this.documentStateTracker = documentStateTracker;
                this.appType = documentStateTracker.DocumentWindow.AppType;
            }

            public OfficeAppType AppType
            {
                get { return this.appType; }
            }

            public OfficeDocumentStateTracker DocumentStateTracker
            {
                get { return this.documentStateTracker; }
            }
        }
    }
}
