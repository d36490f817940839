namespace Dordalor.Client.InUseNotifications
{
    using System;

    using NativeMethods = Drive.Interop.NativeMethods;

    /// <summary>
    /// Tracks the document state and notifies a user via UI button access when the document is modified and not saved (closed).
    /// </summary>
    internal abstract partial class OfficeDocumentStateTracker : IDisposable
    {
        /// <summary>
        /// The base class only reads this. ConnectEventsInternal and DisconnectEventsInternal must
        /// update it, or the guards below never skip.
        /// </summary>
        protected bool eventsConnected;

        private IntPtr ribbonCommandBarDockHandle;

        public WindowInUse DocumentWindow { get; }

        public string DocumentWindowClassName { get; }

        public IntPtr AppMainWindowHandle { get; }

        public string AppMainWindowClassName { get; }

        public IntPtr NameChangeWindowHandle { get; }

        public string Filename { get; protected set; }

        /// <summary>
        /// The app's ribbon command bar dock window, looked up on first use and kept once found.
        /// </summary>
        protected IntPtr RibbonCommandBarDockHandle
        {
            get
            {
                if (this.ribbonCommandBarDockHandle == IntPtr.Zero)
                {
                    this.ribbonCommandBarDockHandle = this.GetRibbonCommandBarDockHandle();
                }

                return this.ribbonCommandBarDockHandle;
            }
        }
                
        /// <summary>
        /// Initializes new instance of the <see cref="OfficeDocumentStateTracker"/> class.
        /// </summary>
        protected OfficeDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle)
        {
            if (documentWindow == null)
            {
                throw new ArgumentNullException("documentWindow");
            }

            this.eventsConnected = false;
            this.DocumentWindow = documentWindow;
            this.NameChangeWindowHandle = nameChangeWindowHandle;
            // The root ancestor of the document window is taken as the app's main window. It is
            // read once, so later reparenting is not seen.
            this.AppMainWindowHandle = NativeMethods.GetAncestor(this.DocumentWindow.Handle, NativeMethods.AncestorFlags.Root);
            this.DocumentWindowClassName = OfficeHelper.GetWindowClassName(this.DocumentWindow.Handle);
            // Class names are captured at construction, so ToString still works after the windows
            // are destroyed.
            this.AppMainWindowClassName = OfficeHelper.GetWindowClassName(this.AppMainWindowHandle);
        }

        protected abstract IntPtr GetRibbonCommandBarDockHandle();

        public abstract bool RefreshFilename();

        public void ConnectEvents()
        {
            if (this.eventsConnected)
            {
                return;
            }

            this.ConnectEventsInternal();
        }
        
        public void DisconnectEvents()
        {
            if (!this.eventsConnected)
            {
                return;
            }

            this.DisconnectEventsInternal();
        }

        protected abstract void ConnectEventsInternal();

        protected abstract void DisconnectEventsInternal();

        protected void OnStateChanged()
        {
            EventHandler handler = this.StateChanged;
            // The null-conditional covers the case of no subscribers.
            handler?.Invoke(this, EventArgs.Empty);
        }

        public OfficeDocumentInfo GetDocumentInfo()
        {
            // Filename is whatever was last set, for example by RefreshFilename. It may lag a
            // rename.
            return new OfficeDocumentInfo(this.DocumentWindow.AppType, this.Filename, this.GetSpecialViewMode());
        }

        /// <summary>
        /// If "special" document is opened - document is saved under a temporary name, 
        /// appears read-only, typically open instead of a document that was just imported, 
        /// copied, or downloaded from World Wide Web or Exchange server.
        /// </summary>
        protected virtual bool GetSpecialViewMode()
        {
            // A zero dock handle means not special. A dock that exists but is hidden means special
            // view.
            return this.RibbonCommandBarDockHandle != IntPtr.Zero && !NativeMethods.IsWindowVisible(this.RibbonCommandBarDockHandle);
        }

        public override string ToString()
        {
            // Handles are formatted in hex.
            return string.Format("Office {0} window {1} {2} for App {3} {4} PID: {5}",
                this.DocumentWindow.AppType, this.DocumentWindowClassName, this.DocumentWindow.Handle.ToString("X"), this.AppMainWindowClassName, this.AppMainWindowHandle.ToString("X"), this.DocumentWindow.ProcessId);
        }

        public abstract bool? IsDocumentSaved { get; }

        public event EventHandler StateChanged;

        public abstract void FileClose(bool closeAppIfNoOpenFiles = false);

        public abstract void FileSaveAs(string filename);

        private bool disposed;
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

            this.disposed = true;
        }
    }
}
