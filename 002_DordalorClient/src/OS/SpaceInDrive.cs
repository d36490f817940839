/*
 * Immutable snapshot of one drive's title, root path, available and total byte counts and
 * readiness, all set in the constructor.
 */
namespace Dordalor.Client.OS
{
  public class SpaceInDrive
  {
    /// <summary>
    /// Omitting isDriveReady records the drive as ready.
    /// </summary>
    public SpaceInDrive(string title, string rootPath, long availableSpaceInBytes, long totalSpaceInBytes, bool isDriveReady = true)
    {
      Title = title;
      RootPath = rootPath;
      AvailableSpaceInBytes = availableSpaceInBytes;
      TotalSpaceInBytes = totalSpaceInBytes;
      IsReady = isDriveReady;
    }

    public string Title { get; }
    public string RootPath { get; }
    public long AvailableSpaceInBytes { get; }
    public long TotalSpaceInBytes { get; }

    public bool IsReady { get; }

    public override string ToString()
    {
      // N0 adds group separators using the current culture; for example, 1234567 prints as
      // 1,234,567 under en-US.
      return string.Format("{0}:{1} free:{2:N0}Mb total:{3:N0}Mb", Title, RootPath, AvailableSpaceInBytes,
          TotalSpaceInBytes);
    }
  }
}
