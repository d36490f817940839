/*
 * Exception that refuses to exclude a folder Dordalor is mapping to a Syncpoint, and can carry
 * that folder's path.
 */
using System;

namespace Dordalor.Client.Service
{
  public sealed class CanNotExcludeInFoldersToMapLocationException : Exception
  {
    public string FolderPath { get; }

    public CanNotExcludeInFoldersToMapLocationException() : base("Can not exclude the folder because Dordalor is trying to map it to a Syncpoint.")
    {
    }

    public CanNotExcludeInFoldersToMapLocationException(string message) : base(message)
    {
    }

    /// <summary>
    /// A call with one string picks the message-only overload, so this one runs only when both
    /// arguments are given; FolderPath is set only here and is null for the other overloads.
    /// </summary>
    public CanNotExcludeInFoldersToMapLocationException(string folderPath, string message = null)
      : base(FormatMessage(message, folderPath))
    {
      FolderPath = folderPath;
    }

    public CanNotExcludeInFoldersToMapLocationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    private static string FormatMessage(string message, string folderPath)
    {
      // A non-empty caller message is kept; null or empty falls back to a text naming the path, so
      // "C:\Docs" gives "...the folder 'C:\Docs' because...".
      if (!string.IsNullOrEmpty(message))
      {
        return message;
      }

      return "Can not exclude the folder '" + folderPath + "' because Dordalor is trying to map it to a Syncpoint.";
    }
  }
}
