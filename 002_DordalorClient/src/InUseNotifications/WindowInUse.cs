using System;
using log4net;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Represents an app window or a document window that may be in use.  The window closely resembles a tab strip in a 
    /// browser; like internet tabs, there can be several related windows open at once, yet only some may be in use;  Notably,
    /// Microsoft Excel 2007 and above supports child document (sheets) windows that appear within the application - this class
    /// supports both app and child document (sheets) window into Excel.
    /// </summary>
    public class WindowInUse
    {
        /// <summary>
        /// Shared logger for all instances.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WindowInUse));

        private readonly IntPtr handle;

        private readonly uint processId;

        private readonly OfficeAppType appType;

        /// <summary>
        /// No validation: a zero handle or process id is stored as given.
        /// </summary>
        public WindowInUse(OfficeAppType appType, IntPtr handle, uint processId)
        {
            this.appType = appType;
            this.handle = handle;
            this.processId = processId;
        }

        /// <summary>
        /// Window handle.
        /// </summary>
        public IntPtr Handle
        {
            get { return this.handle; }
        }

        /// <summary>
        /// Office file process identifier.
        /// </summary>
        public uint ProcessId
        {
            get { return this.processId; }
        }

        /// <summary>
        /// Office app type.
        /// </summary>
        public OfficeAppType AppType
        {
            get
            {
                return this.appType;
            }
        }

        /// <summary>
        /// For Excel, gets Excel.Application from an Excel window.
        /// For PowerPoint, gets PowerPoint.Application from a DocumentWindow.
        /// For Word, gets Application from a Window.
        /// </summary>
        public object GetApplication()
        {
            // The COM calls run through the shared Office dispatcher, so the caller may be on any
            // thread; the result is computed there and returned synchronously.
            return OfficeHelper.Dispatcher.InvokeFunc<object>(() =>
            {
                try
                {
                    switch (this.appType)
                    {
                        case OfficeAppType.MicrosoftExcel:
                            {
                                // The window wrapper is released in finally, but the Application
                                // obtained from it is returned and must be released by the caller.
                                var window = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Excel.Window>(this.Handle);
                                try
                                {
                                    return window != null ? window.Application : null;
                                }
                                finally
                                {
                                    COMInterop.SafeReleaseComObject(window);
                                }
                            }
                        case OfficeAppType.MicrosoftPowerPoint:
                            {
                                var window = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.PowerPoint.DocumentWindow>(this.Handle);
                                try
                                {
                                    return window != null ? window.Application : null;
                                }
                                finally
                                {
                                    COMInterop.SafeReleaseComObject(window);
                                }
                            }
                        case OfficeAppType.MicrosoftWord:
                            {
                                var window = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Word.Window>(this.Handle);
                                try
                                {
                                    return window != null ? window.Application : null;
                                }
                                finally
                                {
                                    COMInterop.SafeReleaseComObject(window);
                                }
                            }
                        // App types other than Excel, PowerPoint and Word yield null.
                        default:
                            return null;
                    }
                }
                catch (Exception e)
                {
                    log.Debug(string.Format("Failed to get document from {0}", this.Handle.ToString("X")), e);
                    return null;
                }
            });
        }

        /// <summary>
        /// For Excel, gets Excel.Workbook from an Excel window.
        /// For PowerPoint, gets PowerPoint.Presentation from a DocumentWindow.
        /// For Word, gets Document from a Window.
        /// </summary>
        public object GetDocument()
        {
            // Same dispatcher and release pattern as GetApplication; the returned document object
            // belongs to the caller.
            return OfficeHelper.Dispatcher.InvokeFunc<object>(() =>
            {
                try
                {
                    switch (this.appType)
                    {
                        case OfficeAppType.MicrosoftExcel:
                            {
                                var window = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Excel.Window>(this.handle);
                                try
                                {
                                    // For Excel the window's Parent is the workbook.
                                    return window != null ? window.Parent : null;
                                }
                                finally
                                {
                                    COMInterop.SafeReleaseComObject(window);
                                }
                            }
                        case OfficeAppType.MicrosoftPowerPoint:
                            {
                                var window = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.PowerPoint.DocumentWindow>(this.handle);
                                try
                                {
                                    return window != null ? window.Presentation : null;
                                }
                                finally
                                {
                                    COMInterop.SafeReleaseComObject(window);
                                }
                            }
                        case OfficeAppType.MicrosoftWord:
                            {
                                var window = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Word.Window>(this.handle);
                                try
                                {
                                    return window != null ? window.Document : null;
                                }
                                finally
                                {
                                    COMInterop.SafeReleaseComObject(window);
                                }
                            }
                        default:
                            return null;
                    }
                }
                catch (Exception e)
                {
                    log.Debug(String.Format("Failed to get document from {0}", this.Handle.ToString("X")), e);
                    return null;
                }
            });
        }
    }
}
