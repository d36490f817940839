/*
 * Each kind owns one bit, so kinds combine: File | Folder equals 18, and None is zero.
 */
using System;

namespace Dordalor.Client.SyncStatus
{
  [Flags]
  public enum SyncStatusExclusionType
  {
    None = 0,
    Pattern = 1 << 0,
    File = 1 << 1,
    FileName = 1 << 2,
    FileType = 1 << 3,
    Folder = 1 << 4
  }
}
