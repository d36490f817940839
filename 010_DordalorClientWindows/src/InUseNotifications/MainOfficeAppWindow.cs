/*
 * Wraps a top-level Office window handle, its editor child handle and its app type, and finds the
 * document currently shown through the shared document state trackers. NON_OFFICE_WINDOW is a
 * sentinel with zero handles and null parts. Its GetDocumentInfo returns null at the first check,
 * so its null trackers are never used.
 */
using System;
using log4net;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Logging;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.InUseNotifications
{
  internal sealed class MainOfficeAppWindow
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(MainOfficeAppWindow));

    public static readonly MainOfficeAppWindow NON_OFFICE_WINDOW = new MainOfficeAppWindow(IntPtr.Zero, IntPtr.Zero, null, null, null, null);

    private readonly OfficeDocumentStateTrackers officeDocumentStateTrackers;
    private readonly OfficeAppType? applicationType;
    private readonly OfficeApp application;
    private readonly IntPtr handle;
    private readonly IntPtr editorHandle;
    private readonly string className;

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

    public OfficeAppType? ApplicationType { get { return applicationType; } }

    public OfficeApp Application { get { return application; } }

    public IntPtr Handle { get { return handle; } }

    public IntPtr EditorHandle { get { return editorHandle; } }

    public string ClassName { get { return className; } }

    /// <summary>
    /// Plain settable state; nothing in this class reads or writes it.
    /// </summary>
    public bool IsEditorWindowFocused { get; set; }

    /// <summary>
    /// Returns null unless every check passes: the main handle is non-zero, enabled and visible;
    /// the app type is set and supported by the trackers; and a tracker is registered for the
    /// editor handle. The tracker lookup uses EditorHandle, not the main Handle.
    /// </summary>
    public OfficeDocumentInfo GetDocumentInfo()
    {
      if (Handle == IntPtr.Zero)
      {
        return null;
      }

      if (!NativeMethods.IsWindowEnabled(Handle))
      {
        return null;
      }

      if (!NativeMethods.IsWindowVisible(Handle))
      {
        return null;
      }

      var applicationType = ApplicationType;
      if (applicationType != null
        && OfficeDocumentStateTrackers.IsTrackerSupportedAppType(applicationType.Value))
      {
        var tracker = officeDocumentStateTrackers.GetByDocumentWindowHandle(EditorHandle);
        if (tracker != null)
        {
          return tracker.GetDocumentInfo();
        }
      }

      return null;
    }
  }
}
