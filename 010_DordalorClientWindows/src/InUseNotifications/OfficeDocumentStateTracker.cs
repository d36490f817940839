using System;
using Dordalor.Client.Windows.Interop;


namespace Dordalor.Client.Windows.InUseNotifications
{
    abstract partial class OfficeDocumentStateTracker : IDisposable
    {
        /// <summary>
        /// The base class never sets this flag. The guards in ConnectEvents and DisconnectEvents
        /// only work if the Internal overrides update it.
        /// </summary>
        protected bool eventsConnected;

        protected OfficeDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle)
        {
            // The check runs before any handle lookups dereference the window. The name-change
            // handle is not checked and may be zero.
            if (documentWindow == null)
                throw new ArgumentNullException("documentWindow");

            eventsConnected = false;
            DocumentWindow = documentWindow;
            NameChangeWindowHandle = nameChangeWindowHandle;
            // The root ancestor is the application's top-level window, so this resolves to the
            // main window even when the document window is nested inside it.
            AppMainWindowHandle = NativeMethods.GetAncestor(DocumentWindow.Handle, NativeMethods.AncestorFlags.Root);
            DocumentWindowClassName = OfficeHelper.GetWindowClassName(DocumentWindow.Handle);
            AppMainWindowClassName = OfficeHelper.GetWindowClassName(AppMainWindowHandle);
        }

        /// <summary>
        /// Gets the document window.
        /// </summary>
        public WindowInUse DocumentWindow { get; private set; }

        /// <summary>
        /// Gets the name of the document window's class.
        /// </summary>
        public string DocumentWindowClassName { get; private set; }

        /// <summary>
        /// Gets the handle to the main window of the application.
        /// </summary>
        public IntPtr AppMainWindowHandle { get; private set; }

        /// <summary>
        /// Gets the name of the application's main window's class.
        /// </summary>
        public string AppMainWindowClassName { get; private set; }

        /// <summary>
        /// Gets the handle to the window which hosts document's title, 
        /// and the value of whose title may be changed when document's
        /// "modified" state changes.
        /// </summary>
        public IntPtr NameChangeWindowHandle { get; private set; }

        /// <summary>
        /// Gets the full path file name of the document.
        /// </summary>
        public string Filename { get; protected set; }

        public event EventHandler StateChanged;

        public void ConnectEvents()
        {
            if (eventsConnected)
            {
                return;
            }

            ConnectEventsInternal();
        }

        public void DisconnectEvents()
        {
            if (!eventsConnected)
            {
                return;
            }

            DisconnectEventsInternal();
        }

        protected void OnStateChanged()
        {
            // With no subscribers the event is null, and the null-conditional call skips it.
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        public OfficeDocumentInfo GetDocumentInfo()
        {
            // Filename is not assigned by the constructor, so this may carry null until a derived
            // class sets it.
            return new OfficeDocumentInfo(DocumentWindow.AppType, Filename, GetSpecialViewMode());
        }

        protected virtual bool GetSpecialViewMode()
        {
            // The document counts as being in a special view only when the ribbon dock window
            // exists but is hidden. If no dock window is found, the result is false.
            return RibbonCommandBarDockHandle != IntPtr.Zero &&
                   !NativeMethods.IsWindowVisible(RibbonCommandBarDockHandle);
        }

        /// Returns a string representing this instance. Useful for debugging.
        public override string ToString()
        {
            return String.Format(
                "AppType={0}, {1} Handle={2}, {3} Handle={4}, PID={5}",
                DocumentWindow.AppType,
                DocumentWindowClassName,
                DocumentWindow.Handle.ToString("X8"),
                AppMainWindowClassName,
                AppMainWindowHandle.ToString("X8"),
                DocumentWindow.ProcessId);
        }

        #region IDisposable

        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here without doing anything.
            if (disposed)
            {
                return;
            }

            disposed = true;
        }

        #endregion

        protected abstract IntPtr GetRibbonCommandBarDockHandle();

        public abstract bool RefreshFilename();
        public abstract bool? IsDocumentSaved { get; }
        protected abstract void ConnectEventsInternal();
        protected abstract void DisconnectEventsInternal();
        public abstract void FileClose(bool closeAppIfNoOpenFiles = false);
        public abstract void FileSaveAs(string filename);
        private IntPtr ribbonCommandBarDockHandle;
    }
}
