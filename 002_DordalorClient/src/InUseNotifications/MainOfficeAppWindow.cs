/*
 * Describes one top-level window for the in-use code. It holds the window handle, the handle of
 * its editor child, the class name, the Office app type and app object, plus an editor-focus flag
 * that callers set. NON_OFFICE_WINDOW is a shared instance with zero handles and no app.
 * GetDocumentInfo finds the tracker for the editor child and returns its document info, or null.
 */
using System;
using System.Windows;
using log4net;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Input;
using Dordalor.Client.Threading;

namespace Dordalor.Client.InUseNotifications
{
    internal sealed class MainOfficeAppWindow
    {
        #region Static

        private static readonly ILog log = LogManager.GetLogger(typeof(MainOfficeAppWindow));
        /// <summary>
        /// With a zero handle, GetDocumentInfo on this instance returns null at its first check.
        /// </summary>
        public static readonly MainOfficeAppWindow NON_OFFICE_WINDOW = new MainOfficeAppWindow(IntPtr.Zero, IntPtr.Zero, null, null, null, null);

        #endregion

        #region Fields

        private readonly OfficeDocumentStateTrackers officeDocumentStateTrackers;
        private readonly OfficeAppType? applicationType;
        private readonly OfficeApp application;
        private readonly IntPtr handle;
        private readonly IntPtr editorHandle;
        private readonly string className;
        #endregion

        #region Constructor

        public MainOfficeAppWindow(
            IntPtr handle,
            IntPtr editorHandle,
            string className,
            OfficeAppType? appType,
            OfficeApp application,
            OfficeDocumentStateTrackers officeDocumentStateTrackers)
        {
            this.applicationType = appType;
            this.handle = handle;
            this.editorHandle = editorHandle;
            this.application = application;
            this.className = className;
            this.officeDocumentStateTrackers = officeDocumentStateTrackers;
        }

        #endregion

        #region Properties

        public OfficeAppType? ApplicationType
        {
            get { return this.applicationType; }
        }

        public OfficeApp Application 
        {
            get { return this.application; }
        }

        public IntPtr Handle
        {
            get { return this.handle; }
        }

        public IntPtr EditorHandle
        {
            get { return this.editorHandle; }
        }

        public string ClassName
        {
            get { return this.className; }
        }

        /// <summary>
        /// This is the only mutable member. Everything else is fixed when the window is
        /// constructed.
        /// </summary>
        public bool IsEditorWindowFocused { get; set; }

        #endregion

        #region Methods
          
        public OfficeDocumentInfo GetDocumentInfo()
        {
            // Each guard returns null: when there is no window, when the window is disabled, or
            // when it is not visible.
            if (this.Handle == IntPtr.Zero)
            {
                return null;
            }

            if (!NativeMethods.IsWindowEnabled(this.Handle))
            {
                return null;
            }

            if (!NativeMethods.IsWindowVisible(this.Handle))
            {
                return null;
            }

            // The tracker is found by the editor child handle, not the top-level handle, and only
            // for app types the tracker collection supports. Any other case yields null.
            var tracker = this.ApplicationType.HasValue && OfficeDocumentStateTrackers.IsTrackerSupportedAppType(this.ApplicationType.Value)
                ? this.officeDocumentStateTrackers.GetByDocumentWindowHandle(this.EditorHandle)
                : null;

            if (tracker != null)
            {
                return tracker.GetDocumentInfo();
            }

            return null;
        }

        #endregion
    }
}
