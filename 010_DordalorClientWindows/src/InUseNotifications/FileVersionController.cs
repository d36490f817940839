/*
 * Implements the Windows side of the in-use file controller by closing, saving-as-and-closing, or
 * opening Office documents. Close and save ask the InUseTracker for the OfficeApp holding the file
 * and return false when it has none. Sync paths are converted with CalculateOriginalPath before
 * they reach the app. Opening runs on a dedicated single-threaded-apartment thread that the caller
 * waits on. That thread picks the Word, PowerPoint or Excel helper by app type and turns failures
 * into a logged warning and a false result.
 */
using System;
using System.Threading;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Windows.InUseNotifications;

namespace Dordalor.Client.Windows.InUseNotifications
{
  public sealed class FileVersionController : Client.InUseNotifications.FileVersionController
  {
    private readonly InUseTracker inUseTracker;

    public FileVersionController(InUseTracker inUseTracker)
    {
      this.inUseTracker = inUseTracker;
    }

    protected override bool CloseOfficeDocument(FileInUse file, bool closeAppIfNoOpenFiles = false)
    {
      if (file == null)
      {
        throw new ArgumentNullException("file");
      }

      // A null app means the tracker has no Office app for this file, so nothing is closed and
      // false is returned; a null file throws before the lookup.
      var officeApp = GetApplicationForFile(file);
      if (officeApp == null)
      {
        return false;
      }

      return officeApp.CloseDocument(file.SyncPath.CalculateOriginalPath(), closeAppIfNoOpenFiles);
    }

    protected override bool SaveFileAndClose(FileInUse file, SyncPath newFilename)
    {
      if (file == null)
      {
        throw new ArgumentNullException("file");
      }

      var officeApp = GetApplicationForFile(file);
      if (officeApp == null)
      {
        return false;
      }
      // Both the current path and the target path are converted to original paths before the app
      // saves the document under the new name.
      return officeApp.SaveDocumentAsAndClose(file.SyncPath.CalculateOriginalPath(), newFilename.CalculateOriginalPath());
    }

    /// <summary>
    /// Any exception, including the NotSupportedException for an unknown app type, is caught below
    /// and logged, so this method returns false rather than throwing.
    /// </summary>
    private bool OpenOfficeFile(SyncPath syncPath, OfficeAppType appType)
    {
      var fileWasOpened = false;
      try
      {
        switch (appType)
        {
          case OfficeAppType.Word:
            fileWasOpened = WordHelper.OpenFile(syncPath.CalculateOriginalPath());
            break;
          case OfficeAppType.PowerPoint:
            fileWasOpened = PowerPointHelper.OpenFile(syncPath.CalculateOriginalPath());
            break;
          case OfficeAppType.Excel:
            fileWasOpened = ExcelHelper.OpenFile(syncPath.CalculateOriginalPath());
            break;
          default:
            throw new NotSupportedException($"Application type \"{appType}\" is not supported.");
        }
        if (!fileWasOpened)
        {
          log.WarnFormat("Failed to open document in Office application. [AppType={0}, File=\"{1}\"]", appType, syncPath);
        }
      }
      catch (Exception e)
      {
        log.Warn($"Unexpected error while opening file in Office application [AppType={appType}, File=\"{syncPath}\"]", e);
      }
      return fileWasOpened;
    }

    protected override bool OpenDownloadedFile(SyncPath syncPath, OfficeAppType appType)
    {
      var fileWasOpened = false;
      // The lambda writes the captured fileWasOpened. Join makes the caller wait until that write
      // is done before the value is read.
      var thread = new Thread(() =>
      {
        fileWasOpened = OpenOfficeFile(syncPath, appType);
      }) { IsBackground = true };

      // The apartment state must be set before Start. The thread is a background thread, so it
      // does not keep the process alive, but Join still blocks the caller until the open attempt
      // finishes.
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      thread.Join();
      return fileWasOpened;
    }

    private OfficeApp GetApplicationForFile(FileInUse file)
    {
      return inUseTracker.GetOfficeAppByFileInUse(file);
    }
  }
}
