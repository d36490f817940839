/*
 * Wraps one PowerPoint presentation COM object for a tracked document window. It reads the full
 * name and saved state through `OfficeHelper.Dispatcher`, and it can close the presentation or
 * save it under a new name. `Presentation` becomes null on dispose, or after a close that leaves
 * the application with no windows; the readers then report failure (false or null) instead of
 * throwing. Event hookup sets no handlers and only clears `eventsConnected`.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    using System;

    using log4net;

    using Dordalor.Client.Windows.Interop;

    using P=Microsoft.Office.Interop.PowerPoint;

    internal sealed class PowerPointDocumentStateTracker : OfficeDocumentStateTracker
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PowerPointDocumentStateTracker));
        private bool disposed;

        public PowerPointDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle, P._Presentation presentation)
            : base(documentWindow, nameChangeWindowHandle)
        {
            // A null presentation is rejected, because every reader and action below goes through
            // it.
            if (presentation == null)
            {
                throw new ArgumentException("presentation");
            }
            this.Presentation = presentation;
            // `Filename` is filled at construction. A failed read is logged and does not throw.
            this.RefreshFilename();
        }

        public P._Presentation Presentation { get; private set; }

        public override bool RefreshFilename()
        {
            // Local copy, so the dispatched lambda keeps its object even if the property is
            // cleared meanwhile.
            P._Presentation doc = this.Presentation;
            if (doc != null)
            {
                try
                {
                    this.Filename = OfficeHelper.Dispatcher.InvokeFunc(
                        () =>
                        {
                            return doc.FullName;
                        });
                    // Returns true only when the COM read succeeded. It returns false when
                    // `Presentation` is null or the read threw.
                    return true;
                }
                catch(Exception ex)
                {
                    // Document probably got closed
                    log.Debug("Getting document fullname failed", ex);
                }
            }
            return false;
        }

        public override bool? IsDocumentSaved
        {
            get
            {
                P._Presentation doc = this.Presentation;
                if (doc != null)
                {
                    try
                    {
                        return OfficeHelper.Dispatcher.InvokeFunc(
                            () =>
                            {
                                // `Saved` is a tri-state and is converted with
                                // `OfficeHelper.ToBoolean`.
                                return OfficeHelper.ToBoolean(doc.Saved);
                            });
                    }
                    catch (Exception ex)
                    {
                        // Document is closing
                        log.Debug("Getting document saved state failed", ex);
                    }
                }
                // Null means the state is unknown: the presentation is gone, or the COM read
                // failed.
                return null;
            }
        }

        protected override void ConnectEventsInternal()
        {
            // This tracker connects no events; both methods leave `eventsConnected` false.
            this.eventsConnected = false;
        }

        protected override void DisconnectEventsInternal()
        {
            this.eventsConnected = false;
        }

        protected override IntPtr GetRibbonCommandBarDockHandle()
        {
            // The dock is searched under the app's main window by its class and title.
            return PowerPointHelper.GetRibbonCommandBarDockHandle(this.AppMainWindowHandle);
        }

        public override void FileClose(bool closeAppIfNoOpenFiles = false)
        {
            if (closeAppIfNoOpenFiles)
            {
                P._Application app = null;
                P.DocumentWindows wnds = null;
                try
                {
                    // The application and its window collection are read before `Close`, while the
                    // presentation is still open.
                    app = this.Presentation.Application;
                    wnds = app.Windows;

                    this.Presentation.Close();

                    // With no windows left, the presentation is released and cleared, and
                    // PowerPoint is minimized rather than quit.
                    if (wnds.Count == 0)
                    {
                        COMInterop.SafeReleaseComObject(this.Presentation);
                        this.Presentation = null;
                        COMInterop.SafeReleaseComObject(wnds);
                        wnds = null;
                        try
                        {
                            log.Debug(string.Format("Request {0} to minimize as it has no open files.", this.DocumentWindow.AppType));
                            // A failure to minimize is logged as a warning and not rethrown.
                            app.WindowState = global::Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMinimized;
                        }
                        catch (Exception x)
                        {
                            log.Warn(
                                string.Format(
                                    "Unexpected error occurred while minimizing {0} [PID: {1}]",
                                    this.DocumentWindow.AppType,
                                    this.DocumentWindow.ProcessId),
                                x);
                        }
                    }
                }
                finally
                {
                    // `wnds` was set to null in the branch above, so it is not released twice.
                    COMInterop.SafeReleaseComObject(wnds);
                    COMInterop.SafeReleaseComObject(app);
                }
            }
            else
            {
                // A plain close keeps the `Presentation` reference; `Dispose` releases it later.
                this.Presentation.Close();
            }
        }

        public override void FileSaveAs(string fullFilename)
        {
            // Passes only the target path, so other options use PowerPoint's defaults.
            this.Presentation.SaveAs(fullFilename);
        }

        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Cleared before the release, so later readers see null instead of a released
                // object.
                P._Presentation doc = this.Presentation;
                this.Presentation = null;

                COMInterop.SafeReleaseComObject(doc);
            }

            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
