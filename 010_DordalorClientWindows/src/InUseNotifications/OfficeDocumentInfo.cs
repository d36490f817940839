/*
 * Immutable description of a document shown in an Office application: its app type, its file name
 * and whether it is open in a special view mode.
 */
using System;
using Dordalor.Client.InUseNotifications;

namespace Dordalor.Client.Windows.InUseNotifications
{
  public sealed class OfficeDocumentInfo
  {
    private readonly OfficeAppType appType;
    private readonly string fileName;
    private readonly bool specialViewMode;

    public OfficeDocumentInfo(OfficeAppType appType, string fileName, bool specialViewMode)
    {
      // Only null is rejected; an empty file name is accepted and stored as is.
      if (fileName == null) 
      {
        throw new ArgumentNullException("fileName");
      }

      this.appType = appType;
      this.fileName = fileName;
      this.specialViewMode = specialViewMode;
    }

    public OfficeAppType AppType
    {
      get { return appType; }
    }

    public string FileName
    {
      get { return fileName; }
    }

    public bool SpecialViewMode
    {
      get { return specialViewMode; }
    }
  }
}
