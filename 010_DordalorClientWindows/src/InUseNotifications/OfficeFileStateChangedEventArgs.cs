/*
 * Event data that carries only an Office app type. One shared instance exists for each of Excel,
 * Word and PowerPoint, so every event for the same app hands handlers the same object. Handlers
 * therefore cannot tell two events apart by their args. The private constructor is used only by
 * the three static fields.
 */
using System;
using Dordalor.Client.InUseNotifications;

namespace Dordalor.Client.Windows.InUseNotifications
{
  /// <summary>
  /// Per app type singleton.
  /// </summary>
  internal sealed class OfficeFileStateChangedEventArgs: EventArgs
  {
    private static readonly OfficeFileStateChangedEventArgs EXCEL_EVENT_ARGS = new OfficeFileStateChangedEventArgs(OfficeAppType.Excel);
    private static readonly OfficeFileStateChangedEventArgs WORD_EVENT_ARGS = new OfficeFileStateChangedEventArgs(OfficeAppType.Word);
    private static readonly OfficeFileStateChangedEventArgs POWERPOINT_EVENT_ARGS = new OfficeFileStateChangedEventArgs(OfficeAppType.PowerPoint);

    private readonly OfficeAppType appType;

    private OfficeFileStateChangedEventArgs(OfficeAppType appType)
    {
      this.appType = appType;
    }

    public OfficeAppType AppType
    {
      get { return appType; }
    }

    /// <summary>
    /// Maps Excel, Word and PowerPoint to their cached instances. Any other enum value throws
    /// NotSupportedException instead of creating a new instance.
    /// </summary>
    public static OfficeFileStateChangedEventArgs GetByOfficeAppType(OfficeAppType appType)
    {
      switch (appType)
      {
        case OfficeAppType.Excel:
          return EXCEL_EVENT_ARGS;
        case OfficeAppType.Word:
          return WORD_EVENT_ARGS;
        case OfficeAppType.PowerPoint:
          return POWERPOINT_EVENT_ARGS;
        default:
          throw new NotSupportedException(string.Format("OfficeAppType value {0} is not supported.", appType));
      }
    }
  }
}
